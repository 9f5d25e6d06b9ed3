using System;
using System.Threading.Tasks;
using System.Net.Http;


using Member.Base.Api.Models.Appointments.TimeSlots;

namespace Member.Base.Api.Controllers.Schedule
{
    public partial class AppointmentsController : App.Platform.Api.Controller
    {
        public async Task<Response> TimeSlotsAsync(Request request = null)
        {
            // A null request is swapped for an empty one, so SendAsync never receives null.
            request = request ?? new Request();

            

            var path = 
                "/api/unified/schedule/appointments/:appointment_id/time_slots";

            
                // The .json suffix is appended after the full path, so nothing may follow it.
                path = path + ".json";

            return await ServiceClient.SendAsync<Request, Response>(
                path, HttpMethod.Get, request);
        }
    }

}

namespace Member.Base.Api.Controllers.Schedule
{
    using Member.Base.Api.Models.Appointments.Create;

    public partial class AppointmentsController : App.Platform.Api.Controller
    {
        public async Task<Response> CreateAsync(Request request = null)
        {
            // A null request becomes an empty one before sending.
            request = request ?? new Request();

            

            var path = 
                "/api/unified/schedule/appointments";

            
                path = path + ".json";

            // POST to the collection path with the request as payload, e.g.
            // /api/unified/schedule/appointments.json.
            return await ServiceClient.SendAsync<Request, Response>(
                path, HttpMethod.Post, request);
        }
    }

}
