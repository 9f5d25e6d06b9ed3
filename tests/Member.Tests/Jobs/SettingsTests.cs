/*
 * Exercises the member app's stopwatch and its countdown setting, profile and password editing,
 * feedback with attachments, messaging a trainer and the social feed pages. Each test starts from
 * an app signed in, some at a named page. Assertions read the rendered screen text, the server
 * store, and MediaPlayer.Started, the shared list of sounds played. The stopwatch tests clear that
 * list under its lock before counting. Stopwatch settings are read through MainThread.Invoke.
 * Feedback attachments come from small files written into gallery and camera folders under the
 * app's data directory before the pickers run.
 */
using System.IO;
using System.Linq;
using Member.Base.Models.Settings;
using Xamarin.Forms.Platform.Android;
using Xunit;
using MediaPlayer = Android.Media.MediaPlayer;

namespace Member.Tests.Jobs
{
	/// <summary>Stopwatch, settings, profile, password, feedback, messaging a trainer and the social feeds.</summary>
	public class SettingsTests
	{
		/// <summary>
		/// START shows STOP and SPLIT, and a split after 1.1 s records lap 1 with a non-zero time.
		/// STOP shows START and RESET, and the display then stays unchanged for 3 s. A quick
		/// restart and stop must keep both times within the real running time. RESET zeroes both
		/// labels and drops the lap.
		/// </summary>
		[Fact]
		public void TheStopwatchTimesLapsAndResets()
		{
			using (var app = App.SignedIn("Stopwatch"))
			{
				// The list is shared with the player, so it is cleared under its lock. From here,
				// each of the six button taps (START, SPLIT, STOP, START, STOP, RESET) must play
				// ButtonClick.wav once.
				lock (MediaPlayer.Started) MediaPlayer.Started.Clear();
				var started = System.DateTime.UtcNow;
				app.Phone.Tap("START");
				Assert.Contains("Button [STOP]\nButton [SPLIT]", app.Screen);
				app.Phone.Wait(1.1);
				app.Phone.Tap("SPLIT");
				// The lookahead rejects a lap starting 00:00:, so some time must have been
				// recorded during the 1.1 s wait.
				Assert.Matches("Row:\nLabel: Lap 1\nLabel: (?!00:00:)\\d\\d:\\d\\d:\\d\\d", app.Screen);
				app.Phone.Tap("STOP");
				// The still screen is captured once and compared again after 3 s; any difference
				// would mean the stopped timer was still ticking.
				var stopped = app.StillScreen;
				Assert.Contains("Button [START]\nButton [RESET]", stopped);
				app.Phone.Wait(3);
				Assert.Equal(stopped, app.StillScreen);

				// The total and the lap count only the time it ran, three seconds or more less than
				// the time since the first START.
				app.Phone.Tap("START");
				app.Phone.Tap("STOP");
				var ran = System.DateTime.UtcNow - started - System.TimeSpan.FromSeconds(3);
				var screen = app.Screen;
				// Each shown time has three two-digit groups, and the test takes the first two as
				// minutes and seconds and the third as a fraction. They are rebuilt as
				// 00:mm:ss.ff, so 00:01:25 parses as 00:00:01.25, one and a quarter seconds.
				var times = System.Text.RegularExpressions.Regex.Match(screen, "Label: (\\d\\d:\\d\\d):(\\d\\d)\nLabel: (\\d\\d:\\d\\d):(\\d\\d)").Groups;
				Assert.True(System.TimeSpan.Parse($"00:{times[1]}.{times[2]}") <= ran && System.TimeSpan.Parse($"00:{times[3]}.{times[4]}") <= ran, screen);

				app.Phone.Tap("RESET");
				Assert.Contains("Label: 00:00:00\nLabel: 00:00:00", app.Screen);
				Assert.DoesNotContain("Lap 1", app.Screen);
				Assert.Equal(6, MediaPlayer.Started.Count(path => path.EndsWith("ButtonClick.wav")));
			}
		}

