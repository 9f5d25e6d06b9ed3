/*
 * Submits user feedback by sending a Create request as a POST to a fixed path and returning the
 * typed response.
 */
using App.Platform;
using App.Platform.Api;
using Member.Base.Api.Models.Feedbacks;
using System.Net.Http;
using System.Threading.Tasks;
using Create = Member.Base.Api.Models.Feedbacks.Create;

namespace Member.Base.Api.Controllers.Users
{
    public class FeedbackController : Controller
    {
        		public async Task<Create.Response> CreateAsync( Create.Request request = null )
		{
			// If no request is given, an empty Create request is posted.
			request = request ?? new Create.Request();

			var url = "/api/unified/users/feedback";
			url += ".json";

			var result = await ServiceClient.SendAsync< Create.Request, Create.Response >( url, HttpMethod.Post, request );
			return result;
		}
    }
}
