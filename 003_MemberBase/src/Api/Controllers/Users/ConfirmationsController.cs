/*
 * Wraps two calls on user confirmations: one that confirms and one that lists. Both are sent as
 * GET requests to fixed paths ending in .json, and each returns the typed response unchanged.
 * Neither call depends on the other having run first.
 */
using App.Platform;
using App.Platform.Api;
using Member.Base.Api.Models.Confirmations;
using System.Net.Http;
using System.Threading.Tasks;
using Confirm = Member.Base.Api.Models.Confirmations.Confirm;
using Index = Member.Base.Api.Models.Confirmations.Index;

namespace Member.Base.Api.Controllers.Users
{
    public class ConfirmationsController : Controller
    {
        		public async Task<Confirm.Response> ConfirmAsync( Confirm.Request request = null )
		{
			request = request ?? new Confirm.Request();

			var url = "/api/unified/users/confirmations/confirm";
			url += ".json";

			// Even though this action confirms, it uses GET rather than POST, so the request's
			// values travel the same way as in the listing call below.
			var result = await ServiceClient.SendAsync< Confirm.Request, Confirm.Response >( url, HttpMethod.Get, request );
			return result;
		}
		public async Task<Index.Response> IndexAsync( Index.Request request = null )
		{
			request = request ?? new Index.Request();

			// Sends to /api/unified/users/confirmations.json.
			var url = "/api/unified/users/confirmations";
			url += ".json";

			var result = await ServiceClient.SendAsync< Index.Request, Index.Response >( url, HttpMethod.Get, request );
			return result;
		}
    }
}
