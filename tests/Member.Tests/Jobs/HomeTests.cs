/*
 * Signs members in to the shipped app and works its home page, side menu and shared list filters.
 * It covers opening every menu entry, catalogue entries that ask for a category, acting on
 * upcoming bookings by swiping, the round buttons, the cover photo, location search, the booking
 * client switch and stars. Screens are read as text: the first line names the page type, and lines
 * starting with "! " are alerts or other system events. Effects on the server are checked in the
 * club server's store.
 */
using System.IO;
using System.Linq;
using Xunit;

namespace Member.Tests.Jobs
{
	/// <summary>Home, the side menu and the filters the list pages share.</summary>
	public class HomeTests
	{
		[Fact]
		public void EveryMenuEntryOpensItsPage()
		{
			using (var app = new App())
			{
				app.SignIn("anna@example.com", "anna1234");
				// The menu is opened to read the version label and closed again before the loop.
				app.Phone.Menu();
				Assert.Contains("Label: 1.0.0", app.Screen);
				app.Phone.Menu();

				var pages = new[]
				{
					("Trainers", "TrainersPage"), ("Classes", "ServicesPage"),
					("My bookings", "MySchedulePage"), ("My purchases", "ClientServicePackagesPage"), ("My media", "AnnouncementsPage"),
					("My workouts", "WorkoutsPage"), ("Stopwatch", "StopwatchPage"), ("Feedback", "FeedbackPage"),
					("Settings Button", "SettingsPage"), ("Home", "HomePage"),
				};
				foreach (var (entry, page) in pages)
				{
					app.Phone.Menu();
					app.Phone.Tap(entry);
					// Each entry is opened from a fresh menu. The page type must appear after a
					// dot and before a space on the first line, so one page name inside another
					// does not match.
					Assert.Contains("." + page + " ", app.Screen.Split('\n')[0]);
				}
			}
		}

		[Fact]
		public void ACatalogueEntryWithSeveralCategoriesAsksForOne()
		{
			using (var app = new App())
			{
				app.SignIn("anna@example.com", "anna1234");
				app.Phone.Menu();
				app.Phone.Tap("Packages");
				// An entry with two categories shows an overlay with one button per category
				// instead of a page. Back closes the overlay and leaves the menu showing.
				Assert.Contains("-- Overlay\nButton [Personal Training]\nButton [Memberships]", app.Screen);

				app.Phone.Back();
				Assert.DoesNotContain("Overlay", app.Screen);
				Assert.Contains("MenuPage", app.Screen);

				app.Phone.Tap("Packages");
				app.Phone.Tap("Memberships");
				Assert.Contains("ServicePackagesPage \"Memberships\"", app.Screen);

				app.Phone.Menu();
				app.Phone.Tap("Timetable");
				Assert.Contains("-- Overlay\nButton [Classes]\nButton [Personal Training]", app.Screen);
				app.Phone.Tap("Personal Training");
				Assert.Contains("ClubSchedulePage \"Personal Training\"", app.Screen);
			}
		}

		[Fact]
		public void HomeActsOnTheNextBookingAndAsksBeforeALateCancel()
		{
			using (var app = new App())
			{
				var store = app.Server.Store;
				// This test uses the second member's bookings. Each action is reached by swiping
				// its card and tapping the button it shows.
				app.SignIn("ben@example.com", "ben12345");
				app.Phone.Tap("Ben Jones");
				app.Phone.Swipe("HIIT");
				app.Phone.Tap("LATE CANCEL");
				Assert.Contains("! Alert \"Warning\": You are going to late cancel", app.Screen);
				// Answering Cancel keeps member 2 among the attendees. OK removes the member, and
				// the late cancel leaves no credits.
				app.Phone.Answer("Cancel");
				Assert.Contains(2L, store.Occurrences.Single(o => o.Id == 5).AttendeeIds);

				app.Phone.Swipe("HIIT");
				app.Phone.Tap("LATE CANCEL");
				app.Phone.Answer("OK");
				Assert.Empty(store.Occurrences.Single(o => o.Id == 5).AttendeeIds);
				Assert.Equal(0, store.User(2).Credits);

				// Invited without a credit: the invitation can only be declined.
				app.Phone.Swipe("Kettlebells");
				app.Phone.Tap("DECLINE");
				Assert.Empty(store.Occurrences.Single(o => o.Id == 6).InvitedIds);

				// Leaving the class gives one credit back, and the Yoga booking is then on screen.
				app.Phone.Swipe("Spin");
				app.Phone.Tap("LEAVE");
				Assert.Equal(1, store.User(2).Credits);
				Assert.Contains("Label: Yoga", app.Screen);
			}
		}

