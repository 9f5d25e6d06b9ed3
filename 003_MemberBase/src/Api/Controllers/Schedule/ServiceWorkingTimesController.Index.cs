/*
 * Gets the service working times from the schedule API with a GET and returns the typed response.
 * A null request becomes an empty one.
 */
using System;
using System.Threading.Tasks;
using System.Net.Http;

using Member.Base.Api.Models.ServiceWorkingTimes.Index;

namespace Member.Base.Api.Controllers.Schedule
{
    public partial class ServiceWorkingTimesController : App.Platform.Api.Controller
    {
        public async Task<Response> IndexAsync(Request request = null)
        {
            request = request ?? new Request();

            

            var path = 
                "/api/unified/schedule/service_working_times";

            
                // Gives "/api/unified/schedule/service_working_times.json".
                path = path + ".json";

            return await ServiceClient.SendAsync<Request, Response>(
                path, HttpMethod.Get, request);
        }
    }

}