		/// <summary>
		/// Turning on the 5 second countdown is saved in Stopwatch.Instance. After one
		/// START/STOP/RESET round, the settings button must be back on screen.
		/// </summary>
		[Fact]
		public void TheCountdownSwitchIsKeptAndCountsFiveToOneBeforeTiming()
		{
			using (var app = App.SignedIn("Stopwatch"))
			{
				app.Phone.Tap("SettingsButton");
				Assert.Contains("StopwatchSettingsPage \"Stopwatch settings\"\nLabel: 5 second countdown\nSwitch: off", app.Screen);
				app.Phone.Tap("5 second countdown");
				Assert.True(MainThread.Invoke(() => Stopwatch.Instance()).Result.Countdown);
				app.Phone.Back();

				app.Phone.Tap("START");
				app.Phone.Tap("STOP");
				app.Phone.Tap("RESET");
				Assert.Contains("Label: 00:00:00\nLabel: 00:00:00\nButton [] #SettingsButton", app.Screen);

				lock (MediaPlayer.Started) MediaPlayer.Started.Clear();
				app.Phone.Tap("START");
				// Either 5 or 4 is accepted, since a tick may pass before the screen is read.
				// Until is then given the later countdown labels and the running timer in order,
				// and both countdown sounds must have played.
				Assert.Matches("Label: [45]\n", app.Screen);
				app.Until("Label: [12]\n");
				app.Until("Label: 00:0\\d:\\d\\d\nLabel: 00:0\\d:\\d\\d");
				Assert.Contains(MediaPlayer.Started, path => path.EndsWith("Seconds.mp3"));
				Assert.Contains(MediaPlayer.Started, path => path.EndsWith("Start.mp3"));
			}
		}

		/// <summary>
		/// A Gender choice followed by Cancel is discarded; the same choice followed by Done is
		/// kept.
		/// </summary>
		[Fact]
		public void TheProfileIsEditedThroughItsOptionPagesAndKeptByTheServer()
		{
			using (var app = App.SignedIn())
			{
				app.Phone.Menu();
				app.Phone.Tap("Settings Button");
				app.Phone.Tap("My Profile");
				app.Phone.Tap("Gender");
				Assert.Contains("SelectOptionPage \"SELECT OPTION PAGE\"", app.Screen);
				app.Phone.Tap("Female");
				app.Phone.Tap("Cancel");
				Assert.DoesNotContain("Label: Gender\nLabel: Female", app.Screen);
				app.Phone.Tap("Gender");
				app.Phone.Tap("Female");
				// An OptionCell's background follows its binding context. The chosen Female cell
				// is green, and it becomes default once given the unchosen first cell's context.
				var cells = MainThread.Invoke(() => Phone.Phone.Elements(app.Phone.CurrentPage).OfType<global::Member.Base.Cells.OptionCell>().ToList());
				Assert.Equal(Xamarin.Forms.Color.Green, cells[1].View.BackgroundColor);
				MainThread.Invoke(() => cells[1].BindingContext = cells[0].BindingContext);
				Assert.Equal(Xamarin.Forms.Color.Default, cells[1].View.BackgroundColor);
				app.Phone.Tap("Done");
				app.Phone.Tap("Country");
				app.Phone.Tap("Ireland");
				app.Phone.Tap("Done");
				app.Phone.Type("Birthdate", "1990-03-05");
				app.Phone.Type("Your town", "Dublin");
				app.Phone.Type("Your mobile no", "call me");
				// A mobile number of call me is refused with the generic error, and the stored
				// town stays Riverside, so nothing from that save reached the store.
				app.Phone.Tap("Save");
				Assert.Contains("! Alert \"Error\": Unkown error", app.Screen);
				app.Phone.Answer("OK");
				Assert.Equal("Riverside", app.Server.Store.User(1).Town);

				app.Phone.Type("Your mobile no", "+353 87 123 4567");
				app.Phone.Tap("Save");
				Assert.DoesNotContain("! Alert", app.Screen);
				var user = app.Server.Store.User(1);
				// Saving with a proper number stores Female as Sex false, the typed birthdate,
				// country id 2 and town Dublin. Reopening the profile shows the birthdate as 05
				// March 1990.
				Assert.Equal((false, "1990-03-05", 2L, "Dublin"), (user.Sex.Value, user.Dob, user.CountryId.Value, user.Town));

				app.Phone.Back();
				app.Phone.Tap("My Profile");
				Assert.Contains("Label: Gender\nLabel: Female\nRow:\nLabel: Birthdate\nLabel: 05 March 1990", app.Screen);
			}
		}

		/// <summary>
		/// A wrong current password is refused, and so is a confirmation that differs. The matching
		/// pair succeeds, and logging in again with the new password reaching Home shows it was
		/// stored.
		/// </summary>
		[Fact]
		public void APasswordIsChangedOnlyWithTheCurrentOneAndAMatchingConfirmation()
		{
			using (var app = App.SignedIn())
			{
				app.Phone.Menu();
				app.Phone.Tap("Settings Button");
				app.Phone.Tap("Change Password");
				app.Phone.Type("Old", "wrong");
				app.Phone.Type("New", "anna5678");
				app.Phone.Type("Confirm new", "anna5678");
				app.Phone.Tap("Save");
				Assert.Contains("! Alert \"Error\": Your current password is incorrect", app.Screen);
				app.Phone.Answer("OK");

				app.Phone.Type("Old", "anna1234");
				app.Phone.Type("Confirm new", "anna9999");
				app.Phone.Tap("Save");
				Assert.Contains("Password and confirmation don't match", app.Screen);
				app.Phone.Answer("OK");

				app.Phone.Type("Confirm new", "anna5678");
				app.Phone.Tap("Save");
				Assert.Contains("! Alert \"Success\": Your password has been updated successfully.", app.Screen);
				app.Phone.Answer("OK");
				app.Phone.Back();
				app.Phone.Tap("Log out");
				app.SignIn("anna@example.com", "anna5678");
				Assert.Contains("HomePage \"Home\"", app.Screen);
			}
		}

