/*
 * Sets or clears stars on several kinds of items through one unified API endpoint. Each Star*
 * helper fills a Form with a StarrableTypeEnum value, the item id and the starred flag, and passes
 * it to TouchAsync. TouchAsync sends it as an HTTP PUT to "/api/unified/tags/stars/touch.json"
 * through the inherited ServiceClient. The helpers differ only in the enum value they set.
 */
using System;
using System.Threading.Tasks;
using App.Platform.Api;
using Member.Base.Api.Models.Stars.Touch;
using Member.Base.Api.Models.Serialize.Star;


namespace Member.Base.Api.Controllers.Tags
{
		public class StarsController : Controller
		{
				public StarsController ()
				{
				}


				/// <summary>
				/// The starred value is passed through as given, so this one call covers both true
				/// and false. The same pattern repeats for announcements, categories and services.
				/// </summary>
				public async Task<Response> StarWorkout (long workoutId, bool starred)
				{
						return await TouchAsync (new Request () { 
								Star = new Form () {
										StarrableType = Form.StarrableTypeEnum.Workout,
										StarrableId = workoutId,
										Starred = starred 
								}
						});
				}

				public async Task<Response> StarAnnouncement (long announcementId, bool starred)
				{
						return await TouchAsync (new Request () { 
								Star = new Form () {
										StarrableType = Form.StarrableTypeEnum.Announcement,
										StarrableId = announcementId,
										Starred = starred 
								}
						});
				}

				public async Task<Response> StarAnnouncementCategory (long announcementCategoryId, bool starred)
				{
						return await TouchAsync (new Request () { 
								Star = new Form () {
										StarrableType = Form.StarrableTypeEnum.AnnouncementCategory,
										StarrableId = announcementCategoryId,
										Starred = starred 
								}
						});
				}

				public async Task<Response> StarService (long serviceId, bool starred)
				{
						return await TouchAsync (new Request () { 
								Star = new Form () {
										StarrableType = Form.StarrableTypeEnum.Service,
										StarrableId = serviceId,
										Starred = starred 
								}
						});
				}

				/// <summary>
				/// Callers can also build the Form themselves and call this directly. A null
				/// request is replaced by an empty Request, whose Star is left as that type's
				/// default.
				/// </summary>
				public async Task<Response> TouchAsync(Request request = null)
				{
						string uri;

						request = request ?? new Request ();
						uri = "/api/unified/tags/stars/touch";
						uri += ".json";
						// PUT is used here, unlike the GET calls on the media controllers.
						return await ServiceClient.SendAsync<Request, Response> (uri, System.Net.Http.HttpMethod.Put, request);
				}
		}
}
