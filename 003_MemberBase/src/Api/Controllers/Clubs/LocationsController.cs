using App.Platform.Api;

using Member.Base.Api.Models.Locations.Index;

namespace Member.Base.Api.Controllers.Clubs
{
    /// <summary>
    /// Reads locations for the club in context; the club is not part of this URL.
    /// </summary>
    public class LocationsController : Controller
    {
        /// <summary>
        /// List of available locations in contextual club
        /// </summary>
        /// <param name="request"></param>
        /// <returns>List of possible club locations</returns>
        public async System.Threading.Tasks.Task<Response> IndexAsync( Request request = null )
        {
            // Null request is replaced so the GET always has an object to pass.
            request = request ?? new Request();

            var url = "/api/unified/clubs/locations";
            url = url + ".json";

            return await ServiceClient.SendAsync<Request, Response>( url, System.Net.Http.HttpMethod.Get, request );
        }
    }
}
