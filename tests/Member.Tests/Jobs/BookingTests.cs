/*
 * Checks class search, free time slots and one-to-one booking against the club server. The app's
 * clock is pinned through the setClock backdoor before sign-in, so the week shown and the slots
 * offered line up with the server's occurrences. DanTeachesAtEleven adds a one-hour class for
 * trainer 1, which splits that trainer's free time into two slots and leaves the other trainer as
 * the only one free at the time picked. Outcomes are read both from the screen and from the server
 * store: its occurrences, credits and the individual bookings made.
 */
using System;
using System.Linq;
using ClubServer;
using Member.Base.Pages.Services;
using Xamarin.Forms;
using Xamarin.Forms.Platform.Android;
using Xunit;

namespace Member.Tests.Jobs
{
	/// <summary>Classes, free time slots and appointment booking, in a week of 2030 set by the app's clock.</summary>
	public class BookingTests
	{
		static App In2030(string email = "anna@example.com", string password = "anna1234")
		{
			var app = new App();
			// The clock is set before sign-in, so the very first screens load for the pinned week.
			app.Phone.Backdoor("setClock", "2030-03-04T10:00:00Z");
			app.SignIn(email, password);
			return app;
		}

		[Fact]
		public void ClassesAreSearchedPerKeystrokeAndAFailedLoadCanBeRetried()
		{
			using (var app = In2030())
			{
				app.Open("Classes");
				Assert.Contains("Label: Spin\nRow:\nLabel: Technique session\nRow:\nLabel: Yoga", app.Screen);
				// Each typed value filters the list at once. Clearing the search reloads the list,
				// which is how the failed load below is triggered.
				app.Phone.Type("Search classes", "tech");
				Assert.Contains("Label: Technique session", app.Screen);
				Assert.DoesNotContain("Label: Spin", app.Screen);
				app.Phone.Type("Search classes", "zzz");
				Assert.DoesNotContain("Row:", app.Screen);

				app.Server.Unavailable = true;
				app.Phone.Type("Search classes", "");
				Assert.Contains("Label: Failed to load data\nButton [Retry]", app.Screen);
				app.Server.Unavailable = false;
				app.Phone.Tap("Retry");
				Assert.Contains("Label: Spin", app.Screen);
			}
		}

		/// <summary>Dan teaches from 11:00 to 12:00 on Monday 4 March 2030; Eva works from 10:00 to 14:00.</summary>
		static void DanTeachesAtEleven(App app)
		{
			// The class has id 100 so that the refusal test can find it and move it.
			app.Server.Store.Occurrences.Add(new Occurrence { Id = 100, ServiceId = 1, ServiceTitle = "Spin", LocationId = 1, TrainerId = 1, TrainerName = "Dan Brown", OccursAt = new DateTime(2030, 3, 4, 11, 0, 0, DateTimeKind.Utc), Capacity = 10 });
		}

		[Fact]
		public void AOneToOneServiceIsBookedWithATrainerFreeAtThePickedTime()
		{
			using (var app = In2030())
			{
				DanTeachesAtEleven(app);
				app.Open("Classes");
				app.Phone.Tap("Technique session");
				Assert.Contains("Label: Technique session\nLabel: Duration is 00:30\nLabel: Maximum 1 attendees\nButton [BOOK]\nLabel: Half an hour on your form, one to one.", app.Screen);
				app.Phone.Tap("BOOK");
				Assert.Contains("TimeslotsPage \"Technique session\"", app.Screen);
				Assert.Contains("Label: Monday 04 March 2030\nRow:\nLabel: 09:00 - 17:00", app.Screen);
				app.Phone.Tap("NextPeriod");
				// NextPeriod moves one week ahead, and Today returns to the pinned week.
				Assert.Contains("Label: Week of 11/03/2030\nButton [] #NextPeriod\nButton [Today]\nRow:\nLabel: Monday 11 March 2030", app.Screen);
				app.Phone.Tap("Today");
				Assert.Contains("Label: Week of 04/03/2030\nButton [] #NextPeriod\nButton [Today]\nRow:\nLabel: Monday 04 March 2030", app.Screen);

				app.Phone.Tap("09:00 - 17:00");
				Assert.Contains("Button [Find Trainers]", app.Screen);
				// The end time is the start plus the thirty-minute duration, so 11:15 gives 11:45.
				app.Phone.Type("Starts:", "11:15");
				Assert.Contains("Label: Ends: \nLabel: 11:45", app.Screen);
				// For 11:15 to 11:45, the trainer whose class runs over that time is left out of
				// the trainers found.
				app.Phone.Tap("Find Trainers");
				Assert.Contains("Label: Eva Green", app.Screen);
				Assert.DoesNotContain("Dan Brown", app.Screen);

				app.Phone.Tap("Eva Green");
				Assert.DoesNotContain("BIOGRAPHY", app.Screen);
				app.Phone.Tap("TRAINERS");
				Assert.Contains("BookingTrainersPage", app.Screen);
				app.Phone.Tap("Eva Green");
				app.Phone.Tap("Book EG");
				Assert.Contains("! Alert \"Booking completed\"", app.Screen);
				app.Phone.Answer("OK");

				Assert.Contains("MySchedulePage", app.Screen);
				Assert.Contains("Label: 11:15\nLabel: Technique session at Riverside\nLabel: Eva Green", app.Screen);
				// After the booking, the member's credits stand at four.
				Assert.Equal(4, app.Server.Store.User(1).Credits);
			}
		}

