// The club server's data: loaded from the seed file it ships, changed by the requests it answers.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using Newtonsoft.Json.Serialization;

namespace ClubServer
{
	public class Club
	{
		public long Id { get; set; }
		public string Name { get; set; }
		public string ImageUrl { get; set; }
		public string TimeZone { get; set; }
		public long BookingMinutesInterval { get; set; }
		public long LateCancelHours { get; set; }
	}

	public class Location
	{
		public long Id { get; set; }
		public long? ParentId { get; set; }
		public bool Hidden { get; set; }
		public string Name { get; set; }
	}

	public class ServiceCategory
	{
		public long Id { get; set; }
		public string Name { get; set; }
		public string NameInMemberApp { get; set; }
	}

	public class Section
	{
		public long Id { get; set; }
		public string Name { get; set; }
		public string Title { get; set; }
		public List<long> ServiceCategoryIds { get; set; } = new List<long>();
	}

	public class Identity
	{
		public long Id { get; set; }
		public string Email { get; set; }
		public string Password { get; set; }
		public string BrasaliaToken { get; set; }
		public List<long> UserIds { get; set; } = new List<long>();
	}

	public class User
	{
		public long Id { get; set; }
		public string Type { get; set; } = "Client";
		public string Title { get; set; }
		public string Name { get; set; }
		public string Email { get; set; }
		public string AccessPin { get; set; }
		public long? HomeLocationId { get; set; }
		public string ImageUrl { get; set; }
		public string CoverPhotoUrl { get; set; }
		public string Town { get; set; }
		public string Postcode { get; set; }
		public string MobileNo { get; set; }
		public string PhoneNo { get; set; }
		public string WorkNo { get; set; }
		public string Address1 { get; set; }
		public string Address2 { get; set; }
		public string Address3 { get; set; }
		public bool? Sex { get; set; }
		public string Dob { get; set; }
		public long? CountryId { get; set; }
		public List<long> LinkedClientIds { get; set; } = new List<long>();
		/// <summary>The private workouts the user has bought.</summary>
		public List<long> WorkoutIds { get; set; } = new List<long>();
		/// <summary>Class credits: a join takes one, leave and cancel give it back.</summary>
		public long Credits { get; set; }
	}

	public class HomeButton
	{
		public string Section { get; set; }
		public string Button { get; set; }
		public string Title { get; set; }
		public string Name { get; set; }
		public long ServiceCategoryId { get; set; }
	}

	public class Service
	{
		public long Id { get; set; }
		public string ServiceTitle { get; set; }
		public string Declaration { get; set; }
		public long ServiceCategoryId { get; set; }
		public List<long> LocationIds { get; set; } = new List<long>();
		public long GroupSize { get; set; }
		public long DurationInMinutes { get; set; } = 60;
		public long? ActivityCategoryId { get; set; }
		public string VideoUrl { get; set; }
	}

	public class ActivityCategory
	{
		public long Id { get; set; }
		public string Name { get; set; }
		public string Description { get; set; }
	}

	public class Trainer
	{
		public long Id { get; set; }
		public string Name { get; set; }
		public string FirstName { get; set; }
		public string Initials { get; set; }
		public string Bio { get; set; }
		public string Qualifications { get; set; }
		public bool Disabled { get; set; }
		public bool HasPhoto { get; set; }
		/// <summary>The locations the trainer works at, every day from WorkFrom to WorkTill o'clock club time.</summary>
		public List<long> LocationIds { get; set; } = new List<long>();
		public int WorkFrom { get; set; } = 9;
		public int WorkTill { get; set; } = 17;
	}

	public class TrainerActivity
	{
		public long Id { get; set; }
		public long TrainerId { get; set; }
		public long ServiceId { get; set; }
		public long LocationId { get; set; }
	}

	public class Money
	{
		public long Amount { get; set; }
		public string CurrencyCode { get; set; } = "GBP";
	}

