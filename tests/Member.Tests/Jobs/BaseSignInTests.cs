/*
 * Runs apps built on Member.Base, some with a switch overridden, to check its sign-in variants:
 * the health commitment asked for after sign-in, joining from the login page, the OAuth start and
 * a tutorial shown only once. Each app is handed to App as a factory. A page override such as
 * JoinLoginPage is registered in the container inside the started callback, which runs before the
 * app's own start builds its first page.
 */
using System.Linq;
using ClubServer;
using Member.Base.Models.Settings;
using Member.Base.Pages.Auth;
using Xamarin.Forms.Platform.Android;
using XLabs.Ioc;
using Xunit;

namespace Member.Tests.Jobs
{
	/// <summary>Member.Base's own sign-in variants, in apps built on it that turn their switches on.</summary>
	public class BaseSignInTests
	{
		/// <summary>An app built on Member.Base with its defaults: the health commitment and the tutorial on.</summary>
		class BaseApp : global::Member.Base.Application
		{
		}

		/// <summary>
		/// Turns OAuth on, so the first page is OAuthLoginPage and not the usual login.
		/// </summary>
		class OAuthApp : global::Member.Base.Application
		{
			public override bool ShouldUseOAuthLogin() => true;
		}

		/// <summary>
		/// Turns the join button on in the login page the container builds once this type is
		/// registered for LoginPage.
		/// </summary>
		class JoinLoginPage : LoginPage
		{
			protected override bool ShowJoinNowButton() => true;
		}

		/// <summary>
		/// Adds confirmation 50, which the given user must answer after signing in; the test then
		/// looks it up by that id.
		/// </summary>
		static void AskForHealthCommitment(App app, long userId) => app.Server.Store.Confirmations.Add(new Confirmation
		{
			Id = 50, UserId = userId, Type = "club", ConfirmationType = "2", Title = "Health", Text = "I am fit to exercise.",
		});

		[Fact]
		public void TheHealthCommitmentIsAcceptedOrDeclinedAfterSignIn()
		{
			using (var app = new App(() => new BaseApp()))
			{
				AskForHealthCommitment(app, 1);
				app.SignIn("anna@example.com", "anna1234");
				Assert.Contains("CommitmentPage", app.Screen);
				Assert.Contains("Label: I am fit to exercise.", app.Screen);
				// Declining leaves the confirmation unconfirmed and returns to the login page.
				// Accepting after a second sign-in confirms it and moves on to the tutorial.
				app.Phone.Tap("I DO NOT ACCEPT");
				Assert.Contains("LoginPage", app.Screen);
				Assert.False(app.Server.Store.Confirmations.Single(c => c.Id == 50).Confirmed);

				app.SignIn("anna@example.com", "anna1234");
				app.Phone.Tap("I ACCEPT");
				Assert.Contains("TutorialPage", app.Screen);
				Assert.True(app.Server.Store.Confirmations.Single(c => c.Id == 50).Confirmed);
			}
		}

		[Fact]
		public void JoiningNeedsAnEmailNobodyUses()
		{
			using (var app = new App(() => new BaseApp(), phone => Resolver.Resolve<IDependencyContainer>().Register<LoginPage, JoinLoginPage>()))
			{
				app.Phone.Tap("Join now");
				Assert.Contains("JoinPage", app.Screen);
				app.Phone.Type("First name", "Anna");
				app.Phone.Type("Surname", "Other");
				app.Phone.Type("Email", "anna@example.com");
				// An e-mail that a member already uses fails with an alert. A new one creates a
				// user, with first name and surname joined by a space as the name, and sends
				// exactly one welcome mail.
				app.Phone.Tap("Join Now");
				Assert.Contains("! Alert \"Error\": Failed to join.", app.Screen);
				app.Phone.Answer("OK");

				app.Phone.Type("Email", "dora@example.com");
				app.Phone.Tap("Join Now");
				Assert.Contains("JoinSuccessPage", app.Screen);
				var user = app.Server.Store.Users.Single(u => u.Email == "dora@example.com");
				Assert.Equal("Anna Other", user.Name);
				Assert.StartsWith("dora@example.com: welcome, your password is ", app.Server.Store.Mails.Single());
			}
			// A second app checks that Sign In on the join page leads back to the login page.
			using (var app = new App(() => new BaseApp(), phone => Resolver.Resolve<IDependencyContainer>().Register<LoginPage, JoinLoginPage>()))
			{
				app.Phone.Tap("Join now");
				app.Phone.Tap("Sign In");
				Assert.Contains("LoginPage", app.Screen);
			}
		}

		[Fact]
		public void OAuthSignInOpensTheConfiguredAddress()
		{
			using (var app = new App(() => new OAuthApp()))
			{
				Assert.Contains("OAuthLoginPage", app.Screen);
				app.Phone.Tap("GET STARTED");
				// The "! Opened" line carries the configured authorize address together with its
				// client id.
				Assert.Contains("! Opened https://accounts.example.com/oauth/authorize?client_id=basetest", app.Screen);
			}
		}

		[Fact]
		public void TheTutorialShowsItsPagesAndOnlyOnce()
		{
			// A fresh data folder makes sure no earlier completion is found.
			var data = System.IO.Path.Combine(System.IO.Path.GetTempPath(), "member-test-" + System.Guid.NewGuid().ToString("N"));
			using (var app = new App(() => new BaseApp(), data: data))
			{
				app.SignIn("anna@example.com", "anna1234");
				Assert.Contains("TutorialPage", app.Screen);
				// The first of the four page indicator buttons carries #Selected, and the close
				// button is the one tapped next.
				Assert.Contains("Label: BOOK CLASSES\nLabel: See the timetable and join a class in one swipe.\nButton [] #Selected\nButton []\nButton []\nButton [] #Close Tutorial Button", app.Screen);
				app.Phone.Tap("Close Tutorial Button");
				Assert.Contains("HomePage", app.Screen);
				// Closing the tutorial stores its completion for user 1, so after a log-out and a
				// new sign-in the tutorial is skipped and Home shows.
				Assert.True(MainThread.Invoke(() => TutorialCompletion.TutorialCompletionFor(1)).Result.Completed);

				app.Phone.Menu();
				app.Phone.Tap("Settings Button");
				app.Phone.Tap("Log out");
				app.SignIn("anna@example.com", "anna1234");
				Assert.Contains("HomePage", app.Screen);
			}
		}
	}
}
