/*
 * Fetches announcement categories. IndexAsync builds a fixed path, adds the .json suffix and sends
 * a GET through the inherited ServiceClient, returning its Response.
 */
using System;
using System.Threading.Tasks;
using System.Net.Http;


using Member.Base.Api.Models.AnnouncementCategories.Index;

namespace Member.Base.Api.Controllers.Media
{
    public class AnnouncementCategoriesController : App.Platform.Api.Controller
    {
        public async Task<Response> IndexAsync(Request request = null)
        {
            // Callers may leave out the request, and an empty one is sent in its place.
            request = request ?? new Request();

            

            var path = 
                "/api/unified/media/announcement_categories";

            
                path = path + ".json";

            return await ServiceClient.SendAsync<Request, Response>(
                path, HttpMethod.Get, request);
        }
    }

}