	public class ServicePackage
	{
		public long Id { get; set; }
		public string Name { get; set; }
		public string Description { get; set; }
		/// <summary>Null for a free package.</summary>
		public Money Price { get; set; }
		public bool Stripe { get; set; }
		public bool Disabled { get; set; }
		public long ServiceCategoryId { get; set; }
		public List<long> LocationIds { get; set; } = new List<long>();
		/// <summary>The trainers who deliver its sessions, and the one paid for it.</summary>
		public List<long> TrainerIds { get; set; } = new List<long>();
		public long? PayeeTrainerId { get; set; }
		/// <summary>The class credits it grants; none makes it misconfigured.</summary>
		public long Credits { get; set; }
		/// <summary>day, week or month; null when it never expires.</summary>
		public string ExpiresPeriodType { get; set; }
		public long? ExpiresIn { get; set; }

		public DateTime? ExpiresAt(DateTime assignedAt)
		{
			var count = (int)(ExpiresIn ?? 0);
			switch (ExpiresPeriodType)
			{
				case "day": return assignedAt.AddDays(count);
				case "week": return assignedAt.AddDays(7 * count);
				case "month": return assignedAt.AddMonths(count);
				default: return null;
			}
		}
	}

	public class ClientServicePackage
	{
		public long Id { get; set; }
		public long UserId { get; set; }
		public long ServicePackageId { get; set; }
		/// <summary>Days from the server's start, as the seed gives them.</summary>
		public double AssignedInDays { get; set; }
		public DateTime AssignedAt { get; set; }
		public DateTime? ExpiresAt { get; set; }
		public long UsedCredits { get; set; }
	}

	public class Order
	{
		public long Id { get; set; }
		public long UserId { get; set; }
		public string ProductType { get; set; }
		public long ProductId { get; set; }
		public bool Completed { get; set; }
	}

	public class ContentProviderProduct
	{
		public long Id { get; set; }
		public string Name { get; set; }
		public string Description { get; set; }
		public string SubCategoryName { get; set; }
		public Money Price { get; set; }
		/// <summary>The private workouts it grants.</summary>
		public List<long> WorkoutIds { get; set; } = new List<long>();
	}

	public class Workout
	{
		public long Id { get; set; }
		public bool Private { get; set; }
		public string Title { get; set; }
		public string SubTitle { get; set; }
		public string Description { get; set; }
		public List<Exercise> Exercises { get; set; } = new List<Exercise>();
	}

	public class Exercise
	{
		public long Id { get; set; }
		public string Name { get; set; }
		/// <summary>Tabata, Time or Sets/Reps; times in seconds.</summary>
		public string Kind { get; set; }
		public string Notes { get; set; }
		public long Cycles { get; set; }
		public long Sessions { get; set; }
		public long Prepare { get; set; }
		public long Work { get; set; }
		public long Rest { get; set; }
		/// <summary>Whether it has a loop and a preview video, and a work cue to download.</summary>
		public bool Videos { get; set; }
		public bool Cue { get; set; }

		public long Duration => Kind == "Tabata" ? (Prepare + (Work + Rest) * Cycles) * Sessions : Work;
	}

	public class Announcement
	{
		public long Id { get; set; }
		public string Name { get; set; }
		public string SubTitle { get; set; }
		public string Kind { get; set; }
		public string Description { get; set; }
		public string Url { get; set; }
		public long? CategoryId { get; set; }
	}

	public class AnnouncementCategory
	{
		public long Id { get; set; }
		public string Title { get; set; }
		public string Description { get; set; }
		public long Priority { get; set; }
	}

	public class Country
	{
		public long Id { get; set; }
		public string Name { get; set; }
		public string Abbr { get; set; }
		public string DialingCode { get; set; }
	}

	public class Feedback
	{
		public long UserId { get; set; }
		public long? SendToUserId { get; set; }
		public string Text { get; set; }
		public Upload File { get; set; }
	}

	public class Star
	{
		public long UserId { get; set; }
		public string Type { get; set; }
		public long Id { get; set; }
	}

	public class Confirmation
	{
		public long Id { get; set; }
		public long UserId { get; set; }
		public string Type { get; set; }
		public string ConfirmationType { get; set; }
		public string Title { get; set; }
		public string Text { get; set; }
		public bool Confirmed { get; set; }
	}

