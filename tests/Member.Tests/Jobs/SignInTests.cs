/*
 * Drives the sign-in flow end to end through the App harness. Each test builds a fresh App, signs
 * in or taps through the simulated phone, then checks the rendered screen text and the records in
 * the server's store. Tests that restart the app make a unique data directory with NewData and
 * pass it to the constructor and to each later Start, so saved state carries over between starts.
 * Some tests run a command twice inside one MainThread.Invoke and then call Settle, to show that a
 * double tap neither errors nor breaks navigation. Server.Unavailable is switched on and off to
 * simulate an outage in mid-flow.
 */
using System;
using System.IO;
using System.Linq;
using Xamarin.Forms.Platform.Android;
using Xunit;

namespace Member.Tests.Jobs
{
	public class SignInTests
	{
		/// <summary>
		/// The path is only built here, not created. The GUID in "N" form (32 hex digits, no
		/// dashes) keeps tests from sharing saved state.
		/// </summary>
		static string NewData() => Path.Combine(Path.GetTempPath(), "member-test-" + Guid.NewGuid().ToString("N"));

		[Fact]
		public void SigningInWithEmailAndPasswordShowsHome()
		{
			using (var app = new App())
			{
				app.SignIn("anna@example.com", "anna1234");

				Assert.Contains("HomePage \"Home\"", app.Screen);
				Assert.Contains("Anna Smith", app.Screen);
				Assert.Contains("Label: Spin", app.Screen);
				// Single throws on zero or several records, so sign-in must log exactly one stats
				// record, and its feature must be application.
				Assert.Equal("application", (string)app.Server.Store.Stats.Single()["feature_name"]);
			}
		}

		[Fact]
		public void AWrongPasswordIsRefusedAndTheFormStaysUsable()
		{
			using (var app = new App())
			{
				app.SignIn("anna@example.com", "wrong");

				Assert.Contains("! Alert \"Error\": E-mail or password is invalid.", app.Screen);
				// The alert is answered before the form is used again, and the typed e-mail is
				// expected to survive it.
				app.Phone.Answer("OK");
				Assert.Contains("Entry <Your e-mail>: anna@example.com", app.Screen);
				app.Phone.Type("Your password", "anna1234");
				app.Phone.Tap("Sign In");
				Assert.Contains("HomePage \"Home\"", app.Screen);
			}
		}

		[Fact]
		public void TheSavedTokenSignsInAtTheNextStartAndLogOutForgetsIt()
		{
			var data = NewData();
			using (var app = new App(data))
			{
				app.SignIn("anna@example.com", "anna1234");

				// Starting again with the same data lands on Home without typing credentials,
				// which shows that the token was saved.
				app.Start(data);
				Assert.Contains("HomePage \"Home\"", app.Screen);

				app.Phone.Menu();
				app.Phone.Tap("Settings Button");
				app.Phone.Tap("Log out");
				Assert.Contains("GettingStartedPage", app.Screen);

				// A further start with the same data still shows the getting-started page, so log
				// out removed the saved token, not just this session.
				app.Start(data);
				Assert.Contains("GettingStartedPage", app.Screen);
			}
		}

		[Fact]
		public void ARefusedSavedTokenLeavesTheSignInFormUsable()
		{
			var data = NewData();
			using (var app = new App(data))
			{
				app.SignIn("anna@example.com", "anna1234");
				// Changing the token stored on the server makes the token the app saved be refused
				// at the next start.
				app.Server.Store.Identities.Single(i => i.Email == "anna@example.com").BrasaliaToken = "ended";

				app.Start(data);
				Assert.Contains("LoginPage", app.Screen);
				Assert.Contains("Button [Sign In]", app.Screen);

				app.Phone.Type("Your e-mail", "anna@example.com");
				app.Phone.Type("Your password", "anna1234");
				app.Phone.Tap("Sign In");
				Assert.Contains("HomePage \"Home\"", app.Screen);
			}
		}

		[Fact]
		public void OnlyANewerThreePartServerVersionAsksForAnUpdate()
		{
			using (var app = new App())
			{
				// The two-part "2.0" raises no alert, while the three-part "1.0.1" below does.
				// Each case has its own App, so the second starts clean.
				app.Server.Store.Versions.First(v => v.Platform == "android").Number = "2.0";
				app.Phone.Tap("Get Started");
				Assert.DoesNotContain("! Alert", app.Screen);
			}
			using (var app = new App())
			{
				app.Server.Store.Versions.First(v => v.Platform == "android").Number = "1.0.1";
				app.Phone.Tap("Get Started");
				Assert.Contains("! Alert \"Old Version Detected\"", app.Screen);

				app.Phone.Answer("OK");
				// Answering OK must open exactly this store link, which
				// PlatformServices.OpenedUris records.
				Assert.Contains(PlatformServices.OpenedUris, uri => uri.ToString() == "https://example.com/app/android");
			}
		}

		[Fact]
		public void AForgottenPasswordIsResetOnlyForAKnownEmail()
		{
			using (var app = new App())
			{
				app.Phone.Tap("Get Started");
				// With the e-mail field still empty, the app only asks for an e-mail.
				app.Phone.Tap("Forgot password?");
				Assert.Contains("Please type your e-mail above to reset your password.", app.Screen);
				app.Phone.Answer("OK");

				app.Phone.Type("Your e-mail", "nobody@example.com");
				app.Phone.Tap("Forgot password?");
				Assert.Contains("there are no such email in the system", app.Screen);
				app.Phone.Answer("OK");

				app.Phone.Type("Your e-mail", "anna@example.com");
				app.Phone.Tap("Forgot password?");
				Assert.Contains("! Alert \"Success\"", app.Screen);
				// Single requires exactly one stored mail after all three attempts, so the empty
				// and unknown e-mails sent nothing.
				Assert.StartsWith("anna@example.com: your temporary password is ", app.Server.Store.Mails.Single());
			}
		}

