// The club server's member actions from Home and the shared filters: the six occurrence actions with
// capacity, credits, a waiting list and the late-cancel window; the profile update with its uploaded
// images; stars; and the lists that the stars filter (services, workouts, announcements).
using System;
using System.Collections.Generic;
using System.Linq;
using Newtonsoft.Json.Linq;

namespace ClubServer
{
	public partial class Server
	{
		void HomeRoutes()
		{
			const string occurrence = "/api/unified/schedule/occurrences/{id}/";
			Route("PUT", occurrence + "join.json", call => Act(call, "join"));
			Route("PUT", occurrence + "wait.json", call => Act(call, "wait"));
			foreach (var action in new[] { "leave", "cancel", "late_cancel", "decline" })
			{
				Route("DELETE", occurrence + action + ".json", call => Act(call, action));
			}
			Route("PUT", "/api/unified/users/profile.json", UpdateProfile);
			Route("POST", "/api/unified/users/feedback.json", SendFeedback);
			Route("GET", "/api/unified/lookups/countries.json", call => Answer.Ok(new { countries = Store.Countries }));
			Route("GET", "/uploads/{id}", call => call.Id < Store.Uploads.Count ? new Answer(200, null) { File = Store.Uploads[(int)call.Id].Bytes } : Answer.Error(404), open: true);
			Route("PUT", "/api/unified/tags/stars/touch.json", TouchStar);
			Route("GET", "/api/unified/services/services.json", Services);
			Route("GET", "/api/unified/services/services/{id}.json", call => Show(call, Store.Services, "service", ServiceFor));
			Route("GET", "/api/unified/media/workouts.json", Workouts);
			Route("GET", "/api/unified/media/announcements.json", Announcements);
			Route("GET", "/api/unified/media/announcements/{id}.json", call => Show(call, Store.Announcements, "announcement", AnnouncementFor));
			Route("GET", "/api/unified/media/workouts/{id}.json", call => Show(call,
				Store.Workouts.Where(w => !w.Private || call.User.WorkoutIds.Contains(w.Id)).ToList(), "workout", WorkoutShow));
			Route("GET", "/media/{id}.wav", call => new Answer(200, null) { File = Cue(call.Id) }, open: true);
			Route("GET", "/media/{id}.mp4", call => new Answer(200, null) { File = Cue(call.Id) }, open: true);
			Route("GET", "/api/unified/media/announcement_categories.json", call => List("announcement_categories",
				Searched(call, Store.AnnouncementCategories, "AnnouncementCategory", c => c.Title, c => c.Id).Select(c => new
				{
					c.Id, c.Title, c.Description, colour = (string)null, disabled = false, is_overall_category = false, c.Priority, logo_url = (string)null,
					starred = Starred(call, "AnnouncementCategory", c.Id),
				})));
		}

		/// <summary>Performs the action for the client when it is the one the client is offered now.</summary>
		Answer Act(Call call, string action)
		{
			var occurrence = Store.Occurrences.SingleOrDefault(o => o.Id == call.Id);
			if (occurrence == null)
			{
				return Answer.Error(404);
			}
			User client;
			try
			{
				client = Perspective(call, call.Json["client_id"]);
			}
			catch (UnauthorizedAccessException)
			{
				return Answer.Error(403);
			}
			if (!Actions(occurrence, client).Contains(action))
			{
				return Refused(occurrence, client, "action", "invalid");
			}
			var joined = occurrence.AttendeeIds.Contains(client.Id);
			switch (action)
			{
				case "join":
					if (client.Credits <= 0)
					{
						return Refused(occurrence, client, "client_id", "not_enough_credits");
					}
					client.Credits--;
					occurrence.InvitedIds.Remove(client.Id);
					occurrence.AttendeeIds.Add(client.Id);
					break;
				case "wait":
					occurrence.InvitedIds.Remove(client.Id);
					occurrence.WaitingIds.Add(client.Id);
					break;
				case "decline":
					occurrence.InvitedIds.Remove(client.Id);
					break;
				default:
					// leave and cancel refund the credit; a late cancel keeps it.
					if (joined && action != "late_cancel")
					{
						client.Credits++;
					}
					occurrence.AttendeeIds.Remove(client.Id);
					occurrence.WaitingIds.Remove(client.Id);
					break;
			}
			return Answer.Ok(new { occurrence = OccurrenceFor(occurrence, client) });
		}

		Answer Refused(Occurrence occurrence, User client, string on, string type)
		{
			var form = JObject.FromObject(OccurrenceFor(occurrence, client), Store.Serializer);
			form["errors"] = new JArray(Error(on, type));
			return Answer.Error(422, new JObject { ["occurrence"] = form });
		}

