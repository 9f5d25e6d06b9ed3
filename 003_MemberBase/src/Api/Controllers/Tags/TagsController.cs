/*
 * Fetches the tag listing by sending an Index request as a GET to a fixed path and returning the
 * typed response.
 */
using App.Platform;
using App.Platform.Api;
using Member.Base.Api.Models.Tags;
using System.Net.Http;
using System.Threading.Tasks;
using Index = Member.Base.Api.Models.Tags.Index;

namespace Member.Base.Api.Controllers.Tags
{
    public class TagsController : Controller
    {
        		public async Task<Index.Response> IndexAsync( Index.Request request = null )
		{
			// A caller may pass nothing; a default request is sent in its place, so SendAsync
			// never gets null.
			request = request ?? new Index.Request();

			var url = "/api/unified/tags/tags";
			url += ".json";

			var result = await ServiceClient.SendAsync< Index.Request, Index.Response >( url, HttpMethod.Get, request );
			return result;
		}
    }
}
