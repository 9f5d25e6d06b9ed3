/*
 * Posts an appointment-creation request to the schedule API and returns the typed response. A null
 * request is replaced with an empty one.
 */
using System;
using System.Threading.Tasks;
using System.Net.Http;

using Member.Base.Api.Models.Appointments.Create;

namespace Member.Base.Api.Controllers.Schedule
{
    public partial class AppointmentsController : App.Platform.Api.Controller
    {
        public async Task<Response> CreateAsync(Request request = null)
        {
            request = request ?? new Request();

            

            var path = 
                "/api/unified/schedule/appointments";

            
                // Gives "/api/unified/schedule/appointments.json".
                path = path + ".json";

            return await ServiceClient.SendAsync<Request, Response>(
                path, HttpMethod.Post, request);
        }
    }

}
