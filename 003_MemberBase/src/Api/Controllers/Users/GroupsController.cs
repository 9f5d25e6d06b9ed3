/*
 * Fetches the user group listing by sending an Index request as a GET to a fixed path and
 * returning the typed response.
 */
using App.Platform;
using App.Platform.Api;
using Member.Base.Api.Models.Groups;
using System.Net.Http;
using System.Threading.Tasks;
using Index = Member.Base.Api.Models.Groups.Index;

namespace Member.Base.Api.Controllers.Users
{
    public class GroupsController : Controller
    {
        		public async Task<Index.Response> IndexAsync( Index.Request request = null )
		{
			// A null argument is replaced by a default request, so SendAsync always gets a request
			// object.
			request = request ?? new Index.Request();

			var url = "/api/unified/users/groups";
			url += ".json";

			var result = await ServiceClient.SendAsync< Index.Request, Index.Response >( url, HttpMethod.Get, request );
			return result;
		}
    }
}
