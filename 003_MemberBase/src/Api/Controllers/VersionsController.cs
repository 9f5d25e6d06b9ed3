using App.Platform.Api;

using Member.Base.Api.Models.Versions.Check;

namespace Member.Base.Api.Controllers
{
    /// <summary>
    /// Versions controller with such methods as check.
    /// </summary>
    public class VersionsController : Controller
    {
        /// <summary>
        /// Checks wether the device version is the latest
        /// </summary>
        /// <param name="request"></param>
        /// <returns>Versions response with recommendations for software update</returns>
        public async System.Threading.Tasks.Task<Response> CheckAsync( Request request = null )
        {
            // Null becomes an empty request, so a check can be sent with no device data set.
            request = request ?? new Request();

            var url = "/api/unified/versions/check";
            url = url + ".json";

            // A GET that still hands over a request object; how its fields are sent is left to
            // ServiceClient.
            return await ServiceClient.SendAsync<Request, Response>( url, System.Net.Http.HttpMethod.Get, request );
        }
    }
}
