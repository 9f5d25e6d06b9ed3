// The club server's trainers and appointments: trainers and their bookable activities, activity
// categories, the free time slots of a trainer's working hours less what is booked, and an
// appointment that takes a free slot at the club's interval and one of the client's credits.
using System;
using System.Collections.Generic;
using System.Linq;
using Newtonsoft.Json.Linq;

namespace ClubServer
{
	public partial class Server
	{
		void BookingRoutes()
		{
			Route("GET", "/api/unified/users/trainers.json", Trainers);
			Route("GET", "/images/trainers/{id}.png", call => new Answer(200, null) { File = Convert.FromBase64String(BlankPng) }, open: true);
			Route("GET", "/api/unified/users/trainers/{id}.json", call => Show(call, Store.Trainers, "trainer", (c, t) => TrainerShow(t)));
			Route("GET", "/api/unified/services/trainer_activities.json", TrainerActivities);
			Route("GET", "/api/unified/services/activity_categories.json", call => List("activity_categories",
				Searched(call, Store.ActivityCategories, "ActivityCategory", a => a.Name, a => a.Id).Select(a => new { a.Id, a.Name, a.Description, logo_url = (string)null })));
			Route("GET", "/api/unified/schedule/appointments/:appointment_id/time_slots.json", TimeSlots);
			Route("POST", "/api/unified/schedule/appointments.json", CreateAppointment);
		}

		/// <summary>A trainer's photo: a blank 1x1 picture.</summary>
		const string BlankPng = "iVBORw0KGgoAAAANSUhEUgAAAAEAAAABCAYAAAAfFcSJAAAADUlEQVR42mNkYPhfDwAChwGA60e6kgAAAABJRU5ErkJggg==";

		string Photo(Trainer trainer) => trainer.HasPhoto ? Url + "images/trainers/" + trainer.Id + ".png" : null;

		object TrainerIndex(Trainer trainer) => new { trainer.Id, trainer.Name, trainer.Initials, image = Photo(trainer) };

		object TrainerShow(Trainer trainer) => new
		{
			trainer.Id,
			trainer.FirstName,
			trainer.Name,
			trainer.Bio,
			trainer.Qualifications,
			image = Photo(trainer),
			cover_photo = (string)null,
		};

		Service ServiceOf(TrainerActivity activity) => Store.Services.Single(s => s.Id == activity.ServiceId);

		Answer Trainers(Call call)
		{
			var filters = Filters(call);
			var activityLocationId = (long?)filters["trainer_activity_location_ids"];
			var locationId = (long?)filters["location_ids"];
			var categoryId = (long?)filters["service_category_id"];
			var disabled = (bool?)filters["disabled"];
			var activities = Store.TrainerActivities;
			return List("trainers", Store.Trainers
				.Where(t => Matches(t.Name, filters["fulltext"]))
				.Where(t => disabled == null || t.Disabled == disabled)
				.Where(t => locationId == null || t.LocationIds.Contains(locationId.Value))
				.Where(t => activityLocationId == null || activities.Any(a => a.TrainerId == t.Id && a.LocationId == activityLocationId))
				.Where(t => categoryId == null || activities.Any(a => a.TrainerId == t.Id && ServiceOf(a).ServiceCategoryId == categoryId))
				.OrderBy(t => t.Name)
				.Select(TrainerIndex));
		}

		object ActivityFor(Call call, TrainerActivity activity) => new
		{
			activity.Id,
			trainer = TrainerIndex(Store.Trainers.Single(t => t.Id == activity.TrainerId)),
			location = Store.Locations.Single(l => l.Id == activity.LocationId),
			service = ServiceFor(call, ServiceOf(activity)),
		};

		Answer TrainerActivities(Call call)
		{
			var filters = Filters(call);
			var trainerId = (long?)filters["trainer_id"];
			var locationId = (long?)filters["location_id"];
			var categoryId = (long?)filters["service_category_id"];
			var single = (bool?)filters["single"];
			return List("trainer_activities", Store.TrainerActivities
				.Where(a => trainerId == null || a.TrainerId == trainerId)
				.Where(a => locationId == null || a.LocationId == locationId)
				.Where(a => categoryId == null || ServiceOf(a).ServiceCategoryId == categoryId)
				.Where(a => single == null || (ServiceOf(a).GroupSize <= 1) == single)
				.Where(a => (bool?)filters["starred"] != true || Starred(call, "Service", a.ServiceId))
				.OrderBy(a => ServiceOf(a).ServiceTitle)
				.Select(a => ActivityFor(call, a)));
		}