		[Fact]
		public void HomeWaitsForAFullClassAndCancelsAnAppointment()
		{
			using (var app = new App())
			{
				var store = app.Server.Store;
				// Before sign-in, member 1 is taken off class 1 and invited to class 2. Yoga then
				// offers WAIT, which puts that member alone on the waiting list.
				store.Occurrences.Single(o => o.Id == 1).AttendeeIds.Remove(1);
				store.Occurrences.Single(o => o.Id == 2).InvitedIds.Add(1);
				app.SignIn("anna@example.com", "anna1234");

				app.Phone.Swipe("Yoga");
				app.Phone.Tap("WAIT");
				Assert.Equal(new long[] { 1 }, store.Occurrences.Single(o => o.Id == 2).WaitingIds);
				app.Phone.Swipe("Yoga");
				app.Phone.Tap("LEAVE");

				app.Phone.Swipe("Personal Training");
				app.Phone.Tap("CANCEL");
				// Cancelling the appointment brings the credits to six and leaves no upcoming
				// booking; the prompt then leads to the club schedule.
				Assert.Equal(6, store.User(1).Credits);
				Assert.Contains("YOU HAVE NO UPCOMING BOOKINGS", app.Screen);

				app.Phone.Tap("CLICK HERE TO MAKE A BOOKING");
				Assert.Contains("ClubSchedulePage", app.Screen);
			}
		}

		[Fact]
		public void ARefusedJoinSaysSoAndChangesNothing()
		{
			using (var app = new App())
			{
				var store = app.Server.Store;
				store.Occurrences.Single(o => o.Id == 6).InvitedIds.Add(1);
				app.SignIn("anna@example.com", "anna1234");
				// Credits drop to zero after sign-in, so the home page still offers JOIN but the
				// server refuses it. With one credit restored before the alert closes, the same
				// join succeeds and uses that credit.
				store.User(1).Credits = 0;

				app.Phone.Swipe("Kettlebells");
				app.Phone.Tap("JOIN");
				Assert.Contains("! Alert \"CAN'T JOIN\"", app.Screen);
				Assert.Empty(store.Occurrences.Single(o => o.Id == 6).AttendeeIds);

				store.User(1).Credits = 1;
				app.Phone.Answer("OK");
				app.Phone.Swipe("Kettlebells");
				app.Phone.Tap("JOIN");
				Assert.Equal(new long[] { 1 }, store.Occurrences.Single(o => o.Id == 6).AttendeeIds);
				Assert.Equal(0, store.User(1).Credits);
			}
		}

		[Fact]
		public void TheRoundButtonsOpenTheirSectionsWithTheirCategories()
		{
			using (var app = new App())
			{
				// With the server's buttons cleared, the home page shows the GF and PT buttons;
				// the second app keeps the server's own buttons.
				app.Server.Store.Buttons.Clear();
				app.SignIn("anna@example.com", "anna1234");
				Assert.Contains("Label: GF\nLabel: Book a class\nLabel: PT\nLabel: Book a PT", app.Screen);
				app.Phone.Tap("GF");
				Assert.Contains("ClubSchedulePage", app.Screen);
			}
			using (var app = new App())
			{
				app.SignIn("anna@example.com", "anna1234");
				app.Phone.Tap("MB");
				Assert.Contains("ServicePackagesPage \"Memberships\"", app.Screen);
				app.Phone.Back();
				app.Phone.Tap("GX");
				Assert.Contains("ServicesPage \"Classes\"", app.Screen);
			}
		}

		[Fact]
		public void APickedCoverPhotoIsSavedWithTheProfile()
		{
			using (var app = new App())
			{
				app.SignIn("anna@example.com", "anna1234");
				var photo = Path.Combine(global::Android.Content.Context.DataDirectory, "gallery", "beach.jpg");
				Directory.CreateDirectory(Path.GetDirectoryName(photo));
				// The picked file is written under the gallery folder in the Android data
				// directory, and its bytes must reach the server unchanged.
				File.WriteAllBytes(photo, new byte[] { 0xff, 0xd8, 1, 2, 3 });

				app.Phone.Tap("Images/MemberCoverImagePlaceholder.png");
				app.Phone.Answer("Cancel");
				app.Phone.Tap("Images/MemberCoverImagePlaceholder.png");
				app.Phone.Answer("Take image");
				// Cancel and Take image upload nothing.
				Assert.Empty(app.Server.Store.Uploads);

				app.Phone.Tap("Images/MemberCoverImagePlaceholder.png");
				app.Phone.Answer("Pick image");

				// Only Pick image uploads the file; it sets the cover URL to the first upload and
				// leaves the name unchanged.
				Assert.Equal(new byte[] { 0xff, 0xd8, 1, 2, 3 }, app.Server.Store.Uploads.Single().Bytes);
				Assert.Equal(app.Server.Url + "uploads/0", app.Server.Store.User(1).CoverPhotoUrl);
				Assert.Equal("Anna Smith", app.Server.Store.User(1).Name);

				// After a restart on the Android data directory, the saved URL shows as the image.
				// Remove clears it on the server, and the placeholder is still there after another
				// restart.
				app.Start(global::Android.Content.Context.DataDirectory);
				app.Phone.Tap(app.Server.Url + "uploads/0");
				app.Phone.Answer("Remove");
				Assert.Contains("Image: Images/MemberCoverImagePlaceholder.png", app.Screen);
				Assert.Null(app.Server.Store.User(1).CoverPhotoUrl);
				app.Start(global::Android.Content.Context.DataDirectory);
				Assert.Contains("Image: Images/MemberCoverImagePlaceholder.png", app.Screen);
			}
		}