		[Fact]
		public void AMemberWithSeveralAccountsPicksOne()
		{
			using (var app = new App())
			{
				app.SignIn("ben@example.com", "ben12345");
				Assert.Contains("Label: Ben Jones\n", app.Screen);
				Assert.Contains("Label: Ben Jones (Family)", app.Screen);

				// The tap command lives on the label's grandparent view, which carries exactly one
				// TapGestureRecognizer. The elements are read on the main thread.
				var row = MainThread.Invoke(() => ((Xamarin.Forms.View)Phone.Phone.Elements(app.Phone.CurrentPage).OfType<Xamarin.Forms.Label>().Single(l => l.Text == "Ben Jones (Family)").Parent.Parent).GestureRecognizers.OfType<Xamarin.Forms.TapGestureRecognizer>().Single().Command);
				MainThread.Invoke(() =>
				{
					// Running the command twice in one main-thread call imitates a double tap; the
					// test then expects no error and a single landing on Home.
					row.Execute(null);
					row.Execute(null);
				});
				app.Phone.Settle();
				Assert.DoesNotContain("! Error", app.Screen);

				Assert.Contains("HomePage \"Home\"", app.Screen);
				Assert.Contains("Welcome\nBen Jones (Family)", app.Screen);
			}
		}

		[Fact]
		public void AgreementsThePinAndANewPasswordComeBeforeHome()
		{
			using (var app = new App())
			{
				app.SignIn("carol@example.com", "carol123");
				Assert.Contains("CommitmentPage", app.Screen);
				Assert.Contains("I agree to the club rules.", app.Screen);
				// With the server down, the accept fails and the same agreement stays on screen,
				// so the app does not move past an agreement the server didn't take.
				app.Server.Unavailable = true;
				app.Phone.Tap("I ACCEPT");
				Assert.Contains("I agree to the club rules.", app.Screen);
				app.Server.Unavailable = false;
				app.Phone.Tap("I ACCEPT");
				Assert.Contains("I consent to the club keeping my details.", app.Screen);
				app.Phone.Tap("I ACCEPT");
				Assert.Contains("I redeem the welcome offer.", app.Screen);
				app.Phone.Tap("I ACCEPT");
				// After the three agreements the pin is shown, and NEXT leads to the forced
				// password change.
				Assert.Contains("Label: 9034", app.Screen);
				app.Phone.Tap("NEXT");
				Assert.Contains("Please change your password", app.Screen);

				app.Phone.Type("Old", "carol123");
				app.Phone.Type("New", "newpass1");
				// The confirmation differs on purpose, so the mismatch alert is checked before the
				// corrected retry.
				app.Phone.Type("Confirm new", "newpass2");
				app.Phone.Tap("CHANGE");
				Assert.Contains("! Alert \"Error\": Password and confirmation don't match", app.Screen);
				app.Phone.Answer("OK");
				app.Phone.Type("Confirm new", "newpass1");
				app.Phone.Tap("CHANGE");

				Assert.Contains("HomePage \"Home\"", app.Screen);
				// Every stored confirmation must end confirmed, and the identity's stored password
				// must be the new one.
				Assert.All(app.Server.Store.Confirmations, c => Assert.True(c.Confirmed));
				Assert.Equal("newpass1", app.Server.Store.Identities.Single(i => i.Email == "carol@example.com").Password);
			}
		}

		[Fact]
		public void DecliningAnAgreementLogsOut()
		{
			using (var app = new App())
			{
				app.SignIn("carol@example.com", "carol123");
				// The cast throws if sign-in landed anywhere but a commitment page. It lets the
				// decline command be run directly.
				var agreement = (global::Member.Base.Pages.Commitment.BaseCommitmentPage)app.Phone.CurrentPage;
				MainThread.Invoke(() =>
				{
					// The decline command runs twice in one main-thread call, like a double tap.
					agreement.DeclineButton.Command.Execute(null);
					agreement.DeclineButton.Command.Execute(null);
				});
				app.Phone.Settle();

				Assert.Contains("GettingStartedPage", app.Screen);
				// No confirmation may be confirmed, so declining accepts nothing on the way out.
				Assert.DoesNotContain(app.Server.Store.Confirmations, c => c.Confirmed);
			}
		}

		[Fact]
		public void TheAccessPinOpensFromHomeAndNextClosesIt()
		{
			using (var app = new App())
			{
				app.SignIn("anna@example.com", "anna1234");
				// The barcode button is found by its image file name.
				app.Phone.Tap("Images/Barcode.png");
				Assert.Contains("Label: 4821", app.Screen);

				app.Phone.Tap("NEXT");

				Assert.Contains("HomePage \"Home\"", app.Screen);
			}
		}

		[Fact]
		public void TheLogOutEventShowsTheSignInFlow()
		{
			using (var app = new App())
			{
				app.SignIn("anna@example.com", "anna1234");

				// The log-out event is raised directly on the main thread, with no tap, to show
				// that the event alone brings back the start page.
				MainThread.Invoke(global::Member.Base.Events.FireUserLogOut);
				app.Phone.Settle();

				Assert.Contains("GettingStartedPage", app.Screen);
			}
		}
	}
}