		/// <summary>The trainer's working hours within [since, till), from now on, less the classes and
		/// appointments the trainer gives.</summary>
		IEnumerable<(DateTime Since, DateTime Till)> FreeTimes(Trainer trainer, DateTime since, DateTime till)
		{
			var zone = TimeZoneInfo.FindSystemTimeZoneById(Store.Club.TimeZone);
			var now = DateTime.UtcNow;
			var from = new[] { since, new DateTime(now.Year, now.Month, now.Day, now.Hour, now.Minute, 0, DateTimeKind.Utc).AddMinutes(1) }.Max();
			var busy = Store.Occurrences.Where(o => o.TrainerId == trainer.Id).OrderBy(o => o.OccursAt).ToList();
			for (var day = TimeZoneInfo.ConvertTimeFromUtc(from, zone).Date; day <= TimeZoneInfo.ConvertTimeFromUtc(till, zone).Date; day = day.AddDays(1))
			{
				var start = new[] { from, TimeZoneInfo.ConvertTimeToUtc(day.AddHours(trainer.WorkFrom), zone) }.Max();
				var end = new[] { till, TimeZoneInfo.ConvertTimeToUtc(day.AddHours(trainer.WorkTill), zone) }.Min();
				foreach (var occurrence in busy.Where(o => o.OccursAt < end && o.OccursAt.AddMinutes(o.DurationInMinutes) > start))
				{
					if (occurrence.OccursAt > start)
					{
						yield return (start, occurrence.OccursAt);
					}
					start = new[] { start, occurrence.OccursAt.AddMinutes(occurrence.DurationInMinutes) }.Max();
				}
				if (start < end)
				{
					yield return (start, end);
				}
			}
		}

		Answer TimeSlots(Call call)
		{
			var json = call.Json;
			var since = Instant(json["since"]).Value;
			var till = Instant(json["till"]).Value;
			var activityId = (long?)json["trainer_activity_id"];
			var serviceId = (long?)json["service_id"];
			var locationId = (long?)json["location_id"];
			var slots = Store.TrainerActivities
				.Where(a => activityId == null ? a.ServiceId == serviceId && (locationId == null || a.LocationId == locationId) : a.Id == activityId)
				.SelectMany(a => FreeTimes(Store.Trainers.Single(t => t.Id == a.TrainerId), since, till)
					.Where(free => (free.Till - free.Since).TotalMinutes >= ServiceOf(a).DurationInMinutes)
					.Select(free => new { since = Wire(free.Since), till = Wire(free.Till), trainer_activity = ActivityFor(call, a) }))
				.ToList();
			return Answer.Ok(new { time_slots = slots });
		}

		static string Wire(DateTime instant) => instant.ToString("yyyy-MM-ddTHH:mm:ssZ", System.Globalization.CultureInfo.InvariantCulture);

		/// <summary>A single appointment at a start on the club's interval that the trainer is free for the
		/// whole service, for a client with a credit.</summary>
		Answer CreateAppointment(Call call)
		{
			var appointment = (JObject)call.Json["appointment"];
			var activity = Store.TrainerActivities.SingleOrDefault(a => a.Id == (long?)appointment["trainer_activity_id"]);
			User client;
			try
			{
				client = Perspective(call, ((JArray)appointment["client_ids"])?.FirstOrDefault());
			}
			catch (UnauthorizedAccessException)
			{
				return Answer.Error(403, new { appointment = new { errors = new[] { Error("client_ids", "invalid") } } });
			}
			if (activity == null)
			{
				return Answer.Error(422, new { appointment = new { errors = new[] { Error("trainer_activity_id", "invalid") } } });
			}
			var service = ServiceOf(activity);
			var trainer = Store.Trainers.Single(t => t.Id == activity.TrainerId);
			var start = Instant(appointment["reccurrence_attributes"]?["starts_at"]).Value;
			var end = start.AddMinutes(service.DurationInMinutes);
			if (start.Minute % Store.Club.BookingMinutesInterval != 0 || !FreeTimes(trainer, start, end).Any(free => free.Since == start && free.Till == end))
			{
				return Answer.Error(422, new { appointment = new { errors = new[] { Error("time_frame", "invalid") } } });
			}
			if (client.Credits <= 0)
			{
				return Answer.Error(422, new { appointment = new { errors = new[] { Error("client_ids", "not_enough_credits") } } });
			}
			client.Credits--;
			Store.Occurrences.Add(new Occurrence
			{
				Id = Store.Occurrences.Max(o => o.Id) + 1,
				ServiceId = service.Id,
				ServiceTitle = service.ServiceTitle,
				ServiceDescription = service.Declaration,
				ServiceCategoryId = service.ServiceCategoryId,
				LocationId = activity.LocationId,
				TrainerId = trainer.Id,
				TrainerName = trainer.Name,
				OccursAt = start,
				DurationInMinutes = service.DurationInMinutes,
				Capacity = 1,
				Individual = true,
				AttendeeIds = { client.Id },
			});
			return Answer.Ok(new { appointment = new { errors = new object[0] } });
		}
	}
}
