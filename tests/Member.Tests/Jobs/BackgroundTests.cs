/*
 * Drives whole apps through the App harness to check work that runs behind the screens: the Parse
 * installation's fields, analytics events, stats calls that fail silently, the download cache
 * across restarts, and the backdoors that repoint the server, route URLs to handlers and switch
 * sound and network. Each test starts its own club server on a free port and disposes it at the
 * end. In-process calls such as the backdoors and FileDownloader run on the main thread through
 * MainThread.Invoke, and task results are then read through Result.
 */
using System;
using System.IO;
using System.Linq;
using App.Platform.Forms;
using App.Platform.Utils;
using ClubServer;
using Com.Parse;
using Xamarin.Forms.Platform.Android;
using XLabs.Ioc;
using Xunit;
using MediaPlayer = Android.Media.MediaPlayer;

namespace Member.Tests.Jobs
{
	/// <summary>Push registration, analytics, usage stats, the file cache and the backdoors.</summary>
	public class BackgroundTests
	{
		/// <summary>An app built on Member.Base whose configuration has no Parse section.</summary>
		class NoParseApp : global::Member.Base.Application
		{
		}

		[Fact]
		public void TheParseInstallationCarriesTheAppThenTheSignedInMemberOnlyWithParseKeys()
		{
			// Saved is taken once, before either app starts, and read after each one. The first
			// app, whose configuration has no Parse section, must leave it empty even after a
			// successful sign-in.
			var saved = ParseInstallation.Stored.Saved;
			using (var app = new App(() => new NoParseApp()))
			{
				app.SignIn("anna@example.com", "anna1234");
				Assert.Contains("TutorialPage", app.Screen);
				Assert.Empty(saved);
			}
			// That app's Android head initialises Parse with the keys of its configuration.
			using (var app = new App(() => new ParseApp.Application(), phone => global::App.Platform.Android.Api.Integrations.Parse.ParseClient.Initialize(
				phone.AndroidApplication, Java.Lang.Class.ForName(global::Android.Content.Context.LauncherActivity), "parse-test-app", "parse-test-client")))
			{
				// The second app's started callback initialises Parse before its Application is
				// swapped in. The installation therefore already carries the app name, the
				// identifier and both version keys before anyone signs in, and its installation id
				// equals the id of the device the resolver hands out.
				Assert.Equal(("parsetest", "parsetest", "2.1.0", "2.1.0"), ((string)saved["app"], (string)saved["appIdentifier"], (string)saved["appVersion"], (string)saved["app_version"]));
				Assert.Equal(Resolver.Resolve<XLabs.Platform.Device.IDevice>().Id, saved["installationId"]);

				app.SignIn("anna@example.com", "anna1234");
				Assert.Contains("TutorialPage", app.Screen);
				// Only after sign-in do the member fields appear: the signed-in member's id, as a
				// long, and the member's e-mail.
				Assert.Equal((1L, "anna@example.com"), ((long)saved["brasalia_user_id"], (string)saved["user_email"]));
			}
		}

		[Fact]
		public void PagesAndActionsReachGoogleAnalytics()
		{
			using (var app = new App())
			{
				app.SignIn("anna@example.com", "anna1234");
				app.Open("Stopwatch");
				app.Phone.Tap("START");
				// The last tracker is the one the app created. Its hits' &ea values are the
				// actions in order, so the final two must be the stopwatch page opening and then
				// its start.
				var tracker = global::Android.Gms.Analytics.GoogleAnalytics.GetInstance(null).Trackers.Last();
				Assert.Equal(("obdavo", "1.0.0"), (tracker.AppName, tracker.AppVersion));
				var actions = tracker.Hits.Select(hit => hit["&ea"]).ToList();
				Assert.Contains("GettingStartedPage", actions);
				Assert.Contains("Sign In", actions);
				Assert.Contains("HomePage - Home", actions);
				Assert.Equal(new[] { "StopwatchPage - Stopwatch", "Stopwatch Start" }, actions.Skip(actions.Count - 2));
				// Every hit, and not only the ones named above, must be an event in the Flow
				// category with the Action label.
				Assert.All(tracker.Hits, hit => Assert.Equal(("event", "Flow", "Action"), (hit["&t"], hit["&ec"], hit["&el"])));
			}
		}

		[Fact]
		public void StatsTicksFailSilentlyWhenTheServerIsDown()
		{
			using (var app = new App())
			{
				app.SignIn("anna@example.com", "anna1234");
				app.Open("My workouts");
				app.Phone.Tap("Core Blast");
				// The first two property values of the newest stats record, joined with a slash,
				// give the path recorded when the workout was opened.
				Assert.Equal("workouts/view", string.Join("/", app.Server.Store.Stats.Last().Properties().Take(2).Select(p => (string)p.Value)));
				// From here on, every server request fails. Starting still moves on to PAUSE with
				// no alert line (alerts start with "! "), and the count stays at two, so the
				// failed tick adds nothing.
				app.Server.Unavailable = true;
				app.Phone.Tap("START");
				Assert.Contains("Button [PAUSE]", app.Screen);
				Assert.DoesNotContain("! ", app.Screen);
				Assert.Equal(2, app.Server.Store.Stats.Count);
			}
		}