		/// <summary>Keeps the profile's editable fields and the images uploaded with it (an image sent as
		/// multipart://uid without a part is unchanged), when the name is given, the phone numbers are
		/// numbers, the birthdate is past and the country is known.</summary>
		Answer UpdateProfile(Call call)
		{
			var form = (JObject)call.Json["user"];
			var errors = new JArray();
			if (string.IsNullOrWhiteSpace((string)form["name"]))
			{
				errors.Add(Error("name", "presence"));
			}
			foreach (var number in new[] { "mobile_no", "phone_no", "work_no" })
			{
				if (!System.Text.RegularExpressions.Regex.IsMatch((string)form[number] ?? "", "^(\\+?[0-9 ]{6,20})?$"))
				{
					errors.Add(Error(number, "format"));
				}
			}
			if ((string)form["dob"] != null && DateTime.Parse((string)form["dob"]) >= DateTime.UtcNow.Date)
			{
				errors.Add(Error("dob", "invalid"));
			}
			if ((long?)form["country_id"] != null && !Store.Countries.Any(c => c.Id == (long?)form["country_id"]))
			{
				errors.Add(Error("country_id", "invalid"));
			}
			if (errors.Count > 0)
			{
				form["errors"] = errors;
				return Answer.Error(422, new JObject { ["user"] = form });
			}
			var user = call.User;
			user.Title = (string)form["title"];
			user.Name = (string)form["name"];
			user.Town = (string)form["town"];
			user.Postcode = (string)form["postcode"];
			user.MobileNo = (string)form["mobile_no"];
			user.PhoneNo = (string)form["phone_no"];
			user.WorkNo = (string)form["work_no"];
			user.Address1 = (string)form["address_1"];
			user.Address2 = (string)form["address_2"];
			user.Address3 = (string)form["address_3"];
			user.Sex = (bool?)form["sex"];
			user.Dob = (string)form["dob"];
			user.CountryId = (long?)form["country_id"];
			user.ImageUrl = Uploaded(call, form["image"], user.ImageUrl);
			user.CoverPhotoUrl = Uploaded(call, form["cover_photo"], user.CoverPhotoUrl);
			var profile = JObject.FromObject(Profile(user), Store.Serializer);
			profile["errors"] = new JArray();
			return Answer.Ok(new JObject { ["user"] = profile });
		}

		/// <summary>Keeps the member's feedback and its attached file; empty text is refused.</summary>
		Answer SendFeedback(Call call)
		{
			var form = (JObject)call.Json["feedback"];
			var text = (string)form["text"];
			if (string.IsNullOrWhiteSpace(text))
			{
				form["errors"] = new JArray(Error("text", "presence"));
				return Answer.Error(422, new JObject { ["feedback"] = form });
			}
			var file = ((string)form["filename"])?.Substring("multipart://".Length);
			Store.Feedbacks.Add(new Feedback { UserId = call.User.Id, SendToUserId = (long?)form["send_to_user_id"], Text = text, File = file != null && call.Files.ContainsKey(file) ? call.Files[file] : null });
			form["errors"] = new JArray();
			return Answer.Ok(new JObject { ["feedback"] = form });
		}

		string Uploaded(Call call, JToken value, string current)
		{
			var text = (string)value;
			if (text == null)
			{
				return null;
			}
			Upload upload;
			if (!text.StartsWith("multipart://") || !call.Files.TryGetValue(text.Substring("multipart://".Length), out upload))
			{
				return current;
			}
			if (upload.Bytes.Length == 0)
			{
				return null;
			}
			Store.Uploads.Add(upload);
			return Url + "uploads/" + (Store.Uploads.Count - 1);
		}

		Answer TouchStar(Call call)
		{
			var star = (JObject)call.Json["star"];
			var type = (string)star["starrable_type"];
			var id = (long)star["starrable_id"];
			Store.Stars.RemoveAll(s => s.UserId == call.User.Id && s.Type == type && s.Id == id);
			if ((bool)star["starred"])
			{
				Store.Stars.Add(new Star { UserId = call.User.Id, Type = type, Id = id });
			}
			return Answer.Ok(new { star });
		}

		bool Starred(Call call, string type, long id) => Store.Stars.Any(s => s.UserId == call.User.Id && s.Type == type && s.Id == id);

		static JObject Filters(Call call) => call.Json["unified_filters"] as JObject ?? new JObject();

		static bool Matches(string text, JToken fulltext) => string.IsNullOrEmpty((string)fulltext) || (text ?? "").IndexOf((string)fulltext, StringComparison.OrdinalIgnoreCase) >= 0;

		Answer Show<T>(Call call, List<T> items, string name, Func<Call, T, object> shape)
		{
			var item = items.SingleOrDefault(i => (long)typeof(T).GetProperty("Id").GetValue(i) == call.Id);
			return item == null ? Answer.Error(404) : Answer.Ok(new JObject { [name] = JObject.FromObject(shape(call, item), Store.Serializer) });
		}

		/// <summary>The items whose text holds the asked fulltext, only the user's starred ones when asked,
		/// ordered by that text.</summary>
		IEnumerable<T> Searched<T>(Call call, IEnumerable<T> items, string starType, Func<T, string> text, Func<T, long> id)
		{
			var filters = Filters(call);
			return items
				.Where(i => Matches(text(i), filters["fulltext"]))
				.Where(i => (bool?)filters["starred"] != true || Starred(call, starType, id(i)))
				.OrderBy(text);
		}

