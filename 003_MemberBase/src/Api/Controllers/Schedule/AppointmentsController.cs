/*
 * Adds TimeSlotsAsync to the partial AppointmentsController. It builds the time-slot path, adds
 * the .json suffix and sends a GET through the inherited ServiceClient.
 */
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
            // A null request becomes an empty one, so SendAsync is always given an object.
            request = request ?? new Request();

            

            var path = 
                "/api/unified/schedule/appointments/:appointment_id/time_slots";

            
                path = path + ".json";

            return await ServiceClient.SendAsync<Request, Response>(
                path, HttpMethod.Get, request);
        }
    }

}
