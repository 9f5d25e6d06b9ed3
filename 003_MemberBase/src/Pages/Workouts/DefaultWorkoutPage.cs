/*
 * Builds the workout screen once the page has loaded and sizes its parts from the page's width and
 * aspect ratio. It wires the timer, exercise and plate controls to the base page's workout
 * actions. After the layout is built, it loads the workout's saved settings asynchronously. On the
 * main thread it then fills in the title, the total time, the exercise count and the track plate,
 * and it creates a looping music queue except on a simulator. For each workout player it
 * subscribes the child views and adds callbacks: the plate row swaps for the video area on start
 * and swaps back on stop or done, and each exercise's loop video is played, paused or stopped.
 */
using System;
using App.Platform.Forms.Controls;
using App.Platform.Ioc.SimpleAdvancedInjector;
using Member.Base.Api.Controllers.Media;
using Member.Base.Api.Models.Serialize.Workout;
using Member.Base.Api.Models.Workouts.Show;
using Member.Base.Commands;
using Member.Base.Models.Settings;
using NodaTime;
using Xamarin.Forms;
using XLabs.Ioc;
using XLabs.Platform.Device;
using XLabs.Platform.Services.Media;
using Member.Base.Pages.Workouts.DefaultWorkoutPageSupport;
using IDevice = App.Platform.Utils.IDevice;
using IMusicPlayer = App.Platform.Media.Audio.IMusicPlayer;

namespace Member.Base.Pages.Workouts
{
	public class DefaultWorkoutPage : WorkoutPage
	{
		public DefaultWorkoutPage() : base()
		{
		}

		public TabataTimerField TabataTimerField { get; set; }

		public WorkoutExcerciseField WorkoutExcerciseField { get; set; }

		public TracksPlate TracksPlate { get; set; }

		public ExercisesPlate ExercisesPlate { get; set; }

		public TimerButtons TimerButtons { get; set; }

		public ActivityIndicator LoadingIndicator { get; set; }

		public StackLayout PlateStackLayout { get; set; }

		public VideoView VideoView { get; set; }

		public StackLayout VideoViewStackLayout { get; set; }

		protected override void SetupUI()
		{
			base.SetupUI();
			// A height-to-width ratio below 1.5 counts as wide: 900 by 640 gives about 1.41
			// (wide), while 960 by 640 gives exactly 1.5 (narrow). With a zero width, the double
			// division yields infinity or NaN, and both compare false, so the narrow branch is
			// taken.
			var isWide = Height / Width < 1.5;

			TabataTimerField = new TabataTimerField();
			WorkoutExcerciseField = new WorkoutExcerciseField();
			// Both plates get 0.9 of the width on wide pages and 1.1 otherwise, so a 320-wide
			// narrow page gives each plate 352.
			TracksPlate = new TracksPlate(Width * (isWide ? 0.9 : 1.1));
			ExercisesPlate = new ExercisesPlate(Width * (isWide ? 0.9 : 1.1));
			TimerButtons = new TimerButtons();

			PlateStackLayout = new StackLayout {
				Orientation = StackOrientation.Horizontal,
				Children = {
					ExercisesPlate,
					TracksPlate
				}
			};

			VideoView = new VideoView();
			VideoViewStackLayout = new StackLayout {
				Children = { VideoView },
				IsVisible = false
			};

			Content = new StackLayout {
				Children = {
					new StackLayout {
						// The timer area takes half the width less a margin: a 640-wide wide page
						// gives 320 - 40 = 280, and a 320-wide narrow page gives 160 - 10 = 150.
						HeightRequest = 0.5 * Width - (isWide ? 40 : 10),
						Children = {
							TabataTimerField
						},
					},
					WorkoutExcerciseField,
					PlateStackLayout,
					VideoViewStackLayout,
					TimerButtons,
				}
			};

			// Only wide pages get this class id on the root layout; nothing in this file reads it.
			if (isWide)
			{
				(Content as StackLayout).ClassId = "Aspect3to2";
			}

			(Content as StackLayout).LayoutChanged += (sender, e) => {
				var stackLayout = Content as StackLayout;
				// Keeps the video at 16:9 of the layout's inner width: a 360 width with 10 padding
				// on each side gives 340 / 16 * 9 = 191.25. The container copies the height so the
				// hidden area already has the right size when shown.
				VideoView.HeightRequest = (stackLayout.Width - stackLayout.Padding.Left - stackLayout.Padding.Right) / 16 * 9;
				VideoViewStackLayout.HeightRequest = VideoView.HeightRequest;
			};

			TimerButtons.StartButton.Command = new Command(StartWorkout);
			TimerButtons.PauseButton.Command = new Command(PauseWorkout);
			TimerButtons.ResumeButton.Command = new Command(ResumeWorkout);
			TimerButtons.StopButton.Command = new Command(StopWorkout);
			WorkoutExcerciseField.PrevExerciseButton.Command = new Command(PrevExercise);
			WorkoutExcerciseField.NextExerciseButton.Command = new Command(NextExercise);
			TracksPlate.GestureRecognizer.Command = new Command(async (sender) => {
				await OnPickMusicTracksClicked();
			});
			// Tapping the exercises plate pushes a preview page that is handed this page's Model.
			ExercisesPlate.GestureRecognizer.Command = new PushNavigationCommand<PreviewExercisesPage>(Navigation, page => {
				page.Model = Model;
			});

			TabataTimerField.ForceLayout();
		}

