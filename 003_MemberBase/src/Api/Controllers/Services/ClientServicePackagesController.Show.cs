/*
 * Gets one client service package by id with a GET and returns the typed response. A null request
 * becomes an empty one.
 */
using System;
using System.Threading.Tasks;
using System.Net.Http;

using Member.Base.Api.Models.ClientServicePackages.Show;

namespace Member.Base.Api.Controllers.Services
{
    public partial class ClientServicePackagesController : App.Platform.Api.Controller
    {
        public async Task<Response> ShowAsync(long id, Request request = null)
        {
            request = request ?? new Request();

            

            // The id is formatted into the path, so id 42 ends as
            // ".../client_service_packages/42.json".
            var path = 
                "/api/unified/services/client_service_packages/"+String.Format("{0}", id)+"";

            
                path = path + ".json";

            return await ServiceClient.SendAsync<Request, Response>(
                path, HttpMethod.Get, request);
        }
    }

}
