using App.Platform.Api;

using Member.Base.Api.Models.MobileApplications.Settings;

namespace Member.Base.Api.Controllers.Clubs
{
    /// <summary>
    /// Class uses to represent available mobile applications
    /// </summary>
    public class MobileApplicationsController : Controller
    {
        /// <summary>
        /// List of available mobile settings
        /// </summary>
        /// <param name="request"></param>
        /// <returns>List of mobile settings</returns>
        public async System.Threading.Tasks.Task<Response> SettingsAsync( Request request = null )
        {
            // Null becomes an empty request, so the settings can be fetched with no filters.
            request = request ?? new Request();

            var url = "/api/unified/clubs/mobile_applications/settings";
            url = url + ".json";

            // GET with a request object; ServiceClient decides how its fields reach the server.
            return await ServiceClient.SendAsync<Request, Response>( url, System.Net.Http.HttpMethod.Get, request );
        }
    }
}