		[Fact]
		public void TheLocationIsPickedFromASearchableList()
		{
			using (var app = new App())
			{
				app.SignIn("anna@example.com", "anna1234");
				app.Phone.Menu();
				app.Phone.Tap("Classes");
				// Searching the locations behind the RI button with no match empties the list.
				// "cit" narrows it to City Centre, and picking that relabels the button CC and
				// filters the classes.
				app.Phone.Tap("RI");
				app.Phone.Type("Search locations", "zzz");
				Assert.DoesNotContain("Row:", app.Screen);

				app.Phone.Type("Search locations", "cit");
				Assert.DoesNotContain("Harbour", app.Screen);
				app.Phone.Tap("City Centre");

				Assert.Contains("Button [CC]", app.Screen);
				Assert.Contains("Label: Spin", app.Screen);
				Assert.DoesNotContain("Label: Yoga", app.Screen);
			}
		}

		[Fact]
		public void TheBookingClientAndTheCategoryAreSwitchedFromTheBottomToolbar()
		{
			using (var app = new App())
			{
				app.SignIn("anna@example.com", "anna1234");
				app.Phone.Menu();
				app.Phone.Tap("Timetable");
				app.Phone.Tap("Classes");
				app.Phone.Tap("Booking Clients Button");
				// Close dismisses the client overlay and keeps the signed-in member as the booking
				// client; picking another client relabels the page.
				app.Phone.Tap("Close");
				Assert.Contains("Label: Anna Smith", app.Screen);
				Assert.DoesNotContain("Overlay", app.Screen);

				app.Phone.Tap("Booking Clients Button");
				app.Phone.Tap("Tom Smith");
				Assert.Contains("Label: Tom Smith", app.Screen);

				app.Phone.Tap("Service Category BottomToolbar Button");
				app.Phone.Tap("Personal Training");
				Assert.Contains("ClubSchedulePage \"Personal Training\"", app.Screen);
			}
		}

		[Fact]
		public void StarredItemsAreKeptAndFilterTheirLists()
		{
			using (var app = new App())
			{
				app.SignIn("anna@example.com", "anna1234");
				foreach (var (entry, first, second) in new[] { ("My workouts", "Core Blast", "Leg Day"), ("My media", "Meet the trainers", "Timetable changes") })
				{
					app.Phone.Menu();
					app.Phone.Tap(entry);
					// For workouts and for media, the first row's star is set, and the toolbar
					// star then filters the list down to starred rows.
					app.Phone.Tap("Empty Star Button");
					app.Phone.Tap("Empty Toolbar Star Button");
					Assert.Contains("Label: " + first, app.Screen);
					Assert.DoesNotContain("Label: " + second, app.Screen);
				}

				app.Phone.Menu();
				app.Phone.Tap("Classes");
				app.Phone.Tap("Yoga");
				// With the server down, the class page's toolbar star stays empty. Once the server
				// is back, the next tap stars Yoga, and the filter on the list shows Yoga alone.
				app.Server.Unavailable = true;
				app.Phone.Tap("Empty Toolbar Star Button");
				Assert.Contains("#Empty Toolbar Star Button", app.Screen);
				app.Server.Unavailable = false;
				app.Phone.Tap("Empty Toolbar Star Button");
				app.Phone.Back();
				app.Phone.Tap("Empty Toolbar Star Button");
				Assert.Contains("Label: Yoga", app.Screen);
				Assert.DoesNotContain("Label: Spin", app.Screen);
				// The store holds one star of each type, in the order they were made.
				Assert.Equal(new[] { "Workout", "Announcement", "Service" }, app.Server.Store.Stars.Select(s => s.Type));
			}
		}
	}
}
