/*
 * Wraps the workout media endpoints of the unified API as async client calls. Each call builds a
 * relative path ending in ".json", replaces a null request with an empty one, and sends it as an
 * HTTP GET through the inherited ServiceClient. Index lists workouts with optional filters, and
 * Show fetches one workout by id.
 */
using System;
using System.Threading.Tasks;
using App.Platform.Api;
using Member.Base.Api.Models.Workouts.Index;


namespace Member.Base.Api.Controllers.Media
{
		public class WorkoutsController : Controller
		{
				public WorkoutsController ()
				{
				}

				/// <summary>
				/// Puts the two arguments into the request's UnifiedFilters unchanged, so a null
				/// filter goes out as null, then uses the request-based overload.
				/// </summary>
				public async Task<Response> IndexAsync (string fullText = null, bool? starred = null)
				{
						Request request;
						request = new Request () { 
								UnifiedFilters = new Request.UnifiedFiltersHash () { 
										Fulltext = fullText,
										Starred = starred 
								}
						};
						return await IndexAsync (request);
				}

				public async Task<Response> IndexAsync (Request request = null)
				{
						string uri;

						// A missing request becomes an empty Request, so the service always gets a
						// model to serialize.
						request = request ?? new Request ();
						uri = "/api/unified/media/workouts";
						uri += ".json";
						return await ServiceClient.SendAsync<Request, Response> (uri, System.Net.Http.HttpMethod.Get, request);
				}

				public async Task<Member.Base.Api.Models.Workouts.Show.Response> ShowAsync (long id, Member.Base.Api.Models.Workouts.Show.Request request = null)
				{
						string uri;

						request = request ?? new Member.Base.Api.Models.Workouts.Show.Request ();
						// For example, id 42 gives "/api/unified/media/workouts/42", and the next
						// line turns it into ".../42.json".
						uri = "/api/unified/media/workouts/" + string.Format ("{0}", id) + "";
						uri += ".json";
						return await ServiceClient.SendAsync<Member.Base.Api.Models.Workouts.Show.Request, Member.Base.Api.Models.Workouts.Show.Response> (uri, System.Net.Http.HttpMethod.Get, request);
				}
		}
}
