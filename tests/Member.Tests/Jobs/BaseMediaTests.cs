/*
 * Pushes Member.Base media pages that the shipped menu never opens onto the detail page's
 * navigation stack, and checks what they list and where their rows lead. The Escape test first
 * adds a workout to the server and maps the base workout pages to their Escape versions in the
 * container, all before sign-in, so that the pages built later resolve to those versions. It then
 * follows the workout through its downloads, the choice of music, playback to the end and the
 * saved workout count.
 */
using System.Linq;
using App.Platform.Utils;
using Member.Base.Models.Settings;
using Member.Base.Pages.Announcement;
using Xamarin.Forms.Platform.Android;
using Member.Base.Pages.Workouts;
using XLabs.Ioc;
using Xunit;

namespace Member.Tests.Jobs
{
	/// <summary>Member.Base's media pages that the shipped app doesn't reach, pushed and registered as an app built on it would.</summary>
	public class BaseMediaTests
	{
		[Fact]
		public void AnnouncementCategoriesAndSubtitlesOpenTheirMedia()
		{
			using (var app = new App())
			{
				app.SignIn("anna@example.com", "anna1234");
				app.Push<AnnouncementCategoriesPage>();
				Assert.Contains("AnnouncementCategoriesPage \"Announcement categories\"", app.Screen);
				Assert.Contains("Row:\nLabel: Documents\nRow:\nLabel: Videos", app.Screen);
				app.Phone.Tap("Videos");
				Assert.Contains("AnnouncementCategoryPage", app.Screen);
				// Two Back presses pop the category page and then the categories page, so the next
				// push starts from the detail page as before.
				app.Phone.Back();
				app.Phone.Back();

				app.Push<AnnouncementSubtitlesPage>();
				Assert.Contains("Row:\nLabel: Club news\nRow:\nLabel: Guides", app.Screen);
				app.Phone.Tap("Guides");
				Assert.Contains("AnnouncementsPage", app.Screen);
				Assert.Contains("Label: Stretching basics", app.Screen);
				// Tapping a subtitle filters the announcements: one under Guides shows, and one
				// from the other subtitle does not.
				Assert.DoesNotContain("Meet the trainers", app.Screen);
			}
		}

		[Fact]
		public void EscapeWorkoutsDownloadTheirContentAndRunWithMusic()
		{
			using (var app = new App())
			{
				// The added workout has a single timed exercise with a Work of 2, a video and a
				// cue, so the server offers a .wav and an .mp4 for id 9.
				app.Server.Store.Workouts.Add(new ClubServer.Workout
				{
					Id = 9, Title = "Quick test", SubTitle = "Two seconds", Description = "One short plank.",
					Exercises = { new ClubServer.Exercise { Id = 9, Name = "Short plank", Kind = "Time", Work = 2, Videos = true, Cue = true } },
				});
				var container = Resolver.Resolve<IDependencyContainer>();
				// The first registration maps the page to itself so the container can build it;
				// the next two swap the landing and workout pages for their Escape versions.
				container.Register<EscapeWorkoutsPage, EscapeWorkoutsPage>();
				container.Register<WorkoutLandingPage, EscapeWorkoutLandingPage>();
				container.Register<WorkoutPage, EscapeWorkoutPage>();
				app.SignIn("anna@example.com", "anna1234");
				app.Push<EscapeWorkoutsPage>();
				// Titles are split into words with padding spaces, which is why the later tap
				// targets " Quick " with its spaces.
				Assert.Contains("Label:  Quick \nLabel:  test ", app.Screen);
				Assert.Contains("Label:  Escape \nLabel:  Tabata", app.Screen);
				// Loading the list has already placed both media files in FileDownloader, keyed by
				// their full server URLs.
				var files = MainThread.Invoke(() => Resolver.Resolve<FileDownloader>().Files.Keys.ToList());
				Assert.Contains(app.Server.Url + "media/9.wav", files);
				Assert.Contains(app.Server.Url + "media/9.mp4", files);

				app.Phone.Tap(" Quick ");
				app.Phone.Tap("START");
				Assert.Contains("EscapeWorkoutPage", app.Screen);
				app.Phone.Tap("ADD");
				Assert.Contains("ModernSongsPage \"MODIFY MUSIC\"", app.Screen);
				app.Phone.Tap("Morning Run");
				var songs = (global::App.Platform.Forms.Pages.Music.ModernSongsPage)app.Phone.CurrentPage;
				app.Phone.Tap("DONE");
				// The songs page was captured before the DONE tap, and its DONE command is also
				// run directly on the main thread.
				MainThread.Invoke(() => songs.DoneButton.Command.Execute(null));
				app.Phone.Tap("START");
				// The cue, shown under the file name of its cached download, and the chosen song
				// both show as playing.
				Assert.Contains("! Playing " + System.IO.Path.GetFileName(MainThread.Invoke(() => Resolver.Resolve<FileDownloader>().Files[app.Server.Url + "media/9.wav"].Path)), app.Screen);
				Assert.Contains("! Playing Morning Run.wav", app.Screen);
				// Until polls for up to twenty seconds for the end label; by then no player is
				// shown.
				app.Until("Label: END.");
				Assert.DoesNotContain("! Playing", app.Screen);
				var workout = (EscapeWorkoutPage)app.Phone.CurrentPage;
				// Starting again on the finished page puts the video into Playing, which is read
				// back in the same main-thread call.
				Assert.Equal(global::App.Platform.Forms.Controls.VideoView.PlaybackState.Playing, MainThread.Invoke(() =>
				{
					workout.StartButton.Command.Execute(null);
					return workout.VideoView.VideoView.State;
				}));
				// The finished workout is counted once in the rate-me settings.
				Assert.Equal(1, MainThread.Invoke(() => RateMeSettings.Instance()).Result.WorkoutCount);
			}
		}
	}
}