	public class Occurrence
	{
		public long Id { get; set; }
		public long ServiceId { get; set; }
		public string ServiceTitle { get; set; }
		public string ServiceDescription { get; set; }
		public long ServiceCategoryId { get; set; }
		public long LocationId { get; set; }
		public string TrainerName { get; set; }
		public long? TrainerId { get; set; }
		/// <summary>Hours from the server's start; the seed gives times relative to now, or a fixed occurs_at.</summary>
		public double StartsInHours { get; set; }
		public DateTime OccursAt { get; set; }
		public long DurationInMinutes { get; set; } = 60;
		public long Capacity { get; set; }
		public bool Individual { get; set; }
		public bool VisibleOnSchedule { get; set; } = true;
		public List<long> AttendeeIds { get; set; } = new List<long>();
		public List<long> WaitingIds { get; set; } = new List<long>();
		public List<long> InvitedIds { get; set; } = new List<long>();
	}

	public class Version
	{
		public string App { get; set; }
		public string Platform { get; set; }
		public string Number { get; set; }
		public string Url { get; set; }
	}

	public class Store
	{
		public static readonly JsonSerializerSettings Json = new JsonSerializerSettings
		{
			ContractResolver = new DefaultContractResolver { NamingStrategy = new SnakeCaseNamingStrategy() },
		};

		/// <summary>Writes answers with the store's names.</summary>
		public static readonly JsonSerializer Serializer = JsonSerializer.Create(Json);

		public Club Club { get; set; }
		public List<Location> Locations { get; set; } = new List<Location>();
		public List<ServiceCategory> ServiceCategories { get; set; } = new List<ServiceCategory>();
		public List<Section> Sections { get; set; } = new List<Section>();
		public List<Identity> Identities { get; set; } = new List<Identity>();
		public List<User> Users { get; set; } = new List<User>();
		public List<Confirmation> Confirmations { get; set; } = new List<Confirmation>();
		public List<Version> Versions { get; set; } = new List<Version>();
		public List<Occurrence> Occurrences { get; set; } = new List<Occurrence>();
		public List<HomeButton> Buttons { get; set; } = new List<HomeButton>();
		public List<Service> Services { get; set; } = new List<Service>();
		public List<ActivityCategory> ActivityCategories { get; set; } = new List<ActivityCategory>();
		public List<Trainer> Trainers { get; set; } = new List<Trainer>();
		public List<TrainerActivity> TrainerActivities { get; set; } = new List<TrainerActivity>();
		public List<ServicePackage> ServicePackages { get; set; } = new List<ServicePackage>();
		public List<ClientServicePackage> ClientServicePackages { get; set; } = new List<ClientServicePackage>();
		public List<Order> Orders { get; } = new List<Order>();
		public List<ContentProviderProduct> ContentProviderProducts { get; set; } = new List<ContentProviderProduct>();
		public List<Workout> Workouts { get; set; } = new List<Workout>();
		public List<Announcement> Announcements { get; set; } = new List<Announcement>();
		public List<AnnouncementCategory> AnnouncementCategories { get; set; } = new List<AnnouncementCategory>();
		public List<Star> Stars { get; set; } = new List<Star>();
		public List<Country> Countries { get; set; } = new List<Country>();
		public List<Feedback> Feedbacks { get; } = new List<Feedback>();
		/// <summary>Files the app uploaded, served at uploads/{index}.</summary>
		public List<Upload> Uploads { get; } = new List<Upload>();

		/// <summary>What the server received and sent outside its answers.</summary>
		public List<JObject> Stats { get; } = new List<JObject>();
		public List<string> Mails { get; } = new List<string>();

		public static Store LoadSeed()
		{
			using (var stream = typeof(Store).Assembly.GetManifestResourceStream("seed.json"))
			using (var reader = new StreamReader(stream))
			{
				var store = JsonConvert.DeserializeObject<Store>(reader.ReadToEnd(), Json);
				var now = DateTime.UtcNow;
				foreach (var package in store.ClientServicePackages)
				{
					package.AssignedAt = now.AddDays(package.AssignedInDays);
					package.ExpiresAt = store.ServicePackages.Single(p => p.Id == package.ServicePackageId).ExpiresAt(package.AssignedAt);
				}
				foreach (var occurrence in store.Occurrences.Where(o => o.OccursAt == default))
				{
					occurrence.OccursAt = new DateTime(now.Year, now.Month, now.Day, now.Hour, 0, 0, DateTimeKind.Utc).AddHours(occurrence.StartsInHours);
				}
				return store;
			}
		}

		public User User(long id) => Users.Single(u => u.Id == id);

		public Identity IdentityOf(long userId) => Identities.Single(i => i.UserIds.Contains(userId));
	}
}
