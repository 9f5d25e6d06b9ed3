/*
 * Drives the member app through its class timetable, class page, My bookings list and rate-me
 * prompt, and checks both the rendered screen text and the server store behind it. Most tests
 * start from In2030, which pins the phone clock to a Monday at 10:00 UTC, seeds five occurrences
 * and signs the member in; the others build their own App. The five occurrences fall earlier that
 * day, later that week, in the following week and at another location. Screen text is matched as
 * newline-joined element descriptions, so the assertions depend on element order. RateMeSettings
 * is read and written through MainThread, blocking until each call finishes.
 */
using System;
using System.Linq;
using ClubServer;
using Member.Base.Models.Settings;
using Xamarin.Forms.Platform.Android;
using Xunit;

namespace Member.Tests.Jobs
{
	/// <summary>The timetable, class details, My bookings and the rate-me prompt.</summary>
	public class ScheduleTests
	{
		/// <summary>A week of 2030 that the app is set to by its clock: Monday 4 March, 10:00.</summary>
		static App In2030()
		{
			// The clock is set before seeding and sign-in, so the first screen the member opens is
			// computed from the pinned Monday and not from real time.
			var app = new App();
			app.Phone.Backdoor("setClock", "2030-03-04T10:00:00Z");
			var store = app.Server.Store;
			// Each occurrence covers one case. 101 has free places, and 102 is full because
			// attendee 5 holds its single place. 103 is at 08:00 on the clock's own day, so it is
			// already past. 104 falls in the next week, and 105 is at location 2 with user 1
			// booked.
			store.Occurrences.Add(new Occurrence { Id = 101, ServiceId = 1, ServiceTitle = "Spin", ServiceCategoryId = 1, LocationId = 1, TrainerName = "Dan Brown", OccursAt = new DateTime(2030, 3, 5, 18, 0, 0, DateTimeKind.Utc), Capacity = 10 });
			store.Occurrences.Add(new Occurrence { Id = 102, ServiceId = 2, ServiceTitle = "Yoga", ServiceCategoryId = 1, LocationId = 1, TrainerName = "Eva Green", OccursAt = new DateTime(2030, 3, 6, 18, 0, 0, DateTimeKind.Utc), Capacity = 1, AttendeeIds = { 5 } });
			store.Occurrences.Add(new Occurrence { Id = 103, ServiceId = 5, ServiceTitle = "Pilates", ServiceCategoryId = 1, LocationId = 1, TrainerName = "Eva Green", OccursAt = new DateTime(2030, 3, 4, 8, 0, 0, DateTimeKind.Utc), Capacity = 8 });
			store.Occurrences.Add(new Occurrence { Id = 104, ServiceId = 6, ServiceTitle = "HIIT", ServiceCategoryId = 1, LocationId = 1, TrainerName = "Dan Brown", OccursAt = new DateTime(2030, 3, 12, 7, 0, 0, DateTimeKind.Utc), Capacity = 10 });
			store.Occurrences.Add(new Occurrence { Id = 105, ServiceId = 4, ServiceTitle = "Boxing", ServiceCategoryId = 1, LocationId = 2, TrainerName = "Dan Brown", OccursAt = new DateTime(2030, 3, 5, 9, 0, 0, DateTimeKind.Utc), Capacity = 8, AttendeeIds = { 1 } });
			app.SignIn("anna@example.com", "anna1234");
			return app;
		}

		/// <summary>
		/// The first week shown is the clock's week, with no PreviousPeriod control. Spin shows 10
		/// empty spaces out of 10, Yoga is a Full cell, and Pilates at 08:00 is a Past cell because
		/// the clock reads 10:00. HIIT (next week) and Boxing (location 2) are absent.
		/// </summary>
		[Fact]
		public void TheTimetableShowsAWeekOfClassesWithTheirStates()
		{
			using (var app = In2030())
			{
				app.Open("Timetable", "Classes");
				var screen = app.Screen;
				Assert.Contains("Label: Week of 04/03/2030", screen);
				Assert.Contains("Label: Tuesday 05 March 2030\nRow: #Occurrence Cell\nLabel: 18:00\nLabel: Spin at Riverside\nLabel: Dan Brown\nLabel: 10 empty\nspaces", screen);
				Assert.Contains("Row: #Full Occurrence Cell\nLabel: 18:00\nLabel: Yoga at Riverside", screen);
				Assert.Contains("Row: #Past Occurrence Cell\nLabel: 08:00\nLabel: Pilates", screen);
				Assert.DoesNotContain("HIIT", screen);
				Assert.DoesNotContain("Boxing", screen);
				Assert.DoesNotContain("PreviousPeriod", screen);

				// NextPeriod moves one week ahead, so HIIT appears; Today returns to the clock's
				// week.
				app.Phone.Tap("NextPeriod");
				Assert.Contains("Label: Week of 11/03/2030", app.Screen);
				Assert.Contains("HIIT at Riverside", app.Screen);
				app.Phone.Tap("Today");
				Assert.Contains("Label: Week of 04/03/2030", app.Screen);

				// RI is the location button's text as rendered. Picking Harbour, where no seeded
				// occurrence is held, leaves an empty week.
				app.Phone.Tap("RI");
				app.Phone.Tap("Harbour");
				Assert.Contains("Label: There are no classes this week", app.Screen);
			}
		}