		static Answer List(string name, IEnumerable<object> items)
		{
			var list = items.ToList();
			return Answer.Ok(new JObject { [name] = JArray.FromObject(list, Store.Serializer), ["count"] = list.Count });
		}

		object ServiceFor(Call call, Service service) => new
		{
			service.Id,
			service.GroupSize,
			duration_in_hours = service.DurationInMinutes / 60,
			duration_in_minutes = service.DurationInMinutes % 60,
			service.Declaration,
			service.VideoUrl,
			service.ServiceTitle,
			starred = Starred(call, "Service", service.Id),
		};

		Answer Services(Call call)
		{
			var filters = Filters(call);
			var locationId = (long?)filters["location_id"];
			var categoryId = (long?)filters["service_category_id"];
			var activityCategoryId = (long?)filters["activity_category_id"];
			return List("services", Searched(call, Store.Services, "Service", s => s.ServiceTitle, s => s.Id)
				.Where(s => locationId == null || locationId == 0 || s.LocationIds.Contains(locationId.Value))
				.Where(s => categoryId == null || s.ServiceCategoryId == categoryId)
				.Where(s => activityCategoryId == null || s.ActivityCategoryId == activityCategoryId)
				.Select(s => ServiceFor(call, s)));
		}

		object WorkoutFor(Call call, Workout workout) => new
		{
			workout.Id,
			workout.Title,
			workout.SubTitle,
			workout.Description,
			visibility = workout.Private ? "private" : "public",
			starred = Starred(call, "Workout", workout.Id),
			LandingImageUrl = (string)null,
			total_time = workout.Exercises.Sum(e => e.Duration),
		};

		JObject WorkoutShow(Call call, Workout workout)
		{
			var show = JObject.FromObject(WorkoutFor(call, workout), Store.Serializer);
			show["excercises"] = JArray.FromObject(workout.Exercises.Select(e => new
			{
				e.Id,
				e.Name,
				e.Kind,
				e.Notes,
				e.Cycles,
				e.Sessions,
				e.Prepare,
				e.Work,
				e.Rest,
				thumbnail_url = (string)null,
				total_time = e.Duration,
				loop_video = new { player_url = e.Videos ? "https://vimeo.com/" + (100 + e.Id) : null, file_url = e.Videos ? Url + "media/" + e.Id + ".mp4" : null },
				preview_video = new { player_url = e.Videos ? "https://www.youtube.com/watch?v=ex" + e.Id : null, file_url = (string)null, sub_title = e.Name, description = e.Notes },
				prepare_audio_file_url = (string)null,
				work_audio_file_url = e.Cue ? Url + "media/" + e.Id + ".wav" : null,
				rest_audio_file_url = (string)null,
			}), Store.Serializer);
			return show;
		}

		/// <summary>A spoken cue: a one-second WAV file of silence.</summary>
		static byte[] Cue(long id)
		{
			var wav = new byte[44 + 8000];
			System.Text.Encoding.ASCII.GetBytes("RIFF").CopyTo(wav, 0);
			BitConverter.GetBytes(wav.Length - 8).CopyTo(wav, 4);
			System.Text.Encoding.ASCII.GetBytes("WAVEfmt ").CopyTo(wav, 8);
			BitConverter.GetBytes(16).CopyTo(wav, 16);
			BitConverter.GetBytes((short)1).CopyTo(wav, 20);
			BitConverter.GetBytes((short)1).CopyTo(wav, 22);
			BitConverter.GetBytes(8000).CopyTo(wav, 24);
			BitConverter.GetBytes(8000).CopyTo(wav, 28);
			BitConverter.GetBytes((short)1).CopyTo(wav, 32);
			BitConverter.GetBytes((short)8).CopyTo(wav, 34);
			System.Text.Encoding.ASCII.GetBytes("data").CopyTo(wav, 36);
			BitConverter.GetBytes(8000).CopyTo(wav, 40);
			return wav;
		}

		/// <summary>Public workouts and the private ones the member bought.</summary>
		Answer Workouts(Call call) => List("workouts", Searched(call, Store.Workouts, "Workout", w => w.Title, w => w.Id)
			.Where(w => !w.Private || call.User.WorkoutIds.Contains(w.Id)).Select(w => WorkoutFor(call, w)));

		object AnnouncementFor(Call call, Announcement announcement) => new
		{
			announcement.Id,
			announcement.Name,
			announcement.SubTitle,
			announcement.Kind,
			announcement.Description,
			announcement.Url,
			starred = Starred(call, "Announcement", announcement.Id),
		};

		Answer Announcements(Call call) => List("announcements", Searched(call, Store.Announcements, "Announcement", a => a.Name, a => a.Id)
			.Where(a => (long?)Filters(call)["category_ids"] == null || a.CategoryId == (long?)Filters(call)["category_ids"]).Select(a => AnnouncementFor(call, a)));
	}
}
