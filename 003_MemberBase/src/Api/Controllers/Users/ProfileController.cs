/*
 * Reads and changes the user profile through one path, /api/unified/users/profile.json. Only the
 * HTTP method tells the two calls apart: Show sends GET and Update sends PUT. Each returns the
 * response from ServiceClient.SendAsync unchanged.
 */
using App.Platform;
using App.Platform.Api;
using Member.Base.Api.Models.Profile;
using System.Net.Http;
using System.Threading.Tasks;
using Show = Member.Base.Api.Models.Profile.Show;
using Update = Member.Base.Api.Models.Profile.Update;

namespace Member.Base.Api.Controllers.Users
{
    public class ProfileController : Controller
    {
        		public async Task<Show.Response> ShowAsync( Show.Request request = null )
		{
			request = request ?? new Show.Request();

			var url = "/api/unified/users/profile";
			url += ".json";

			var result = await ServiceClient.SendAsync< Show.Request, Show.Response >( url, HttpMethod.Get, request );
			return result;
		}
		public async Task<Update.Response> UpdateAsync( Update.Request request = null )
		{
			// A null argument sends a default Update request, so a PUT still goes out.
			request = request ?? new Update.Request();

			var url = "/api/unified/users/profile";
			url += ".json";

			// The path is the same as Show's, so PUT is the only thing that makes this a change
			// and not a read.
			var result = await ServiceClient.SendAsync< Update.Request, Update.Response >( url, HttpMethod.Put, request );
			return result;
		}
    }
}