		/// <summary>
		/// Giving Spin a video address makes its service page embed a player frame built from video
		/// 321. BOOK then opens ClubSchedulePage with only Spin listed.
		/// </summary>
		[Fact]
		public void AServicesBookOpensTheTimetableOfThatServiceOnly()
		{
			using (var app = In2030())
			{
				app.Server.Store.Services.Single(s => s.ServiceTitle == "Spin").VideoUrl = "https://vimeo.com/321";
				app.Open("Classes");
				app.Phone.Tap("Spin");
				Assert.Contains("Web:  [frame http://player.vimeo.com/video/321", app.Screen);
				app.Phone.Tap("BOOK");
				Assert.Contains("ClubSchedulePage", app.Screen);
				Assert.Contains("Spin at Riverside", app.Screen);
				Assert.DoesNotContain("Yoga", app.Screen);
			}
		}

		/// <summary>
		/// Each row action changes only the row it was taken on. A wait on the full Yoga class
		/// turns its cell into Waiting at position 1. A join for a second client picked from the
		/// clients button is refused with CAN'T JOIN, and the store keeps no attendee. A join after
		/// switching back to the member turns Spin's cell into Joined with 9 places left.
		/// </summary>
		[Fact]
		public void AListRowIsPatchedInPlaceAfterItsAction()
		{
			using (var app = In2030())
			{
				app.Open("Timetable", "Classes");
				app.Phone.Swipe("Yoga at Riverside");
				app.Phone.Tap("WAIT");
				Assert.Contains("Row: #Waiting Occurrence Cell\nLabel: 18:00\nLabel: Yoga at Riverside\nLabel: Eva Green\nLabel: #1 on wait\nlist", app.Screen);

				app.Phone.Tap("Booking Clients Button");
				app.Phone.Tap("Tom Smith");
				app.Phone.Swipe("Spin at Riverside");
				app.Phone.Tap("JOIN");
				Assert.Contains("! Alert \"CAN'T JOIN\"", app.Screen);
				app.Phone.Answer("OK");
				Assert.Empty(app.Server.Store.Occurrences.Single(o => o.Id == 101).AttendeeIds);

				app.Phone.Tap("Booking Clients Button");
				app.Phone.Tap("Anna Smith");
				app.Phone.Swipe("Spin at Riverside");
				app.Phone.Tap("JOIN");
				Assert.Contains("Row: #Joined Occurrence Cell\nLabel: 18:00\nLabel: Spin at Riverside\nLabel: Dan Brown\nLabel: 9 empty", app.Screen);
				// The expected 2 follows the waiting-list entry and the successful join on this
				// fresh app.
				Assert.Equal(2, Settings(app).BookingCount);
			}
		}

		/// <summary>
		/// Runs on the default clock and store, so occurrence 5 may fall in the week shown first or
		/// in the next; the conditional NextPeriod tap covers both.
		/// </summary>
		[Fact]
		public void MyBookingsDropsALeftRowAndALateCancelAsksFirst()
		{
			using (var app = new App())
			{
				var store = app.Server.Store;
				// Books user 1 onto occurrence 5 directly in the store before sign-in, so My
				// bookings loads it on first open.
				store.Occurrences.Single(o => o.Id == 5).AttendeeIds.Add(1);
				app.SignIn("anna@example.com", "anna1234");
				app.Open("My bookings");
				if (!app.Screen.Contains("HIIT"))
				{
					app.Phone.Tap("NextPeriod");
				}
				app.Phone.Swipe("HIIT at Riverside");
				app.Phone.Tap("LATE CANCEL");
				// Answering Cancel to the late-cancel question must keep both the row and the
				// stored attendance.
				app.Phone.Answer("Cancel");
				Assert.Contains("HIIT at Riverside", app.Screen);
				Assert.Contains(1L, store.Occurrences.Single(o => o.Id == 5).AttendeeIds);

				app.Phone.Swipe("HIIT at Riverside");
				app.Phone.Tap("LATE CANCEL");
				// OK confirms the late cancel: the row leaves the list, and user 1's credits then
				// read 5.
				app.Phone.Answer("OK");
				Assert.DoesNotContain("HIIT at Riverside", app.Screen);
				Assert.Equal(5, store.User(1).Credits);
			}
		}

