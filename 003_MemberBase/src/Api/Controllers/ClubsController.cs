/*
 * Fetches club settings by sending a GET to the unified clubs settings JSON endpoint through the
 * inherited service client, using an empty request when none is supplied.
 */
using System;
using System.Net.Http;
using System.Threading.Tasks;

using App.Platform.Api;

using Member.Base.Api.Models;
using Member.Base.Api.Models.Clubs.Settings;

namespace Member.Base.Api.Controllers
{
	public class ClubsController : Controller
	{
		public ClubsController()
			:base()
		{
		}


		public async Task<Response> SettingsAsync(Request request = null)
		{
			request = request ?? new Request();
			var url = "/api/unified/clubs/settings";
			url += ".json";

			var response = await this.ServiceClient.SendAsync<Request, Response>(url, HttpMethod.Get, request);

			return response;
		}
	};
}
