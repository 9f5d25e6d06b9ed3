/*
 * Opens the trainers section of a signed-in App. Its tests check the listing, search, switching
 * location, a failed load with retry, trainer profiles and a trainer's bookable activities. The
 * tests read screen text and change the server's store directly.
 */
using ClubServer;
using Xunit;

namespace Member.Tests.Jobs
{
	public class TrainersTests
	{
		[Fact]
		public void TrainersAreListedByNameForTheLocationAndSearched()
		{
			using (var app = App.SignedIn("Trainers"))
			{
				Assert.Contains("TrainersPage \"Personal Training\"", app.Screen);
				// Rows must come in this order. A trainer with an image gets a URL under the
				// server's address, and one without gets the placeholder image.
				Assert.Contains("Row:\nImage: " + app.Server.Url + "images/trainers/1.png\nLabel: Dan Brown\nRow:\nImage: Images/TrainerProfileImagePlaceholder.png\nLabel: Eva Green\n", app.Screen);
				// Trainers of another location, and one other trainer, are absent from the default
				// list.
				Assert.DoesNotContain("Sam Lee", app.Screen);
				Assert.DoesNotContain("Old Coach", app.Screen);

				app.Phone.Type("Search trainers", "zz");
				Assert.DoesNotContain("Row:", app.Screen);
				app.Phone.Type("Search trainers", "");
				// The search is cleared first; then RI followed by a location name switches the
				// listed location.
				app.Phone.Tap("RI");
				app.Phone.Tap("City Centre");
				Assert.Contains("Row:\nImage: Images/TrainerProfileImagePlaceholder.png\nLabel: Sam Lee\n", app.Screen);
				Assert.DoesNotContain("Dan Brown", app.Screen);

				// A search typed while the server is down shows the failure label with Retry.
				// Retry after the server is back reloads with that search.
				app.Server.Unavailable = true;
				app.Phone.Type("Search trainers", "s");
				Assert.Contains("Label: Failed to load data\nButton [Retry]", app.Screen);
				app.Server.Unavailable = false;
				app.Phone.Tap("Retry");
				Assert.Contains("Label: Sam Lee", app.Screen);
			}
		}

		[Fact]
		public void AProfileExpandsEntitiesHidesAnEmptyBiographyAndOpensItsPages()
		{
			using (var app = App.SignedIn("Trainers"))
			{
				app.Phone.Tap("Eva Green");
				// A trainer with no biography shows no BIOGRAPHY heading at all.
				Assert.DoesNotContain("BIOGRAPHY", app.Screen);
				Assert.Contains("Label: QUALIFICATIONS\nLabel: Yoga teacher, 200 hours", app.Screen);
				app.Phone.Back();

				app.Phone.Tap("RI");
				app.Phone.Tap("City Centre");
				app.Phone.Tap("Sam Lee");
				// The ampersand and the quotes must show as plain text.
				Assert.Contains("Label: Sam Lee\nLabel: BIOGRAPHY\nLabel: Sam & his dog run the \"Couch to 5k\" group.", app.Screen);
				app.Phone.Tap("M");
				Assert.Contains("FeedbackPage \"Message Sam\"", app.Screen);
				app.Phone.Back();
				app.Phone.Tap("Service Packages");
				Assert.Contains("TrainerServicePackagesPage \"Sam's Packages\"", app.Screen);
			}
		}

		[Fact]
		public void ATrainersActivitiesAreFilteredByStarAndOpenTheirSlots()
		{
			using (var app = App.SignedIn("Trainers"))
			{
				// A starred service for user 1 is added before the trainer opens, so the star
				// filter has something to keep.
				app.Server.Store.Stars.Add(new Star { UserId = 1, Type = "Service", Id = 9 });
				app.Phone.Tap("Dan Brown");
				app.Phone.Tap("B");
				Assert.Contains("TrainerActivitiesPage \"Book Dan\"", app.Screen);
				Assert.Contains("Label: Personal Training\nRow:\nLabel: Sports massage", app.Screen);

				// The empty star turns on the starred-only filter, which leaves just the starred
				// activity.
				app.Phone.Tap("Empty Toolbar Star Button");
				Assert.DoesNotContain("Personal Training", app.Screen);
				app.Phone.Tap("Sports massage");
				Assert.Contains("TimeslotsPage \"Sports massage\"", app.Screen);
			}
		}
	}
}