		[Fact]
		public void ADownloadIsCachedAndFoundAgainAfterARestart()
		{
			// A fresh temporary folder is the app's data folder, so its cache belongs to this test
			// alone and outlives the first phone.
			var data = Path.Combine(Path.GetTempPath(), "member-test-" + Guid.NewGuid().ToString("N"));
			using (var app = new App(data))
			{
				var url = app.Server.Url + "media/1.wav";
				var path = MainThread.Invoke(() => Resolver.Resolve<FileDownloader>().DownloadFile(url)).Result;
				Assert.StartsWith(Path.Combine(data, "cache"), path);
				Assert.Equal(8044, new FileInfo(path).Length);
				// An ftp address is not downloaded; the call returns an empty string instead.
				Assert.Equal("", MainThread.Invoke(() => Resolver.Resolve<FileDownloader>().DownloadFile("ftp://example.com/a.wav")).Result);

				// A new phone on the same data folder builds FileDownloader again, and its Files
				// map still points the URL at the same path.
				app.Start(data);
				Assert.Equal(path, MainThread.Invoke(() => Resolver.Resolve<FileDownloader>().Files[url].Path));
			}
		}

		[Fact]
		public void SetBaseUrlSendsLaterCallsToAnotherServer()
		{
			using (var app = new App())
			using (var second = Server.Start(App.FreeUrl()))
			{
				// An argument that is not an address makes the backdoor throw.
				Assert.ThrowsAny<Exception>(() => app.Phone.Backdoor("setBaseURL", "not a url"));
				// After the switch, the sign-in's single stats record reaches only the second
				// server, and the App's own server records none.
				app.Phone.Backdoor("setBaseURL", second.Url);
				app.SignIn("anna@example.com", "anna1234");
				Assert.Contains("HomePage", app.Screen);
				Assert.Single(second.Store.Stats);
				Assert.Empty(app.Server.Store.Stats);
			}
		}

		/// <summary>
		/// Keeps the last URL it was asked about and returns whatever Answer holds, so a test
		/// chooses whether it handles the URL.
		/// </summary>
		class Handler : IOpenUrlHandler
		{
			public bool Answer { get; set; }
			public string Seen { get; private set; }

			public bool HandleUrl(string url)
			{
				Seen = url;
				return Answer;
			}
		}

		[Fact]
		public void TriggerOpenUrlAsksTheNewestHandlerFirstAndStopsAtTheFirstThatHandlesIt()
		{
			using (var app = new App())
			{
				var older = new Handler { Answer = true };
				var newer = new Handler { Answer = false };
				var container = Resolver.Resolve<XLabs.Ioc.IDependencyContainer>();
				container.Register<IOpenUrlHandler>(older);
				container.Register<IOpenUrlHandler>(newer);
				// The newer handler answers false, so the URL falls through to the older one, and
				// both see the first URL.
				app.Phone.Backdoor("triggerOpenUrl", "member://open/1");
				Assert.Equal(("member://open/1", "member://open/1"), (newer.Seen, older.Seen));

				// Once the newer handler answers true, the older one is not asked and still holds
				// the first URL.
				newer.Answer = true;
				app.Phone.Backdoor("triggerOpenUrl", "member://open/2");
				Assert.Equal(("member://open/2", "member://open/1"), (newer.Seen, older.Seen));
			}
		}

		[Fact]
		public void TheInProcessBackdoorsSignInCheckTheVersionSilenceAndCutTheNetwork()
		{
			using (var app = new App())
			{
				// The backdoors are members of the Application held in the container. Each call
				// runs on the main thread, and Settle lets the screen catch up afterwards.
				var application = Resolver.Resolve<Application>();
				app.Phone.Tap("Get Started");
				// Logging in as a user by e-mail fills the e-mail entry, and the sign-in it leads
				// to fails with the invalid-credentials alert.
				MainThread.Invoke(() => application.BackdoorLoginAsUser("anna@example.com"));
				app.Phone.Settle();
				Assert.Contains("Entry <Your e-mail>: anna@example.com", app.Screen);
				Assert.Contains("! Alert \"Error\": E-mail or password is invalid.", app.Screen);
				app.Phone.Answer("OK");

				// Every server version is given this number, and the version check then shows the
				// old-version alert.
				app.Server.Store.Versions.ForEach(v => v.Number = "1.2.0");
				MainThread.Invoke(application.BackdoorCheckVersion);
				app.Phone.Settle();
				Assert.Contains("! Alert \"Old Version Detected\"", app.Screen);
				app.Phone.Answer("OK");

				app.Phone.Type("Your password", "anna1234");
				// With the network cut, the right password gets the same invalid-credentials
				// alert; once the network is back, the same tap signs in.
				MainThread.Invoke(application.BackdoorDisableInternet);
				app.Phone.Tap("Sign In");
				Assert.Contains("! Alert \"Error\": E-mail or password is invalid.", app.Screen);
				app.Phone.Answer("OK");
				MainThread.Invoke(application.BackdoorEnableInternet);
				app.Phone.Tap("Sign In");
				Assert.Contains("HomePage", app.Screen);

				MainThread.Invoke(application.BackdoorDisableSound);
				app.Open("Stopwatch");
				// Started is cleared under its own lock, so only players started after sound is
				// silenced count. The stopwatch still runs, as STOP shows, yet none start.
				lock (MediaPlayer.Started) MediaPlayer.Started.Clear();
				app.Phone.Tap("START");
				Assert.Contains("Button [STOP]", app.Screen);
				Assert.Empty(MediaPlayer.Started);
			}
		}
	}
}
