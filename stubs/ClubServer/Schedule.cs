// The club server's schedule: occurrences listed for the client whose view is asked for, with the
// state and actions computed for that client.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using Newtonsoft.Json.Linq;

namespace ClubServer
{
	public partial class Server
	{
		void ScheduleRoutes()
		{
			Route("GET", "/api/unified/schedule/occurrences.json", Occurrences);
			Route("GET", "/api/unified/schedule/occurrences/{id}.json", Occurrence);
		}

		static DateTime? Instant(JToken token)
		{
			var text = (string)token;
			return text == null ? (DateTime?)null : DateTime.Parse(text, CultureInfo.InvariantCulture, DateTimeStyles.AdjustToUniversal | DateTimeStyles.AssumeUniversal);
		}

		/// <summary>The client the call acts for: the asked client_id when it is the user or one of the
		/// user's linked clients, else the user.</summary>
		User Perspective(Call call, JToken clientId)
		{
			var id = (long?)clientId;
			if (id == null || id == call.User.Id)
			{
				return call.User;
			}
			if (!call.User.LinkedClientIds.Contains(id.Value))
			{
				throw new UnauthorizedAccessException();
			}
			return Store.User(id.Value);
		}

		long TopLocation(long locationId)
		{
			var location = Store.Locations.Single(l => l.Id == locationId);
			return location.ParentId == null ? location.Id : TopLocation(location.ParentId.Value);
		}

		Answer Occurrences(Call call)
		{
			User client;
			try
			{
				client = Perspective(call, call.Json["client_id"]);
			}
			catch (UnauthorizedAccessException)
			{
				return Answer.Error(403, new { occurrences = new object[0] });
			}
			var filters = call.Json["unified_filters"] as JObject ?? new JObject();
			var since = Instant(filters["since"]);
			var till = Instant(filters["till"]);
			var bookedBy = (long?)filters["client_id"];
			var locationId = (long?)filters["location_id"];
			var categoryId = (long?)filters["service_category_id"];
			var visible = (bool?)filters["visible_on_schedule"];
			var individual = (bool?)filters["individual"];
			var serviceId = (long?)filters["service_id"];
			var starred = (bool?)filters["starred"];
			IEnumerable<Occurrence> occurrences = Store.Occurrences
				.Where(o => since == null || o.OccursAt >= since)
				.Where(o => till == null || o.OccursAt < till)
				.Where(o => bookedBy == null || o.AttendeeIds.Contains(bookedBy.Value) || o.WaitingIds.Contains(bookedBy.Value) || o.InvitedIds.Contains(bookedBy.Value))
				.Where(o => locationId == null || TopLocation(o.LocationId) == locationId)
				.Where(o => categoryId == null || o.ServiceCategoryId == categoryId)
				.Where(o => visible != true || o.VisibleOnSchedule)
				.Where(o => individual == null || o.Individual == individual)
				.Where(o => serviceId == null || o.ServiceId == serviceId)
				.Where(o => starred != true || Starred(call, "Service", o.ServiceId))
				.OrderBy(o => o.OccursAt).ThenBy(o => o.Id)
				.ToList();
			var count = occurrences.Count();
			var limit = call.Json["limit"] as JObject;
			if (limit != null)
			{
				occurrences = occurrences.Skip((int)(long)limit["start"]).Take((int)(long)limit["count"]);
			}
			return Answer.Ok(new { occurrences = occurrences.Select(o => OccurrenceFor(o, client)).ToList(), count });
		}

		Answer Occurrence(Call call)
		{
			var occurrence = Store.Occurrences.SingleOrDefault(o => o.Id == call.Id);
			if (occurrence == null)
			{
				return Answer.Error(404);
			}
			try
			{
				return Answer.Ok(new { occurrence = OccurrenceFor(occurrence, Perspective(call, call.Json["client_id"])) });
			}
			catch (UnauthorizedAccessException)
			{
				return Answer.Error(403);
			}
		}

		/// <summary>What the client may do now, the offered action first.</summary>
		List<string> Actions(Occurrence occurrence, User client)
		{
			var now = DateTime.UtcNow;
			var actions = new List<string>();
			var space = occurrence.AttendeeIds.Count < occurrence.Capacity;
			if (occurrence.OccursAt <= now)
			{
				return actions;
			}
			if (occurrence.AttendeeIds.Contains(client.Id))
			{
				actions.Add(occurrence.OccursAt.AddHours(-Store.Club.LateCancelHours) <= now ? "late_cancel" : occurrence.Individual ? "cancel" : "leave");
			}
			else if (occurrence.WaitingIds.Contains(client.Id))
			{
				actions.Add("leave");
			}
			else if (occurrence.InvitedIds.Contains(client.Id))
			{
				// An invitation without a credit to join it can only be declined.
				actions.AddRange(!space ? new[] { "wait", "decline" } : client.Credits > 0 ? new[] { "join", "decline" } : new[] { "decline" });
			}
			else
			{
				actions.Add(space ? "join" : "wait");
			}
			return actions;
		}

		object OccurrenceFor(Occurrence occurrence, User client)
		{
			var joined = occurrence.AttendeeIds.Contains(client.Id);
			var waiting = occurrence.WaitingIds.Contains(client.Id);
			var invited = occurrence.InvitedIds.Contains(client.Id);
			var location = Store.Locations.Single(l => l.Id == occurrence.LocationId);
			var top = Store.Locations.Single(l => l.Id == TopLocation(location.Id));
			var actions = Actions(occurrence, client);
			return new
			{
				occurrence.Id,
				occurs_at = occurrence.OccursAt.ToString("yyyy-MM-ddTHH:mm:ssZ", CultureInfo.InvariantCulture),
				duration_in_hours = occurrence.DurationInMinutes / 60,
				duration_in_minutes = occurrence.DurationInMinutes % 60,
				occurrence.TrainerName,
				location_name = top.Name,
				sub_location_name = location.Name,
				occurrence.ServiceTitle,
				occurrence.ServiceDescription,
				service_group_size = occurrence.Capacity,
				attended_clients_count = occurrence.AttendeeIds.Count,
				position_on_waiting_list = waiting ? occurrence.WaitingIds.IndexOf(client.Id) + 1 : 0,
				is_joined = joined,
				is_waiting = waiting,
				is_readonly = actions.Count == 0,
				is_requested = invited,
				actions,
			};
		}
	}
}