		protected override void OnPageLoaded()
		{
			// SetupUI reads Width and Height, so the sizing depends on the values the page has at
			// this point.
			SetupUI();

			// ContinueWith runs off the UI thread, so all view changes are marshalled to the main
			// thread. task.Result rethrows if loading the settings failed.
			WorkoutSettings.ForWorkout(Model.Id).ContinueWith(task => {
				Device.BeginInvokeOnMainThread(() => {
					TracksPlate.UpdateView(task.Result);
					TabataTimerField.WorkoutTitle.Text = Model.Title;
					TabataTimerField.SetTime(Model.TotalTime, true);
					ExercisesPlate.ExercisesLabel.Text = Model.Excercises.Count.ToString("00");
					TabataTimerField.ForceLayout();
					TracksPlate.ForceLayout();
					ExercisesPlate.ForceLayout();
					TimerButtons.DirtyHack();
					// On a simulator no music queue is created here.
					if (!Resolver.Resolve<IDevice>().IsSimulator())
					{
						MediaQueue = Resolver.Resolve<IMusicPlayer>().CreateQueueFromLibraryItems(task.Result.SongIds);
						MediaQueue.Loop = true;
					}
				});
			});
		}

		/// <summary>
		/// Handlers are added with += and never removed here, so calling this twice for one player
		/// would run each one twice.
		/// </summary>
		protected override void SubscribeToWorkoutPlayerEvents(WorkoutPlayer workoutPlayer)
		{
			TabataTimerField.SubscribeToEvents(workoutPlayer);
			TimerButtons.SubscribeToEvents(workoutPlayer);
			WorkoutExcerciseField.SubscribeToEvents(workoutPlayer);

			SetupWorkoutSounds(workoutPlayer);
			SetupWorkoutVideoCallbacks(workoutPlayer);
			SetupWorkoutMusicCallbacks(workoutPlayer);
			SetupWorkoutUICallbacks(workoutPlayer);
		}

		protected void SetupWorkoutVideoCallbacks(WorkoutPlayer workoutPlayer)
		{
			// The index from the player selects the matching entry in Model.Excercises. If that
			// entry has no loop video URL, the video is hidden and stopped.
			workoutPlayer.OnExerciseStart += async (int index) => {
				var fileUrl = Model.Excercises[index].LoopVideo.FileUrl;

				if (fileUrl != null)
				{
					await VideoView.PlayAsync(fileUrl);
					VideoView.IsVisible = true;
					// The player may have been paused while the video was starting, so the video
					// is paused again to match it.
					if (workoutPlayer.IsPaused)
					{
						await VideoView.PauseAsync();
					}
				}
				else
				{
					VideoView.IsVisible = false;
					await VideoView.StopAsync();
				}
			};

			workoutPlayer.OnStop += () => {
				// The stop, pause, resume and done handlers start the video calls without awaiting
				// them.
				VideoView.StopAsync();
			};

			workoutPlayer.OnPause += () => {
				VideoView.PauseAsync();
			};

			workoutPlayer.OnResume += () => {
				VideoView.ResumeAsync();
			};

			workoutPlayer.OnDone += () => {
				VideoView.StopAsync();
			};
		}

		protected void SetupWorkoutUICallbacks(WorkoutPlayer workoutPlayer)
		{
			VideoView.ConfigureAsync(true).ContinueWith(result => {
			});

			// Start hides the plates and shows the video area; stop and done reverse this, and
			// pause changes neither.
			workoutPlayer.OnStart += () => {
				PlateStackLayout.IsVisible = false;
				VideoViewStackLayout.IsVisible = true;
				TimerButtons.DirtyHack();
			};

			workoutPlayer.OnStop += () => {
				PlateStackLayout.IsVisible = true;
				VideoViewStackLayout.IsVisible = false;
				TimerButtons.DirtyHack();
			};

			workoutPlayer.OnPause += () => {
			};

			workoutPlayer.OnDone += () => {
				PlateStackLayout.IsVisible = true;
				VideoViewStackLayout.IsVisible = false;
				TimerButtons.DirtyHack();
			};
		}
	}
}
