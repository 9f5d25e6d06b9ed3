/*
 * Signs in on My media or My workouts and drives them through the phone. The tests check screen
 * text, the stats records sent to the server and the file names collected in MediaPlayer.Started.
 * The music tests pass a data directory to App.SignedIn holding WAV files built by
 * Phone.SilentWav, so each track's length is known. The last test drives WorkoutPlayer by hand: it
 * wires every event to append to a list, calls Start, then calls Tick repeatedly, and compares the
 * list with the expected firing order.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using App.Platform.Utils;
using global::Member.Base;
using Member.Base.Models.Settings;
using Exercise = global::Member.Base.Api.Models.Serialize.Excercise.Show;
using Workout = global::Member.Base.Api.Models.Serialize.Workout.Show;
using Xamarin.Forms.Platform.Android;
using XLabs.Ioc;
using Xunit;
using MediaPlayer = Android.Media.MediaPlayer;

namespace Member.Tests.Jobs
{
	/// <summary>My media, My workouts, a workout's run with its sounds and music, and the timing engine.</summary>
	public class WorkoutTests
	{
		[Fact]
		public void MediaAreSearchedAndOpenAsAPageOrADocument()
		{
			using (var app = App.SignedIn("My media"))
			{
				// The first row's title is followed by its empty star button, so each row carries
				// its star state.
				Assert.Contains("Label: Meet the trainers\nButton [] #Empty Star Button\nRow:\nLabel: Stretching basics", app.Screen);
				app.Phone.Type("Search media", "zzz");
				Assert.DoesNotContain("Row:", app.Screen);
				app.Phone.Type("Search media", "");

				app.Phone.Tap("Meet the trainers");
				Assert.Contains("AnnouncementPage", app.Screen);
				Assert.Contains("Label: Meet the trainers\nWeb:  [frame http://www.youtube.com/embed/trainers1]\nLabel: Our team introduces itself.", app.Screen);
				app.Phone.Back();

				app.Phone.Tap("Timetable changes");
				Assert.Contains("PreviewPage \"Timetable changes\"\nWeb: https://docs.google.com/viewer?url=https%3A%2F%2Fexample.com%2Ftimetable.pdf", app.Screen);
				// Skip(1) drops the sign-in record. Each remaining record becomes
				// feature/operation/first item id, for example announcements/view/3.
				var ticks = app.Server.Store.Stats.Skip(1).Select(t => (string)t["feature_name"] + "/" + (string)t["operation_name"] + "/" + (long)t["data_items"][0]["id"]);
				// Opening the page-type item logs one view, and opening the document logs a view
				// and then a play.
				Assert.Equal(new[] { "announcements/view/3", "announcements/view/2", "announcements/play/2" }, ticks);

				// A tap that failed while the server was away doesn't stop the next one.
				app.Phone.Back();
				// The tap made while the server is down must not block the next tap.
				app.Server.Unavailable = true;
				app.Phone.Tap("Timetable changes");
				app.Server.Unavailable = false;
				app.Phone.Tap("Timetable changes");
				Assert.Contains("PreviewPage \"Timetable changes\"", app.Screen);
			}
		}

		[Fact]
		public void AWorkoutsOverviewCountsItsExercisesAndKeepsItsSettings()
		{
			using (var app = App.SignedIn("My workouts"))
			{
				// The empty star filters to starred workouts, of which there are none here; the
				// filled star turns the filter off.
				app.Phone.Tap("Empty Toolbar Star Button");
				Assert.DoesNotContain("Row:", app.Screen);
				app.Phone.Tap("Filled Toolbar Star Button");

				app.Phone.Tap("Leg Day");
				// A workout with no exercises totals 00:00:00 and counts 00.
				Assert.Contains("Label: 00:00:00\nLabel: Leg Day\nLabel: TOTAL WORKOUT DURATION\nLabel: PREVIEW\nLabel: 00\nLabel: EXERCISES\nLabel: ADD\nLabel: MUSIC TRACKS\nButton [START]", app.Screen);
				app.Phone.Back();
				app.Phone.Tap("Core Blast");
				// Core Blast totals 21 seconds over three exercises.
				Assert.Contains("Label: 00:00:21\nLabel: Core Blast\nLabel: TOTAL WORKOUT DURATION\nLabel: PREVIEW\nLabel: 03", app.Screen);
				// Settings for workout 1 must exist with an Id once the overviews have been
				// opened; Result blocks until the lookup is done.
				var settings = MainThread.Invoke(() => WorkoutSettings.ForWorkout(1)).Result;
				Assert.NotNull(settings.Id);
			}
		}

		[Fact]
		public void ExercisesArePreviewedWithTheRowsOfTheirKind()
		{
			using (var app = App.SignedIn("My workouts"))
			{
				app.Phone.Tap("Core Blast");
				app.Phone.Tap("EXERCISES");
				app.Phone.Tap("Plank");
				Assert.Contains("Web:  [frame http://www.youtube.com/embed/ex1]", app.Screen);
				Assert.Contains("Label: TIME:\nLabel: 00:05", app.Screen);
				Assert.Contains("Label: Plank\nLabel: Keep your back straight.", app.Screen);
				app.Phone.Back();
				app.Phone.Tap("Crunches");
				// A tabata-style exercise lists prep, work and rest times with sessions and
				// cycles.
				Assert.Contains("Label: PREP TIME:\nLabel: 00:02\nLabel: WORK TIME:\nLabel: 00:03\nLabel: REST TIME:\nLabel: 00:02\nLabel: SESSIONS:\nLabel: 1\nLabel: CYCLES:\nLabel: 2", app.Screen);
				app.Phone.Back();
				app.Phone.Tap("Dumbbell rows");
				// A sets-and-reps exercise has no video frame, only its sets, reps and weight.
				Assert.DoesNotContain("Web:", app.Screen);
				Assert.Contains("Label: SETS:\nLabel: 3\nLabel: REPS:\nLabel: 10\nLabel: WEIGHT:\nLabel: 12 kg", app.Screen);
			}
		}

		[Fact]
		public void AWorkoutRunsWithItsCuesPausesSkipsAndStopsWhenTheAppIsLeft()
		{
			using (var app = App.SignedIn("My workouts"))
			{
				var cue = app.Server.Url + "media/1.wav";
				// The cue sound is downloaded first so that its cached file name is known; it must
				// be the first sound played.
				var cached = MainThread.Invoke(() => Resolver.Resolve<FileDownloader>().DownloadFile(cue)).Result;
				app.Phone.Tap("Core Blast");
				// Earlier plays are cleared under the same lock that guards the list, so only this
				// run's sounds are compared.
				lock (MediaPlayer.Started) MediaPlayer.Started.Clear();
				app.Phone.Tap("START");
				// The regex allows 4 or 5 seconds left on the 5-second plank, since the screen may
				// be read after the first tick.
				Assert.Matches("Label: 00:0[45]\nLabel: Plank\nLabel: WORKOUT\nLabel: NEXT: Crunches", app.Screen);
				Assert.Equal("workouts/play", (string)app.Server.Store.Stats.Last()["feature_name"] + "/" + (string)app.Server.Store.Stats.Last()["operation_name"]);
				// Until waits for the pattern, here the timer reaching 2 or 3.
				app.Until("Label: 00:0[23]\nLabel: Plank");

				app.Phone.Tap("PAUSE");
				// Skipping while paused moves to the next exercise in standby instead of running
				// it.
				app.Phone.Tap("NextExerciseButton");
				Assert.Contains("Label: Crunches\nLabel: STANDBY", app.Screen);
				var paused = app.StillScreen;
				app.Phone.Wait(1.5);
				// A screen read 1.5 seconds later must be identical, which shows the clock is
				// stopped while paused.
				Assert.Equal(paused, app.StillScreen);
				app.Phone.Tap("RESUME");
				app.Until("Label: Crunches\nLabel: WORKOUT");

				// Leaving the app stops the run and returns to the overview's START button.
				app.Phone.Home();
				Assert.Contains("Button [START]", app.Screen);
				var played = MediaPlayer.Started.Select(System.IO.Path.GetFileName).ToList();
				Assert.Equal(System.IO.Path.GetFileName(cached), played.First());
				Assert.Contains("WorkoutSeconds.mp3", played);
				Assert.Contains("Start.mp3", played);
			}
		}

		[Fact]
		public void PickedSongsPlayWithTheWorkoutAndCancelKeepsThem()
		{
			using (var app = App.SignedIn("My workouts"))
			{
				app.Phone.Tap("Core Blast");
				app.Phone.Tap("MUSIC TRACKS");
				Assert.Contains("Label: PICK SONGS", app.Screen);
				app.Phone.Tap("Morning Run");
				app.Phone.Tap("DONE");
				Assert.Contains("Label: 1\nLabel: MUSIC TRACKS", app.Screen);

				app.Phone.Tap("MUSIC TRACKS");
				app.Phone.Tap("Power Up");
				app.Phone.Tap("CANCEL");
				Assert.Contains("Label: 1\nLabel: MUSIC TRACKS", app.Screen);

				// DONE and CANCEL tapped together: the first one gives the pick.
				app.Phone.Tap("MUSIC TRACKS");
				app.Phone.Tap("Power Up");
				// The buttons are collected on the main thread, and both clicks are then sent in a
				// single main-thread call.
				var buttons = MainThread.Invoke(() => Phone.Phone.Elements(app.Phone.CurrentPage).OfType<Xamarin.Forms.Button>().ToList());
				MainThread.Invoke(() =>
				{
					((Xamarin.Forms.IButtonController)buttons.Single(b => b.Text == "DONE")).SendClicked();
					((Xamarin.Forms.IButtonController)buttons.Single(b => b.Text == "CANCEL")).SendClicked();
				});
				app.Phone.Settle();
				// A count of 2 means DONE's pick was kept and CANCEL did not undo it.
				Assert.Contains("Label: 2\nLabel: MUSIC TRACKS", app.Screen);

				app.Phone.Tap("START");
				Assert.Contains("! Playing Morning Run.wav", app.Screen);
				app.Phone.Tap("PAUSE");
				// Pausing the workout stops the song, resuming plays it again, and STOP ends it
				// without an error.
				Assert.DoesNotContain("! Playing Morning Run.wav", app.Screen);
				app.Phone.Tap("RESUME");
				Assert.Contains("! Playing Morning Run.wav", app.Screen);
				app.Phone.Tap("STOP");
				Assert.DoesNotContain("! Playing Morning Run.wav", app.Screen);
				Assert.DoesNotContain("! Error", app.Screen);
			}
		}

		[Fact]
		public void TwoPickedSongsPlayOneAfterTheOtherEachForItsLength()
		{
			// Silent WAVs of 2 and 60 seconds go into the data's music folder. The 60-second one
			// outlasts the test, so only the switch from the first is observed.
			var data = Path.Combine(Path.GetTempPath(), "member-phone-" + Guid.NewGuid().ToString("N"));
			var music = Directory.CreateDirectory(Path.Combine(data, "music")).FullName;
			File.WriteAllBytes(Path.Combine(music, "Intro.wav"), Phone.Phone.SilentWav(2));
			File.WriteAllBytes(Path.Combine(music, "Outro.wav"), Phone.Phone.SilentWav(60));
			using (var app = App.SignedIn("My workouts", data))
			{
				app.Phone.Tap("Core Blast");
				app.Phone.Tap("MUSIC TRACKS");
				app.Phone.Tap("Intro");
				app.Phone.Tap("Outro");
				app.Phone.Tap("DONE");
				var started = DateTime.UtcNow;
				app.Phone.Tap("START");
				Assert.Contains("! Playing Intro.wav", app.Screen);
				// Until returns the screen once Outro plays. Intro must be gone by then, and at
				// least its 2 seconds must have passed since START.
				Assert.DoesNotContain("! Playing Intro.wav", app.Until("! Playing Outro.wav"));
				Assert.True(DateTime.UtcNow - started >= TimeSpan.FromSeconds(2));
			}
		}

		[Fact]
		public void TheEngineRunsPhasesAndSecondsInOrder()
		{
			var events = new List<string>();
			// A Time exercise with 2 seconds of work over 3 cycles, then a Tabata exercise with 1
			// second each of prepare, work and rest over 2 cycles.
			var player = new WorkoutPlayer(new Workout
			{
				Excercises = new List<Exercise>
				{
					new Exercise { Kind = Exercise.KindEnum.Time, Prepare = 0, Work = 2, Rest = 0, Cycles = 3, Sessions = 1 },
					new Exercise { Kind = Exercise.KindEnum.Tabata, Prepare = 1, Work = 1, Rest = 1, Cycles = 2, Sessions = 1 },
				},
			});
			player.OnExerciseStart += index => events.Add("exercise " + index);
			player.OnPrepare += (session, cycle) => events.Add($"prepare {session}/{cycle}");
			player.OnWork += (session, cycle) => events.Add($"work {session}/{cycle}");
			player.OnRest += (session, cycle) => events.Add($"rest {session}/{cycle}");
			player.OnPrepareTick += seconds => events.Add("p" + seconds);
			player.OnWorkTick += seconds => events.Add("w" + seconds);
			player.OnRestTick += seconds => events.Add("r" + seconds);
			player.OnDone += () => events.Add("done");

			player.Start();
			// 7 = 2 for the Time exercise, whose work counts once and not per cycle, plus 5 for
			// the Tabata one: 1 prepare + 2 × (1 work + 1 rest).
			Assert.Equal(2 + 5, player.TimeRemaining);
			// Eight ticks carry the run past its seven seconds, so done is reached.
			for (var i = 0; i < 8; i++)
			{
				player.Tick();
			}

			// Prepare reports cycle 0, while work and rest report 1-based cycles. Zero-second
			// phases, the Time exercise's prepare and rest, fire no event.
			Assert.Equal(new[]
			{
				"exercise 0", "work 1/1", "w2", "w1",
				"exercise 1", "prepare 1/0", "p1", "work 1/1", "w1", "rest 1/1", "r1", "work 1/2", "w1", "rest 1/2", "r1", "done",
			}, events);
		}
	}
}