		/// <summary>
		/// With the member already attending Spin, the class page shows title, time, location,
		/// LEAVE, duration, capacity and the description set in the store. Choosing another client
		/// from the clients button swaps the action to JOIN for that client.
		/// </summary>
		[Fact]
		public void AClassPageShowsItsDetailsAndTheActionsOfTheChosenClient()
		{
			using (var app = In2030())
			{
				app.Server.Store.Occurrences.Single(o => o.Id == 101).ServiceDescription = "Forty-five minutes on the bike.";
				app.Server.Store.Occurrences.Single(o => o.Id == 101).AttendeeIds.Add(1);
				app.Open("Timetable", "Classes");
				app.Phone.Tap("Spin at Riverside");
				Assert.Contains("Label: Spin\nLabel: 18:00 Tuesday, 05/03/2030\nLabel: Spin\nLabel: at Riverside\nButton [LEAVE]\nLabel: 60 Mins, \nLabel: 10 Attendees\nLabel: Forty-five minutes on the bike.", app.Screen);

				app.Phone.Tap("Booking Clients Button");
				app.Phone.Tap("Tom Smith");
				Assert.Contains("Button [JOIN]", app.Screen);
			}
		}

		/// <summary>
		/// My bookings opens on ALL locations, so the member's Boxing booking at location 2 is
		/// listed and the unbooked Spin is not. Picking Riverside relabels the button RI and drops
		/// Boxing.
		/// </summary>
		[Fact]
		public void MyBookingsListsTheClientsOwnBookingsInEveryLocationUntilOneIsChosen()
		{
			using (var app = In2030())
			{
				app.Open("My bookings");
				Assert.Contains("Button [ALL]", app.Screen);
				Assert.Contains("Boxing at City Centre", app.Screen);
				Assert.DoesNotContain("Spin", app.Screen);

				app.Phone.Tap("ALL");
				app.Phone.Tap("Riverside");
				Assert.Contains("Button [RI]", app.Screen);
				Assert.DoesNotContain("Boxing", app.Screen);
			}
		}

		/// <summary>
		/// Two JOIN/LEAVE pairs bring no sheet, and the third JOIN does. Later resets BookingCount
		/// to 0. With the count set to 4, the next join prompts again and is answered No. Set to 9,
		/// the next join shows no sheet and leaves the count at 10. A second app set to 2 prompts
		/// on its first join, and Yes opens the app's store page.
		/// </summary>
		[Fact]
		public void TheRateMePromptComesAtTheShippedThresholds()
		{
			using (var app = In2030())
			{
				app.Open("Timetable", "Classes");
				app.Phone.Tap("Spin at Riverside");
				foreach (var action in new[] { "JOIN", "LEAVE", "JOIN", "LEAVE" })
				{
					app.Phone.Tap(action);
				}
				Assert.DoesNotContain("Congratulations!", app.Screen);
				app.Phone.Tap("JOIN");
				Assert.Contains("! Sheet \"Congratulations!\nGreat job on completing a booking!", app.Screen);

				app.Phone.Answer("Later");
				Assert.Equal(0, Settings(app).BookingCount);
				SetCount(app, 4);
				app.Phone.Tap("LEAVE");
				app.Phone.Tap("JOIN");
				app.Phone.Answer("No");

				SetCount(app, 9);
				app.Phone.Tap("LEAVE");
				app.Phone.Tap("JOIN");
				Assert.DoesNotContain("Congratulations!", app.Screen);
				Assert.Equal(10, Settings(app).BookingCount);
			}
			using (var app = In2030())
			{
				SetCount(app, 2);
				app.Open("Timetable", "Classes");
				app.Phone.Tap("Spin at Riverside");
				app.Phone.Tap("JOIN");
				app.Phone.Answer("Yes");
				Assert.Contains(PlatformServices.OpenedUris, uri => uri.ToString() == "https://play.google.com/store/apps/details?id=com.example.member");
			}
		}

		/// <summary>
		/// Reads RateMeSettings on the main thread through MainThread.Invoke, and Result blocks the
		/// test until the read is done.
		/// </summary>
		static RateMeSettings Settings(App app) => MainThread.Invoke(() => RateMeSettings.Instance()).Result;

		/// <summary>
		/// Changes only BookingCount and waits for the save on the main thread, so the next JOIN
		/// counts on from the given value.
		/// </summary>
		static void SetCount(App app, int count)
		{
			var settings = Settings(app);
			settings.BookingCount = count;
			MainThread.Invoke(() => RateMeSettings.Save(settings)).Wait();
		}

		/// <summary>
		/// Without In2030, the default store's timetable is shown for whatever week the backdoor
		/// clock falls in. The second clock shows the week boundary is taken in London time, not
		/// UTC.
		/// </summary>
		[Fact]
		public void TheSetClockBackdoorMovesTheTimetableToItsWeek()
		{
			using (var app = new App())
			{
				app.Phone.Backdoor("setClock", "2016-03-07T10:00:00Z");
				app.SignIn("anna@example.com", "anna1234");
				app.Open("Timetable", "Classes");
				Assert.Contains("Label: Week of 07/03/2016", app.Screen);
				Assert.Contains("Label: Tuesday 08 March 2016", app.Screen);
				Assert.Contains("Spin at Riverside", app.Screen);

				// Monday 00:30 in London is still Sunday in UTC.
				app.Phone.Backdoor("setClock", "2030-06-30T23:30:00Z");
				app.Open("Timetable", "Classes");
				Assert.Contains("Label: Week of 01/07/2030", app.Screen);
			}
		}
	}
}
