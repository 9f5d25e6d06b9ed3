/*
 * Exercises the member app's package shop: listing by category, trainer and location, buying with
 * a typed or saved card, the failure alerts, and My purchases. It also pushes a web payment page
 * and a workout landing page directly. A card purchase completes only when the test sets
 * StripeClient.TokenForNextCard before tapping BUY, and Dispose clears it after each test so no
 * token carries into the next. OpenMemberships and TypeCard hold the navigation and seven card
 * fields the purchase tests share. Server.Unavailable is switched on around single taps to show
 * how pages handle a failed load.
 */
using System;
using System.Linq;
using Member.Base.Api.Models;
using Member.Base.Pages.Payment;
using Member.Base.Pages.Workouts;
using Stripe;
using Xamarin.Forms;
using Xamarin.Forms.Platform.Android;
using Xunit;

namespace Member.Tests.Jobs
{
	/// <summary>Packages, card purchases (paid only where the test lets the Stripe stand-in issue a token) and My purchases.</summary>
	public class ShopTests : IDisposable
	{
		public void Dispose()
		{
			StripeClient.TokenForNextCard = null;
		}

		static void OpenMemberships(App app)
		{
			app.Open("Packages");
			app.Phone.Tap("Memberships");
		}

		/// <summary>
		/// Month is a parameter with a default of 12 so a caller can type a different expiry month;
		/// the other six fields are fixed.
		/// </summary>
		static void TypeCard(App app, string month = "12")
		{
			foreach (var (field, text) in new[] { ("Card Number Part 1", "4242"), ("Card Number Part 2", "4242"), ("Card Number Part 3", "4242"), ("Card Number Part 4", "4242"), ("Card Expiration Month", month), ("Card Expiration Year", "40"), ("Card CVC", "123") })
			{
				app.Phone.Type(field, text);
			}
		}

		/// <summary>
		/// Memberships lists the priced 10 class pass and omits Cash pass. Switching to Personal
		/// Training shows the PT block, and narrowing to one trainer through ALL leaves no rows. A
		/// City Centre trainer's Service Packages show only that trainer's package.
		/// </summary>
		[Fact]
		public void PackagesAreListedForTheCategoryTrainerAndLocation()
		{
			using (var app = App.SignedIn())
			{
				OpenMemberships(app);
				Assert.Contains("Label: 10 class pass\nLabel: £ 80.00\nBUY\nRow:\nLabel: Open gym day", app.Screen);
				Assert.DoesNotContain("Cash pass", app.Screen);

				app.Phone.Tap("Service Category BottomToolbar Button");
				app.Phone.Tap("Personal Training");
				Assert.Contains("Label: PT block of 5", app.Screen);
				app.Phone.Tap("ALL");
				app.Phone.Tap("Eva Green");
				Assert.Contains("Button [EG]", app.Screen);
				Assert.DoesNotContain("Row:", app.Screen);

				app.Open("Trainers");
				app.Phone.Tap("RI");
				app.Phone.Tap("City Centre");
				app.Phone.Tap("Sam Lee");
				app.Phone.Tap("Service Packages");
				Assert.Contains("Label: Sam's running club\nLabel: £ 40.00", app.Screen);
				Assert.DoesNotContain("PT block", app.Screen);
			}
		}

		/// <summary>
		/// The first buy uses a typed card and token tok_first. It lands on
		/// ClientServicePackagesPage with 10 of 10 remaining and credits at 15. REPURCHASE buys
		/// again with the saved card and no typed fields. Three records for package 1 include the
		/// one the member already held, shown at 6 of 10 in My purchases.
		/// </summary>
		[Fact]
		public void ACardPurchaseGrantsThePackageAndARepurchaseUsesTheSavedCard()
		{
			using (var app = App.SignedIn())
			{
				OpenMemberships(app);
				app.Phone.Tap("10 class pass");
				Assert.Contains("Label: PACKAGE EXPIRATION: 3 MONTHS\nLabel: COST\nLabel: £ 80.00\nButton [BUY]", app.Screen);
				app.Phone.Tap("BUY");
				TypeCard(app);
				StripeClient.TokenForNextCard = "tok_first";
				app.Phone.Tap("BUY");
				Assert.Contains("! Alert \"Purchase completed\"", app.Screen);
				app.Phone.Answer("Ok");

				Assert.Contains("ClientServicePackagesPage", app.Screen);
				Assert.Contains("Label: 10 class pass\nLabel: 10 / 10 remaining\nLabel: £ 80.00\nLabel: Expires at", app.Screen);
				Assert.Equal(15, app.Server.Store.User(1).Credits);

				app.Phone.Tap("10 class pass");
				app.Phone.Tap("REPURCHASE");
				// The saved card is prefilled masked, with only the last group in clear.
				Assert.Contains("Entry #Card Number Part 1: ****\nEntry #Card Number Part 2: ****\nEntry #Card Number Part 3: ****\nEntry #Card Number Part 4: 4242", app.Screen);
				app.Phone.Tap("BUY");
				Assert.Contains("! Alert \"Purchase completed\"", app.Screen);
				app.Phone.Answer("Ok");
				Assert.Contains("CreditCardPage", app.Screen);
				Assert.Equal(3, app.Server.Store.ClientServicePackages.Count(p => p.UserId == 1 && p.ServicePackageId == 1));
			}
		}

