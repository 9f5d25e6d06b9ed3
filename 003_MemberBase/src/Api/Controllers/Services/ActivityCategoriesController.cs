/*
 * Fetches activity categories. IndexAsync sends a GET to a fixed path with the .json suffix
 * through the inherited ServiceClient.
 */
using System;
using System.Threading.Tasks;
using System.Net.Http;


using Member.Base.Api.Models.ActivityCategories.Index;

namespace Member.Base.Api.Controllers.Services
{
    public class ActivityCategoriesController : App.Platform.Api.Controller
    {
        public async Task<Response> IndexAsync(Request request = null)
        {
            // Callers may leave out the request, and an empty one is sent in its place.
            request = request ?? new Request();

            

            var path = 
                "/api/unified/services/activity_categories";

            
                path = path + ".json";

            return await ServiceClient.SendAsync<Request, Response>(
                path, HttpMethod.Get, request);
        }
    }

}