		/// <summary>
		/// Feedback with empty text is refused with the generic error. The attachment can be
		/// picked, removed, and swapped from a video to a camera image. Only the last choice is
		/// sent, with the text and no recipient.
		/// </summary>
		[Fact]
		public void FeedbackIsSentWithItsAttachmentAndEmptyTextIsRefused()
		{
			using (var app = App.SignedIn("Feedback"))
			{
				// The gallery holds one video and one image and the camera folder one image. Each
				// has distinct bytes, so the assertion can tell which file was sent.
				var gallery = Path.Combine(global::Android.Content.Context.DataDirectory, "gallery");
				Directory.CreateDirectory(gallery);
				File.WriteAllBytes(Path.Combine(gallery, "clip.mp4"), new byte[] { 1, 2, 3 });
				File.WriteAllBytes(Path.Combine(gallery, "photo.jpg"), new byte[] { 4, 5 });
				var camera = Directory.CreateDirectory(Path.Combine(global::Android.Content.Context.DataDirectory, "camera")).FullName;
				File.WriteAllBytes(Path.Combine(camera, "snap.jpg"), new byte[] { 6 });

				app.Phone.Tap("Send");
				Assert.Contains("! Alert \"Error\": Unkown error", app.Screen);
				app.Phone.Answer("OK");

				app.Phone.Tap("Attach");
				app.Phone.Answer("Pick image");
				Assert.Contains("Label: Image\nButton [Modify]", app.Screen);
				app.Phone.Tap("Modify");
				app.Phone.Answer("Remove");
				Assert.Contains("Label: No attachment\nButton [Attach]", app.Screen);
				app.Phone.Tap("Attach");
				app.Phone.Answer("Pick video");
				Assert.Contains("Label: Video", app.Screen);
				app.Phone.Tap("Modify");
				app.Phone.Answer("Take image");
				Assert.Contains("Label: Image", app.Screen);
				app.Phone.Type("Write your feedback here...", "The new bikes are great.");
				app.Phone.Tap("Send");
				Assert.Contains("! Alert \"Success\": Thank you for your feedback.", app.Screen);

				var feedback = app.Server.Store.Feedbacks.Single();
				Assert.Equal(("The new bikes are great.", (long?)null, "snap.jpg"), (feedback.Text, feedback.SendToUserId, feedback.File.FileName));
				Assert.Equal(new byte[] { 6 }, feedback.File.Bytes);
			}
		}

		/// <summary>
		/// Tapping M on a trainer's page opens the feedback page titled for that trainer, and the
		/// sent feedback records user id 1 as its recipient.
		/// </summary>
		[Fact]
		public void AMessageGoesToTheTrainer()
		{
			using (var app = App.SignedIn("Trainers"))
			{
				app.Phone.Tap("Dan Brown");
				app.Phone.Tap("M");
				Assert.Contains("FeedbackPage \"Message Dan\"", app.Screen);
				app.Phone.Type("Write your feedback here...", "Can we move Monday?");
				app.Phone.Tap("Send");
				Assert.Contains("! Alert \"Success\"", app.Screen);
				Assert.Equal(1L, app.Server.Store.Feedbacks.Single().SendToUserId);
			}
		}

		/// <summary>
		/// Choosing the other feed from Left replaces the feed page, so one Back returns straight
		/// to Home.
		/// </summary>
		[Fact]
		public void TheSocialFeedsSwitchInPlaceAndBackReturnsHome()
		{
			using (var app = App.SignedIn())
			{
				app.Phone.Tap("Images/FacebookHomeButton.png");
				Assert.Contains("FacebookPage", app.Screen);
				Assert.Contains("[frame https://www.facebook.com/v2.3/plugins/page.php?", app.Screen);
				Assert.Contains("&href=https://www.facebook.com/examplefitclub&", app.Screen);
				app.Phone.Tap("Left");
				app.Phone.Tap("Twitter");
				Assert.Contains("TwitterPage", app.Screen);
				Assert.Contains("platform.twitter.com/widgets.js", app.Screen);
				Assert.Contains("[link https://twitter.com/examplefitclub]", app.Screen);
				app.Phone.Back();
				Assert.Contains("HomePage \"Home\"", app.Screen);
			}
		}
	}
}
