/*
 * Updates one order. UpdateAsync puts the id into the path and sends the request as a PUT through
 * the inherited ServiceClient.
 */
using System;
using System.Threading.Tasks;
using System.Net.Http;


using Member.Base.Api.Models.Orders.Update;

namespace Member.Base.Api.Controllers.Orders
{
    public class OrdersController : App.Platform.Api.Controller
    {
        public async Task<Response> UpdateAsync(long id, Request request = null)
        {
            request = request ?? new Request();

            

            var path = 
                "/api/unified/orders/orders/"+String.Format("{0}", id)+"";

            
                path = path + ".json";

            return await ServiceClient.SendAsync<Request, Response>(
                path, HttpMethod.Put, request);
        }
    }

}