		/// <summary>
		/// Each step produces one failure. An unavailable server gives Failed to load data, and a
		/// missing token fails card verification. A token with an empty month is refused with the
		/// select-another message, and Open gym day reports misconfiguration. A Cash pass
		/// repurchase reports Stripe not configured, and no stored order ends completed.
		/// </summary>
		[Fact]
		public void APurchaseFailsWithoutAPaymentWithAMisconfiguredPackageAndWithABadCard()
		{
			using (var app = App.SignedIn())
			{
				OpenMemberships(app);
				app.Server.Unavailable = true;
				app.Phone.Tap("10 class pass");
				Assert.Contains("Label: Failed to load data", app.Screen);
				app.Server.Unavailable = false;
				app.Phone.Back();
				app.Phone.Tap("10 class pass");
				app.Phone.Tap("BUY");
				TypeCard(app);
				app.Phone.Tap("BUY");
				Assert.Contains("! Alert \"Error\": Credit card verification failed", app.Screen);
				app.Phone.Answer("Ok");

				StripeClient.TokenForNextCard = "tok_unused";
				// Only the month is cleared; the other card fields keep what TypeCard entered.
				app.Phone.Type("Card Expiration Month", "");
				app.Phone.Tap("BUY");
				Assert.Contains("! Alert \"Error\": Failed to purchase package. Please select another one.", app.Screen);
				app.Phone.Answer("Ok");

				OpenMemberships(app);
				app.Phone.Tap("Open gym day");
				app.Phone.Tap("BUY");
				TypeCard(app);
				app.Phone.Tap("BUY");
				Assert.Contains("Package is probably misconfigured.", app.Screen);
				app.Phone.Answer("Ok");

				app.Open("My purchases");
				app.Server.Unavailable = true;
				app.Phone.Tap("Cash pass");
				// Opening a purchase while the server is unavailable must not raise an error
				// alert.
				Assert.DoesNotContain("! Error", app.Screen);
				app.Server.Unavailable = false;
				app.Phone.Back();
				app.Phone.Tap("Cash pass");
				app.Phone.Tap("REPURCHASE");
				app.Phone.Tap("BUY");
				Assert.Contains("Stripe payment is not configured for this package.", app.Screen);
				Assert.DoesNotContain(app.Server.Store.Orders, o => o.Completed);
			}
		}

		[Fact]
		public void MyPurchasesAreGroupedByDateAndAFreePackageHasNoPrice()
		{
			using (var app = App.SignedIn())
			{
				// Both assigned in the same second: newest first is the higher id.
				app.Server.Store.ClientServicePackages.Single(p => p.Id == 3).Id = 9;
				app.Server.Store.ClientServicePackages.Single(p => p.Id == 5).Id = 10;
				app.Open("My purchases");
				var screen = app.Screen;
				// Free taster must appear above Cash pass; [\s\S]* lets the match run across
				// lines.
				Assert.Matches("Free taster[\\s\\S]*Cash pass", screen);
				// Each date group starts with the club name and a date of three two-digit groups,
				// and purchases are listed under it.
				Assert.Matches("Label: Riverside Fitness \\d\\d/\\d\\d/\\d\\d\nRow:\nLabel: 10 class pass\nLabel: 6 / 10 remaining\nLabel: £ 80.00\nLabel: Expires at \\d\\d/\\d\\d/\\d\\d\nRow:\nLabel: Riverside Fitness", screen);
				Assert.Contains("Label: Free taster\nLabel: 0 / 1 remaining\nLabel: Free", screen);

				// A free package's page shows its description but neither COST nor REPURCHASE.
				app.Phone.Tap("Free taster");
				Assert.Contains("Label: Free taster\nLabel: One class on us.", app.Screen);
				Assert.DoesNotContain("COST", app.Screen);
				Assert.DoesNotContain("REPURCHASE", app.Screen);
			}
		}

