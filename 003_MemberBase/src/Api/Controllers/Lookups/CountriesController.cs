using App.Platform.Api;

using Member.Base.Api.Models.Countries.Index;

namespace Member.Base.Api.Controllers.Lookups
{
    /// <summary>
    /// Lookup of countries under the lookups route, separate from the club routes.
    /// </summary>
    public class CountriesController : Controller
    {
        /// <summary>
        /// List of countries. Only valid countries are responded.
        /// </summary>
        /// <param name="request"></param>
        /// <returns>List of countries</returns>
        public async System.Threading.Tasks.Task<Response> IndexAsync( Request request = null )
        {
            // An empty request is used when none is given, so the list is fetched without filters.
            request = request ?? new Request();

            var url = "/api/unified/lookups/countries";
            url = url + ".json";

            return await ServiceClient.SendAsync<Request, Response>( url, System.Net.Http.HttpMethod.Get, request );
        }
    }
}