		[Fact]
		public void AnActivitysSlotsSkipTheTrainersClassesAndAreBookedStraightThrough()
		{
			using (var app = In2030())
			{
				DanTeachesAtEleven(app);
				app.Open("Trainers");
				app.Phone.Tap("Dan Brown");
				app.Phone.Tap("B");
				app.Phone.Tap("Personal Training");
				// Booked through the trainer's activity, the trainer's own class cuts the day into
				// one slot before it and one after it.
				Assert.Contains("Label: Monday 04 March 2030\nRow:\nLabel: 09:00 - 11:00\nRow:\nLabel: 12:00 - 17:00", app.Screen);

				app.Phone.Tap("12:00 - 17:00");
				app.Phone.Type("Starts:", "12:10");
				app.Phone.Tap("Book DB");
				// 12:10 is not on a quarter-hour, so the booking is refused with the server's
				// message and no individual occurrence is stored for the pinned year.
				Assert.Contains("! Alert \"Error\": Please try again.You must book in 15 minute intervals from the hour", app.Screen);
				app.Phone.Answer("OK");
				Assert.DoesNotContain(app.Server.Store.Occurrences, o => o.Individual && o.OccursAt.Year == 2030);

				// 12:15 is on a quarter-hour and is booked straight away; once the alert is
				// dismissed, the schedule shows it.
				app.Phone.Type("Starts:", "12:15");
				app.Phone.Tap("Book DB");
				app.Phone.Answer("OK");
				Assert.Contains("Label: 12:15\nLabel: Personal Training at Riverside\nLabel: Dan Brown", app.Screen);
			}
		}

		[Fact]
		public void ABookingIsRefusedForATakenSlotAndForTooFewCredits()
		{
			using (var app = In2030())
			{
				app.Open("Trainers");
				app.Phone.Tap("Dan Brown");
				app.Phone.Tap("B");
				app.Phone.Tap("Personal Training");
				app.Phone.Tap("09:00 - 17:00");
				app.Phone.Type("Starts:", "13:00");
				DanTeachesAtEleven(app);
				// The slot is picked before the class is added and moved to 13:30. The page still
				// offers 13:00, while the server now holds a class that the booking runs into.
				app.Server.Store.Occurrences.Single(o => o.Id == 100).OccursAt = new DateTime(2030, 3, 4, 13, 30, 0, DateTimeKind.Utc);
				app.Phone.Tap("Book DB");
				Assert.Contains("! Alert \"Booking failed\": It appears the time slot is no longer available. Please select another.", app.Screen);
				app.Phone.Answer("OK");

				app.Phone.Tap("Cancel");
				Assert.Contains("TimeslotsPage", app.Screen);
				// For the other client the free slot now ends at 13:30. Booking it fails for lack
				// of credits and returns to the trainers list, and again nothing is stored.
				app.Phone.Tap("Booking Clients Button");
				app.Phone.Tap("Tom Smith");
				app.Phone.Tap("09:00 - 13:30");
				app.Phone.Tap("Book DB");
				Assert.Contains("! Alert \"Booking failed\": It appears that you do not have enough credits", app.Screen);
				app.Phone.Answer("OK");
				Assert.Contains("TrainersPage", app.Screen);
				Assert.DoesNotContain(app.Server.Store.Occurrences, o => o.Individual && o.OccursAt.Year == 2030);
			}
		}

		[Fact]
		public void ABaseAppsActivityCategoriesOpenTheirClasses()
		{
			using (var app = In2030())
			{
				app.Push<ActivityCategoriesPage>();
				Assert.Contains("ActivityCategoriesPage \"Activities\"", app.Screen);
				Assert.Contains("Search <Search activities>", app.Screen);
				// The categories page is pushed directly and lists exactly two rows, counted as
				// screen lines equal to "Row:".
				Assert.Equal(2, app.Screen.Split('\n').Count(line => line == "Row:"));

				// Strength opens only the services in that category: the technique session, but
				// not spin.
				app.Phone.Tap("Strength");
				Assert.Contains("ServicesPage", app.Screen);
				Assert.Contains("Label: Technique session", app.Screen);
				Assert.DoesNotContain("Label: Spin", app.Screen);
			}
		}
	}
}