		/// <summary>
		/// Pushes WebViewPaymentPage with a redirect to the local server and drives its WebView by
		/// raising navigation events. Both SuccessUrl and an address ending in #success complete
		/// the purchase. Each time OnSuccess receives null.
		/// </summary>
		[Fact]
		public void ABaseAppsWebPaymentFinishesOnItsSuccessAddress()
		{
			using (var app = App.SignedIn())
			{
				// Starts non-null, so Assert.Null can only pass if OnSuccess ran.
				object paid = "not yet";
				app.Push<WebViewPaymentPage>(page =>
				{
					page.PaymentLayout = new PaymentLayout { RedirectUrl = app.Server.Url + "pay" };
					page.OnSuccess = order => paid = order;
				});
				Assert.Contains("Web: " + app.Server.Url + "pay", app.Screen);
				var web = (IWebViewController)MainThread.Invoke(() => Phone.Phone.Elements(app.Phone.CurrentPage).OfType<WebView>().Single());
				void Navigate(string url)
				{
					// SendNavigating raises the WebView's Navigating event for the given url, and
					// Settle runs before the screen is read.
					MainThread.Invoke(() => web.SendNavigating(new WebNavigatingEventArgs(WebNavigationEvent.NewPage, null, url)));
					app.Phone.Settle();
				}
				Navigate(WebViewPaymentPage.SuccessUrl);
				Assert.Contains("! Alert \"Purchase completed\"", app.Screen);
				app.Phone.Answer("Ok");
				Assert.Null(paid);

				paid = "not yet";
				Navigate("https://pay.payments.example/home/bridge?bridge_payload=order7#success");
				Assert.Contains("! Alert \"Purchase completed\"", app.Screen);
				app.Phone.Answer("Ok");
				Assert.Null(paid);
			}
		}

		/// <summary>
		/// Pushes WorkoutLandingPage for an unbought product priced 299 in GBP, shown as £ 2.99.
		/// After the card purchase the page stays, offers START and fades its background in. The
		/// user's WorkoutIds gain 3, and Back shows the workout in My workouts.
		/// </summary>
		[Fact]
		public void ABaseAppsWorkoutLandingPageBuysAContentProduct()
		{
			using (var app = App.SignedIn())
			{
				app.Open("My workouts");
				Assert.DoesNotContain("Escape Tabata", app.Screen);
				var workouts = (WorkoutsPage)app.Phone.CurrentPage;
				app.Push<WorkoutLandingPage>(page =>
				{
					page.WorkoutsPage = workouts;
					page.Model = new Base.Api.Models.Serialize.ContentProviderProduct.Index
					{
						Id = 1, Name = "Escape Tabata", SubCategoryName = "Tabata", Description = "A Tabata workout to keep.",
						Price = new global::App.Platform.Api.Fields.Money { Amount = 299, CurrencyCode = "GBP" },
					};
				});
				Assert.Contains("Label: £ 2.99", app.Screen);
				app.Phone.Tap("BUY");
				TypeCard(app);
				StripeClient.TokenForNextCard = "tok_workout";
				app.Phone.Tap("BUY");
				app.Phone.Answer("Ok");

				Assert.Contains("WorkoutLandingPage", app.Screen);
				Assert.Contains("Button [START]", app.Screen);
				var landing = (WorkoutLandingPage)app.Phone.CurrentPage;
				// Polls every 0.1 s, at most 200 times (about 20 s), until the background image is
				// fully opaque.
				for (var wait = 0; wait < 200 && MainThread.Invoke(() => landing.BackgroundImageControl.Opacity) < 1; wait++)
				{
					app.Phone.Wait(0.1);
				}
				Assert.Equal(1, MainThread.Invoke(() => landing.BackgroundImageControl.Opacity));
				Assert.Contains(3L, app.Server.Store.User(1).WorkoutIds);
				app.Phone.Back();
				Assert.Contains("Label: Escape Tabata", app.Screen);
			}
		}
	}
}
