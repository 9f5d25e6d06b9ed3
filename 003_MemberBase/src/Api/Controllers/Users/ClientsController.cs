/*
 * Wraps two GET calls on user clients, one for linked clients and one for the full listing. Each
 * builds its fixed path with a .json suffix and returns the response from ServiceClient.SendAsync
 * unchanged. The two methods share no state and may be called in any order.
 */
using App.Platform;
using App.Platform.Api;
using Member.Base.Api.Models.Clients;
using System.Net.Http;
using System.Threading.Tasks;
using Linked = Member.Base.Api.Models.Clients.Linked;
using Index = Member.Base.Api.Models.Clients.Index;

namespace Member.Base.Api.Controllers.Users
{
    public class ClientsController : Controller
    {
        		public async Task<Linked.Response> LinkedAsync( Linked.Request request = null )
		{
			// A null argument becomes a default Linked request, so the call still goes out with
			// empty parameters.
			request = request ?? new Linked.Request();

			var url = "/api/unified/users/clients/linked";
			url += ".json";

			var result = await ServiceClient.SendAsync< Linked.Request, Linked.Response >( url, HttpMethod.Get, request );
			return result;
		}
		public async Task<Index.Response> IndexAsync( Index.Request request = null )
		{
			request = request ?? new Index.Request();

			// Sends to /api/unified/users/clients.json, the parent of the linked path used above.
			var url = "/api/unified/users/clients";
			url += ".json";

			var result = await ServiceClient.SendAsync< Index.Request, Index.Response >( url, HttpMethod.Get, request );
			return result;
		}
    }
}
