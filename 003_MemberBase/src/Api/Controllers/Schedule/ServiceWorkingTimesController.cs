/*
 * Adds LookupAsync to the partial ServiceWorkingTimesController. It sends a GET to the
 * working-time lookup path, with the .json suffix, through the inherited ServiceClient.
 */
using System;
using System.Threading.Tasks;
using System.Net.Http;


using Member.Base.Api.Models.ServiceWorkingTimes.Lookup;

namespace Member.Base.Api.Controllers.Schedule
{
    public partial class ServiceWorkingTimesController : App.Platform.Api.Controller
    {
        public async Task<Response> LookupAsync(Request request = null)
        {
            request = request ?? new Request();

            

            var path = 
                "/api/unified/schedule/service_working_times/lookup";

            
                // The suffix is added on every call, so the path ends in lookup.json.
                path = path + ".json";

            return await ServiceClient.SendAsync<Request, Response>(
                path, HttpMethod.Get, request);
        }
    }

}
