/*
 * Adds IndexAsync to the partial ClientServicePackagesController. It sends a GET for client
 * service packages through the inherited ServiceClient.
 */
using System;
using System.Threading.Tasks;
using System.Net.Http;


using Member.Base.Api.Models.ClientServicePackages.Index;

namespace Member.Base.Api.Controllers.Services
{
    public partial class ClientServicePackagesController : App.Platform.Api.Controller
    {
        public async Task<Response> IndexAsync(Request request = null)
        {
            request = request ?? new Request();

            

            var path = 
                "/api/unified/services/client_service_packages";

            
                path = path + ".json";

            // Request and Response are the ClientServicePackages.Index models, brought in by the
            // using directive.
            return await ServiceClient.SendAsync<Request, Response>(
                path, HttpMethod.Get, request);
        }
    }

}
