/*
 * Builds and drives a workout screen: a video area on top, an exercise-info strip, and a bottom
 * panel with an octagon of SVG cells that shows the workout's minutes before start and its
 * progress while running. SetupControls creates the views and SetupLayout places them with
 * parent-relative constraints. The page-loading hooks then fill the views from Model and the
 * stored workout settings. While a workout runs, handlers attached to WorkoutPlayer events switch
 * visibility, timer and phase text, octagon colors and the looping exercise video. The views,
 * fontScale, currentExerciseVideo and the single OctagonProgressbarSvg graphic are shared state
 * that these handlers and the layout callbacks read and change in place.
 */
using System;
using System.Linq;
using System.Threading.Tasks;
using Member.Base.Api.Models.Serialize;
using Member.Base.Api.Models.Serialize.Excercise;
using Member.Base.Commands;
using Member.Base.Models;
using Member.Base.Models.Settings;
using Member.Base.Views;
using NGraphics.Custom;
using NGraphics.Custom.Interfaces;
using NGraphics.Custom.Models;
using NGraphics.Custom.Models.Brushes;
using NGraphics.Custom.Models.Elements;
using NodaTime;
using Xamarin.Forms;
using Expression = System.Linq.Expressions.Expression;
using Color = NGraphics.Custom.Models.Color;
using Element = NGraphics.Custom.Models.Elements.Element;

using App.Platform.Forms.FSS;
using App.Platform.Forms;
using App.Platform.Media.Audio;
using App.Platform.Utils;
using App.Platform.Media.Music;
using XLabs.Ioc;

namespace Member.Base.Pages.Workouts
{
	public partial class EscapeWorkoutPage : WorkoutPage
	{
		protected const double padding = 10;
		protected const double buttonSize = 90;
		protected const double smallButtonSize = 54;
		protected const double nextExerciseLabelHeight = 30;
		/// <summary>
		/// Largest octagon edge; OctagonSize shrinks below this on short panels, and the ratio to
		/// it becomes fontScale.
		/// </summary>
		protected const double defaultOctagonSize = 220;
		protected const double startButtonSize = 176;
		protected const double clockSize = 54;
		/// <summary>
		/// Height kept free under the octagon; it is subtracted before centering the octagon and
		/// the views that sit on it.
		/// </summary>
		protected const double octagonBottomPadding = 105;

		/// <summary>
		/// Written as a side effect of OctagonSize during layout and read by
		/// RescaleButtonsAccordingToOctagon, so a rescale sees the scale from the most recent
		/// layout pass.
		/// </summary>
		protected double fontScale = 1;
		/// <summary>
		/// Index of the exercise whose video is loaded; -1 means none, so the next
		/// ShowVideoForExercise call always loads.
		/// </summary>
		protected int currentExerciseVideo = -1;

		/// <summary>
		/// One graphic whose cells are recolored in place by the UpdateOctagon methods and then
		/// handed back to OctagonProgressbar.Source.
		/// </summary>
		public Graphic OctagonProgressbarSvg { get; set; }

		public SmartVideoView VideoView { get ; set; }
		public StackLayout VideoViewStackLayout{ get; set; }
		public Image NoVideoLogoImage{ get; set; }
		public RelativeLayout ExerciseInfoLayout { get; set; }
		public Button PreviewExercisesButton { get; set; }
		public Button SelectTracksButton { get; set; }
		public SvgView OctagonProgressbar{ get; set; }
		public Button StartButton{ get; set; }
		public Button PauseButton{ get; set; }
		public Button ResumeButton{ get; set; }
		public Button StopButton{ get; set; }
		public Button ExerciseInfoButton{ get; set; }

		public Label CurrentExerciseLabel{ get; set; }
		public Label NextExerciseLabel{ get; set; }
		public StackLayout LabelsLayout{ get; set; }
		public EscapeTitleLabel TitleLabel{ get; set; }
		public Label SubtitleLabel{ get; set; }
		public Label DescriptionLabel{ get; set; }
		public Label TimerLabel{ get; set; }
		public Label EndLabel { get; set; }
		public Label ExerciseSectionLabel{ get; set; }
		public Label TimeRemainingLabel{ get; set; }
		public RelativeLayout BottomLayout{ get; set; }
		public Label ClockLabel{ get; set; }
		public Image ClockImage{ get; set; }
		public Button PrevExerciseButton{ get; set; }
		public Button NextExerciseButton{ get; set; }

		protected override void SetupControls()
		{
			base.SetupControls();

			// VideoView must be built before SetupExerciseInfoLayout runs, because
			// ExerciseInfoButton reuses this view's click command.
			VideoView = new SmartVideoView()
			{
				Autoplay = true,
				VideoViewClickCommand = new Command(() =>
				{
					// Tapping the video switches its Url to the current exercise's PlayerUrl and
					// then pauses the workout through PauseWorkout.
					VideoView.Url = Model.Excercises[workoutPlayer.CurrentExerciseIndex].LoopVideo.PlayerUrl;
					PauseWorkout();
				})
			};
				
			NoVideoLogoImage = new Image { ClassId = "NoVideoLogoImage" };

			TitleLabel = new EscapeTitleLabel();
			SubtitleLabel = new Label { ClassId = "Subtitle" };
			DescriptionLabel = new Label { ClassId = "Description" };
			// Title, subtitle and description stack over the video area; UpdateUIVisibility shows
			// them only while the workout is stopped.
			LabelsLayout = new StackLayout() {
				ClassId = "Text",
				Children = { TitleLabel, SubtitleLabel, DescriptionLabel }
			};

			VideoViewStackLayout = new StackLayout ()
			{
				Children = 
				{
					VideoView,
					NoVideoLogoImage,
					LabelsLayout
				}
			};

			ExerciseInfoLayout = SetupExerciseInfoLayout();

			// Loaded once here; UpdateOctagonStart and the other octagon methods dereference this
			// graphic, so they depend on SetupControls having run first.
			OctagonProgressbarSvg = Resolver.Resolve<ISvgImageProvider>().LoadSvgFromResource("Images/OctagonProgressbar.svg");
			OctagonProgressbar = new SvgView {
				ClassId = "OctagonProgressbar",
				Source = OctagonProgressbarSvg,
				BackgroundColor = Xamarin.Forms.Color.Transparent,
				Aspect = Aspect.AspectFit,
				HasShadow = false,
			};

			PreviewExercisesButton = new Button {
				ClassId = "PreviewExercises",
				Command = new PushNavigationCommand<PreviewExercisesPage>(Navigation, page => {
					page.Model = Model;
				}),
			};

			SelectTracksButton = new Button {
				ClassId = "SelectTracks",
				Command = new Command(async sender => await OnPickMusicTracksClicked()),
			};

			StartButton = new Button {
				Text = Localization.WorkoutPage.StartButton,
				ClassId = "Start",
				Command = new Command(StartWorkout),
			};

			PauseButton = new Button {
				Text = Localization.WorkoutPage.PauseButton,
				ClassId = "Pause",
				Command = new Command(PauseWorkout),
			};

			ResumeButton = new Button {
				Text = Localization.WorkoutPage.ResumeButton,
				ClassId = "Resume",
				Command = new Command(ResumeWorkout),
			};

			StopButton = new Button {
				Text = Localization.WorkoutPage.StopButton,
				ClassId = "Reset",
				Command = new Command(StopWorkout),
			};

			PrevExerciseButton = new Button {
				ClassId = "PrevExercise",
				Text = Localization.WorkoutPage.PrevExerciseButton,
				Command = new Command(PrevExercise),
			};

			NextExerciseButton = new Button {
				ClassId = "NextExercise",
				Text = Localization.WorkoutPage.NextExerciseButton,
				Command = new Command(NextExercise),
			};

			NextExerciseLabel = new Label { ClassId = "NextExercise" };
			ExerciseSectionLabel = new Label { ClassId = "ExerciseSection" };
			TimerLabel = new Label { ClassId = "Timer" };
			// Stays hidden until OnDone makes it visible, since UpdateUIVisibility always hides
			// it.
			EndLabel = new Label { ClassId = "End", Text = "END." };
			TimeRemainingLabel = new Label { ClassId = "TimeRemaining" };
			ClockLabel = new Label { ClassId = "Clock" };
			ClockImage = new Image { ClassId = "Clock" };
		}

		protected RelativeLayout SetupExerciseInfoLayout()
		{
			CurrentExerciseLabel = new Label { ClassId = "CurrentExercise" };

			// Hidden until a workout runs; it runs the same command as tapping the video.
			ExerciseInfoButton = new Button { ClassId = "ExerciseInfo", IsVisible = false, Command = VideoView.VideoViewClickCommand };
			// This local 3 shadows the class padding constant of 10 inside the constraints below.
			int padding = 3;
			var relativeLayout = new RelativeLayout { ClassId = "ExerciseInfo" };
			relativeLayout.Children.Add(
				CurrentExerciseLabel,
				Constraint.RelativeToParent(parent => 0),
				Constraint.RelativeToParent(parent => 0),
				Constraint.RelativeToParent(parent => parent.Width),
				Constraint.RelativeToParent(parent => parent.Height)
			);
			// The button is a square inset 3 on each side at the right edge. With the strip height
			// of 25 set in SetupLayout, its side is 25 - 6 = 19, x is Width - 19 - 3, and y is 3.
			relativeLayout.Children.Add(
				ExerciseInfoButton,
				Constraint.RelativeToParent(
					parent => parent.Width - (parent.Height - 2 * padding) - padding
				),
				Constraint.RelativeToParent(
					parent => padding
				),
				Constraint.RelativeToParent(
					parent => parent.Height - 2 * padding
				),
				Constraint.RelativeToParent(
					parent => parent.Height - 2 * padding
				)
			);

			return relativeLayout;
		}

		/// <summary>
		/// Clamps the octagon to the height left after octagonBottomPadding and records the scale.
		/// For a panel 300 high, size = min(220, 195) = 195 and fontScale = 195 / 220 ≈ 0.886.
		/// </summary>
		protected double OctagonSize(RelativeLayout parent)
		{
			var size = Math.Min(defaultOctagonSize, parent.Height - octagonBottomPadding);
			fontScale = size / defaultOctagonSize;
			return size;
		}

		/// <summary>
		/// All buttons placed this way share one 90-square frame at the bottom left, just above the
		/// next-exercise label; UpdateUIVisibility keeps only one of them visible at a time.
		/// </summary>
		protected void AddLeftButton(RelativeLayout relativeLayout, Button button)
		{
			relativeLayout.Children.Add(
				button,
			    Constraint.RelativeToParent(
					parent => padding
				),
				Constraint.RelativeToParent(
					parent => parent.Height - nextExerciseLabelHeight - buttonSize
				),
				Constraint.RelativeToParent(
					parent => buttonSize
				),
				Constraint.RelativeToParent(
					parent => buttonSize
				)
			);
		}

		/// <summary>
		/// The right-side counterpart of AddLeftButton: one shared frame whose x is Width - 10 -
		/// 90.
		/// </summary>
		protected void AddRightButton(RelativeLayout relativeLayout, Button button)
		{
			relativeLayout.Children.Add(
				button,
				Constraint.RelativeToParent(
					parent => parent.Width - padding - buttonSize
				),
				Constraint.RelativeToParent(
					parent => parent.Height - nextExerciseLabelHeight - buttonSize
				),
				Constraint.RelativeToParent(
					parent => buttonSize
				),
				Constraint.RelativeToParent(
					parent => buttonSize
				)
			);
		}

		protected RelativeLayout SetupBottomLayout()
		{
			var bottomLayout = new RelativeLayout
			{
				VerticalOptions = LayoutOptions.FillAndExpand,
				ClassId = "Bottom",
			};

			// A full-width strip of nextExerciseLabelHeight along the panel's bottom edge; the
			// button rows are measured up from its top.
			bottomLayout.Children.Add(
				NextExerciseLabel,
				Constraint.RelativeToParent(
					p => 0
				),
				Constraint.RelativeToParent(
					p => p.Height - nextExerciseLabelHeight
				),
				Constraint.RelativeToParent(
					p => p.Width
				),
				Constraint.RelativeToParent(
					p => nextExerciseLabelHeight
				)
			);

			// PreviewExercises is visible only when stopped, Pause only while running unpaused,
			// and Resume only while paused, so the shared frame never shows two of them.
			AddLeftButton(bottomLayout, PreviewExercisesButton);
			AddLeftButton(bottomLayout, PauseButton);
			AddLeftButton(bottomLayout, ResumeButton);

			// SelectTracks is visible only when stopped and Stop only when not stopped, so they
			// take turns in the right frame.
			AddRightButton(bottomLayout, SelectTracksButton);
			AddRightButton(bottomLayout, StopButton);
				
			// Returns an x-constraint for the small button at the given index, spreading the
			// leftover width into three equal gaps. For Width 375, the gap is (375 - 20 - 180 -
			// 108) / 3 ≈ 22.33, index 0 gets x ≈ 122.33 and index 1 gets x ≈ 198.67.
			Func<int, Func<RelativeLayout, double>> smallButtonX = index => {
				return parent => {
					// 20 - padding from button sides, 54 - believe it or not, size of button, 108 – two buttons
					var padding = (parent.Width - 20 - 2 * buttonSize - 2 * smallButtonSize) / 3;
					// buttonSize - size of next exercise button (when workout has not started)
					// 10 - padding from next exercise
					return buttonSize + 10 + padding + index * (padding + smallButtonSize);
				};
			};
				
			// The y value centers the 54-square button on the big buttons' vertical center, Height
			// - 30 - 45, by going up a further 27.
			bottomLayout.Children.Add(
				PrevExerciseButton,
				Constraint.RelativeToParent(
					smallButtonX(0)
				),
				Constraint.RelativeToParent(
					p => p.Height - nextExerciseLabelHeight - buttonSize / 2 - smallButtonSize / 2
				),
				Constraint.RelativeToParent(
					p => smallButtonSize
				),
				Constraint.RelativeToParent(
					p => smallButtonSize
				)
			);

			bottomLayout.Children.Add(
				NextExerciseButton,
				Constraint.RelativeToParent(
					smallButtonX(1)
				),
				Constraint.RelativeToParent(
					p => p.Height - nextExerciseLabelHeight - buttonSize / 2 - smallButtonSize / 2
				),
				Constraint.RelativeToParent(
					p => smallButtonSize
				),
				Constraint.RelativeToParent(
					p => smallButtonSize
				)
			);

			// Horizontally centered. clockSize and smallButtonSize are both 54, so the width
			// matches the centering term.
			bottomLayout.Children.Add(
				ClockImage,
				Constraint.RelativeToParent(
					p => 0.5 * (p.Width - clockSize)
				),
				Constraint.RelativeToParent(
					p => p.Height - nextExerciseLabelHeight - buttonSize / 2 - smallButtonSize / 2
				),
				Constraint.RelativeToParent(
					p => smallButtonSize
				),
				Constraint.RelativeToParent(
					p => smallButtonSize
				)
			);

			// Same frame as ClockImage, moved 3 down so the text sits over the image.
			bottomLayout.Children.Add(
				ClockLabel,
				Constraint.RelativeToParent(
					p => 0.5 * (p.Width - clockSize)
				),
				Constraint.RelativeToParent(
					p => p.Height - nextExerciseLabelHeight - buttonSize / 2 - smallButtonSize / 2 + 3
				),
				Constraint.RelativeToParent(
					p => smallButtonSize
				),
				Constraint.RelativeToParent(
					p => smallButtonSize
				)
			);

			// OctagonSize is evaluated in each constraint, so every layout pass also refreshes
			// fontScale. The y value centers the octagon in the height above octagonBottomPadding.
			bottomLayout.Children.Add(
				OctagonProgressbar,
				Constraint.RelativeToParent(
					p => 0.5 * (p.Width - OctagonSize(p))
				),
				Constraint.RelativeToParent(
					p => 0.5 * (p.Height - OctagonSize(p) - octagonBottomPadding)
				),
				Constraint.RelativeToParent(
					p => OctagonSize(p)
				),
				Constraint.RelativeToParent(
					p => OctagonSize(p)
				)
			);

			// TimerLabel, EndLabel and StartButton share one 176 square whose center matches the
			// octagon's center, 0.5 * (Height - 105) down, so they sit inside it. For example, y =
			// 0.5 * (H - 176 - 105) plus 88 equals 0.5 * (H - 105).
			bottomLayout.Children.Add(
				TimerLabel,
				Constraint.RelativeToParent(
					p => 0.5 * (p.Width - startButtonSize)
				),
				Constraint.RelativeToParent(
					p => 0.5 * (p.Height - startButtonSize - octagonBottomPadding)
				),
				Constraint.RelativeToParent(
					p => startButtonSize
				),
				Constraint.RelativeToParent(
					p => startButtonSize
				)
			);

			bottomLayout.Children.Add(
				EndLabel,
				Constraint.RelativeToParent(
					p => 0.5 * (p.Width - startButtonSize)
				),
				Constraint.RelativeToParent(
					p => 0.5 * (p.Height - startButtonSize - octagonBottomPadding)
				),
				Constraint.RelativeToParent(
					p => startButtonSize
				),
				Constraint.RelativeToParent(
					p => startButtonSize
				)
			);

			// The top edge lines up with the top of the start-button square; the height is fixed
			// at 88.
			bottomLayout.Children.Add(
				ExerciseSectionLabel,
				Constraint.RelativeToParent(
					p => 0
				),
				Constraint.RelativeToParent(
					p => 0.5 * (p.Height - startButtonSize - octagonBottomPadding)
				),
				Constraint.RelativeToParent(
					p => p.Width
				),
				Constraint.RelativeToParent(
					p => 88
				)
			);

			// The top edge starts on the octagon's horizontal center line, so this label fills the
			// lower half of the inner square.
			bottomLayout.Children.Add(
				TimeRemainingLabel,
				Constraint.RelativeToParent(
					p => 0
				),
				Constraint.RelativeToParent(
					p => 0.5 * (p.Height - octagonBottomPadding)
				),
				Constraint.RelativeToParent(
					p => p.Width
				),
				Constraint.RelativeToParent(
					p => 88
				)
			);

			// Added last among the overlapping views, so it sits above TimerLabel and EndLabel in
			// the shared frame.
			bottomLayout.Children.Add(
				StartButton,
				Constraint.RelativeToParent(
					p => 0.5 * (p.Width - startButtonSize)
				),
				Constraint.RelativeToParent(
					p => 0.5 * (p.Height - startButtonSize - octagonBottomPadding)
				),
				Constraint.RelativeToParent(
					p => startButtonSize
				),
				Constraint.RelativeToParent(
					p => startButtonSize
				)
			);

			return bottomLayout;
		}

		protected override void SetupLayout()
		{
			base.SetupLayout();

			BottomLayout = SetupBottomLayout();

			var contentLayout = new StackLayout();
			contentLayout.Children.Add(VideoViewStackLayout);
			contentLayout.Children.Add(ExerciseInfoLayout);
			contentLayout.Children.Add(BottomLayout);
			// Children stack in order: video area, the exercise-info strip, then the bottom panel
			// that takes the rest.
			Content = contentLayout;

			(Content as StackLayout).LayoutChanged += (sender, e) => {
				var parent = Content as StackLayout;

				// Keeps the video at 16:9 of the inner width; for example, a width of 360 with no
				// padding gives 360 / 16 * 9 = 202.5.
				VideoView.HeightRequest = (parent.Width - parent.Padding.Left - parent.Padding.Right) / 16 * 9;
				VideoViewStackLayout.HeightRequest = VideoView.HeightRequest;
				NoVideoLogoImage.HeightRequest = VideoView.HeightRequest;
				ExerciseInfoLayout.HeightRequest = 25;
				// The bottom panel gets whatever height remains after the video and the 25-high
				// strip; its constraints, and so OctagonSize, depend on this value.
				BottomLayout.HeightRequest = parent.Height - VideoViewStackLayout.HeightRequest - ExerciseInfoLayout.HeightRequest;
			};
		}

		/// <summary>
		/// Font sizes follow the current fontScale. With scale 0.886, the timer gets round(70 *
		/// 0.886) = 62, and the start button gets round(52 * 0.886) = 46 on the first platform
		/// argument or round(44 * 0.886) = 39 on the second.
		/// </summary>
		protected void RescaleButtonsAccordingToOctagon()
		{
			StartButton.FontSize = Math.Round(Device.OnPlatform<double>(52, 44, 0) * fontScale);
			TimerLabel.FontSize = Math.Round(70 * fontScale);
			EndLabel.FontSize = Math.Round(52 * fontScale);
		}

		protected override void OnPageLoading()
		{
			base.OnPageLoading();

			// A player is built and subscribed only so that Stop can be called on it. The field
			// stays set during Stop because UpdateUIVisibility and the other handlers read the
			// field, not the parameter; it is cleared afterwards.
			workoutPlayer = new WorkoutPlayer(null);
			SubscribeToWorkoutPlayerEvents(workoutPlayer);

			workoutPlayer.Stop();
			workoutPlayer = null;

			// Model may still be null here; UpdateOctagonStart then treats the workout as zero
			// minutes.
			UpdateOctagonStart();

			RescaleButtonsAccordingToOctagon();
		}

		protected override void OnPageLoaded()
		{
			base.OnPageLoaded();

			RescaleButtonsAccordingToOctagon();
			
			TitleLabel.Text = Model.Title;
			SubtitleLabel.Text = Model.SubTitle;
			DescriptionLabel.Text = Model.Description;


			// The clock shows the total time in minutes; a TotalTime of 1800 seconds shows 30.
			ClockLabel.Text = (Model.TotalTime / 60).ToString();
			ExerciseSectionLabel.Text = Model.Title;

			// The preview button's text is the number of exercises.
			PreviewExercisesButton.Text = Model.Excercises.Count.ToString();

			UpdateOctagonStart();

			// Settings arrive asynchronously. The continuation hops to the main thread because it
			// changes view text and assigns MediaQueue.
			WorkoutSettings.ForWorkout(Model.Id).ContinueWith(task => {
				Device.BeginInvokeOnMainThread(() => {
					var workoutSettings = task.Result;
					// With no saved songs the button reads ADD; otherwise it shows how many songs
					// are saved.
					if (workoutSettings.SongIds.Count() > 0) {
						SelectTracksButton.Text = workoutSettings.SongIds.Count().ToString();
					}
					else {
						SelectTracksButton.Text = "ADD";
					}

					// On a simulator no music queue is created, so MediaQueue keeps its previous
					// value.
					if (!Resolver.Resolve<IDevice>().IsSimulator()) {
						MediaQueue = Resolver.Resolve<IMusicPlayer>().CreateQueueFromLibraryItems(task.Result.SongIds);
						MediaQueue.Loop = true;
					}
				});
			});
		}

		/// <summary>
		/// Derives every control's visibility from the field workoutPlayer's IsStopped and
		/// IsPaused, so it must not run while the field is null.
		/// </summary>
		protected void UpdateUIVisibility()
		{
			LabelsLayout.IsVisible = workoutPlayer.IsStopped;
			VideoView.IsVisible = !workoutPlayer.IsStopped;
			// The logo is always hidden here. ShowVideoForExercise shows it again for exercises
			// without a video file.
			NoVideoLogoImage.IsVisible = false;
			ExerciseInfoButton.IsVisible = !workoutPlayer.IsStopped;
			StartButton.IsVisible = workoutPlayer.IsStopped;
			TimerLabel.IsVisible = !workoutPlayer.IsStopped;
			EndLabel.IsVisible = false;
			PreviewExercisesButton.IsVisible = workoutPlayer.IsStopped;
			SelectTracksButton.IsVisible = workoutPlayer.IsStopped;
			ResumeButton.IsVisible = !workoutPlayer.IsStopped && workoutPlayer.IsPaused;
			PauseButton.IsVisible = !workoutPlayer.IsStopped && !workoutPlayer.IsPaused;
			StopButton.IsVisible = !workoutPlayer.IsStopped;
			ClockLabel.IsVisible = workoutPlayer.IsStopped;
			ClockImage.IsVisible = workoutPlayer.IsStopped;
			PrevExerciseButton.IsVisible = !workoutPlayer.IsStopped;
			NextExerciseButton.IsVisible = !workoutPlayer.IsStopped;
		}

		/// <summary>
		/// The workoutPlayer parameter shadows the field, so these lambdas capture the player
		/// passed in. Events here and in the Setup methods called at the end each get several
		/// handlers.
		/// </summary>
		protected override void SubscribeToWorkoutPlayerEvents(WorkoutPlayer workoutPlayer)
		{
			workoutPlayer.OnStart += () => {
				UpdateUIVisibility();
			};

			workoutPlayer.OnPause += () => {
				UpdateUIVisibility();
			};

			workoutPlayer.OnResume += async () => {
				UpdateUIVisibility();
				await this.VideoView.ResumeNonWebViewPlayer();
			};

			// Resets the page to its idle state: stopped visibility, the octagon's minute cells,
			// blank exercise labels and the full total time.
			workoutPlayer.OnStop += () => {
				UpdateUIVisibility();
				UpdateOctagonStart();
				CurrentExerciseLabel.Text = string.Empty;
				NextExerciseLabel.Text = string.Empty;

				if (Model != null) {
					TimeRemainingLabel.Text = "TIME REMAINING: " + Duration.FromSeconds(Model.TotalTime).ToString("mm:ss", null);
				}
			};

			// After UpdateUIVisibility, this overrides the stopped layout: the start button and
			// timer are hidden and END. is shown. The octagon is first drawn full with progress 1
			// and then redrawn by UpdateOctagonEnd.
			workoutPlayer.OnDone += async () => {
				UpdateUIVisibility();
				UpdateOctagonProgressbar(1);

				CurrentExerciseLabel.Text = string.Empty;
				NextExerciseLabel.Text = string.Empty;
				TimeRemainingLabel.Text = "TIME REMAINING: " + "00:00";
				StartButton.IsVisible = false;
				TimerLabel.IsVisible = false;
				EndLabel.IsVisible = true;
				NextExerciseLabel.Text = "SELECT ANOTHER WORKOUT.";

				UpdateOctagonEnd();
				await Resolver.Resolve<RateMe>().EventWorkoutCompleted();
			};

			// Previous is enabled from the second exercise on. With 5 exercises, index 4 disables
			// Next and shows THIS IS YOUR LAST EXERCISE.
			workoutPlayer.OnExerciseStart += (index) => {
				CurrentExerciseLabel.Text = workoutPlayer.Workout.Excercises[index].Name;
				TimeRemainingLabel.Text = "TIME REMAINING: " + Duration.FromSeconds(workoutPlayer.TimeRemaining).ToString("mm:ss", null);

				PrevExerciseButton.IsEnabled = index > 0;
				NextExerciseButton.IsEnabled = index + 1 < workoutPlayer.Workout.Excercises.Count;
				if (index + 1 < workoutPlayer.Workout.Excercises.Count) {
					NextExerciseLabel.Text = "NEXT: " + workoutPlayer.Workout.Excercises[index + 1].Name;
				} else {
					NextExerciseLabel.Text = "THIS IS YOUR LAST EXERCISE";
				}
			};

			SetupTimerCallbacks(workoutPlayer);
			SetupWorkoutSounds(workoutPlayer);
			SetupWorkoutMusicCallbacks(workoutPlayer);
			SetupWorkoutVideoCallbacks(workoutPlayer);
		}

		/// <summary>
		/// Loads the loop video for an exercise, or shows the logo when the exercise has no file
		/// URL.
		/// </summary>
		protected async Task ShowVideoForExercise(int index)
		{
			// This guard skips reloading when the video for this index was already loaded ahead
			// during the previous exercise's final rest. Stop and done clear it, so the next start
			// loads its first video again.
			if (currentExerciseVideo != index) {
				currentExerciseVideo = index;

				var urlToDownload = Model.Excercises[index].LoopVideo.FileUrl;
				if (urlToDownload == null) {
					VideoView.IsVisible = false;
					NoVideoLogoImage.IsVisible = true;

					await VideoView.VideoView.StopAsync();
				} else {
					VideoView.IsVisible = true;
					NoVideoLogoImage.IsVisible = false;

					VideoView.VideoView.Playback.Muted = true;
					// Plays the locally cached file for the download URL, looked up in
					// FileDownloader.Files by that URL.
					var urlInCache = Resolver.Resolve<FileDownloader>().Files[urlToDownload].Path;
					VideoView.Url = urlInCache;
					VideoView.VideoView.Playback.Loop = true;

					// The view was created with Autoplay set, so a video loaded while the workout
					// is paused is paused again.
					if (workoutPlayer.IsPaused) {
						await VideoView.VideoView.PauseAsync();
					}
				}
			}
		}

		protected void SetupWorkoutVideoCallbacks(WorkoutPlayer workoutPlayer)
		{
			workoutPlayer.OnExerciseStart += async index =>
			{
				await ShowVideoForExercise(index);
			};

			// Only the rest whose session and cycle counts equal the exercise's own Sessions and
			// Cycles preloads the next exercise's video, and only when another exercise follows.
			workoutPlayer.OnRest += async (session, cycles) => {
				var currentExercise = Model.Excercises[workoutPlayer.CurrentExerciseIndex];
				if (currentExercise.Sessions == session && currentExercise.Cycles == cycles) {
					var nextIndex = workoutPlayer.CurrentExerciseIndex + 1;
					if (nextIndex < Model.Excercises.Count) {
						await ShowVideoForExercise(nextIndex);
					}
				}
			};

			// Workout finished all the exercises or user has stopped it
			workoutPlayer.OnStop += () => {
				currentExerciseVideo = -1;
				VideoView.VideoView.StopAsync();
			};

			// Workout has been paused or has other occasion to pause video playback
			workoutPlayer.OnPause += () => {
				VideoView.VideoView.PauseAsync();
			};

			// Workout has been resumed or has other occasion to resume video playback
			workoutPlayer.OnResume += () => {
				VideoView.VideoView.ResumeAsync();
			};

			// Workout finished all the exercises
			workoutPlayer.OnDone += () => {
				currentExerciseVideo = -1;
				VideoView.VideoView.StopAsync();
			};
		}

		/// <summary>
		/// Takes the phase countdown in seconds, so 75 shows 01:15. Progress is the elapsed share
		/// of the total; with TotalTime 600 and 450 remaining, progress is 0.25.
		/// </summary>
		protected void SetTimerTime(long seconds)
		{
			Duration duration = Duration.FromSeconds(seconds);
			TimerLabel.Text = duration.ToString("mm:ss", null);

			TimeRemainingLabel.Text = "TIME REMAINING: " + Duration.FromSeconds(workoutPlayer.TimeRemaining).ToString("mm:ss", null);

			var progress = (double)(Model.TotalTime - workoutPlayer.TimeRemaining) / Model.TotalTime;
			UpdateOctagonProgressbar(progress);
		}

		protected void SetupTimerCallbacks(WorkoutPlayer workoutPlayer)
		{
			// Each phase handler, and both stop handlers below, set BottomLayout.ClassId, so the
			// panel's ClassId always names the latest phase.
			workoutPlayer.OnPrepare += (session, cycles) =>
			{
				ExerciseSectionLabel.Text = "PREPARE.";
				BottomLayout.ClassId = "Bottom Prepare";
			};

			workoutPlayer.OnPrepareTick += seconds => SetTimerTime(seconds);

			workoutPlayer.OnWork += (session, cycles) =>
			{
				var currentExercise = workoutPlayer.CurrentExercise;
				// If exercise has reps and sets defined, update exercise section label
				if (workoutPlayer.CurrentExercise.Kind == Show.KindEnum.Sets_Reps) {
					var text = "SETS " + currentExercise.Sessions + ", " + "REPS: " + currentExercise.Cycles;
					if (!String.IsNullOrEmpty(currentExercise.Notes)) {
						text = currentExercise.Notes + "\n" + text;
					}
					ExerciseSectionLabel.Text = text;
				} else {
					ExerciseSectionLabel.Text = "WORK.";
				}
				BottomLayout.ClassId = "Bottom Work";
			};

			workoutPlayer.OnWorkTick += (seconds) => SetTimerTime(seconds);

			workoutPlayer.OnRest += (session, cycles) =>
			{
				ExerciseSectionLabel.Text = "REST.";
				BottomLayout.ClassId = "Bottom Rest";
			};

			workoutPlayer.OnRestTick += (seconds) => SetTimerTime(seconds);

			workoutPlayer.OnStop += () =>
			{
				// Model may be null when a stop is raised during page loading; the OnDone handler
				// reads it without this check.
				if (Model != null) {
					ExerciseSectionLabel.Text = Model.Title;
				}
				BottomLayout.ClassId = "Bottom Stop";
			};

			workoutPlayer.OnDone += () =>
			{
				ExerciseSectionLabel.Text = Model.Title;
				BottomLayout.ClassId = "Bottom Stop";
			};
		}

		/// <summary>
		/// Each cell id must be "cell_" followed by an integer, or int.Parse throws; the first
		/// child of the graphic must be a Group. Cells whose number is below the workout's minute
		/// count get the first color, so TotalTime 600 colors cells 0 to 9.
		/// </summary>
		protected void UpdateOctagonStart()
		{
			var group = (Group) OctagonProgressbarSvg.Children[0];
			var minutes = (Model == null ? 0 : Model.TotalTime / 60);

			foreach (Element cell in group.Children)
			{
				var index = int.Parse(cell.Id.Substring("cell_".Length));
				var color = (index < minutes) ? "#000000FF" : "#979797FF";

				cell.Brush = new SolidBrush(new Color(color));
				cell.Pen = new Pen(new Color(color), cell.Pen.Width);
			}

			OctagonProgressbar.Source = OctagonProgressbarSvg;
		}

		/// <summary>
		/// The factor Count + 1 makes progress 1 color every cell. With 20 cells and progress 0.5,
		/// value = floor(21 * 0.5) = 10, so cells 0 to 9 are filled.
		/// </summary>
		protected void UpdateOctagonProgressbar(double progress)
		{
			var group = (Group) OctagonProgressbarSvg.Children[0];
			var value = (int) Math.Floor((group.Children.Count + 1) * progress);

			foreach (Element cell in group.Children)
			{
				var index = int.Parse(cell.Id.Substring("cell_".Length));
				var color = (index < value) ? "#000000FF" : "#FFFFFF80";

				cell.Brush = new SolidBrush(new Color(color));
				// The outline uses the filled color for every cell, while the fill alone shows
				// progress; the stroke width of each cell is kept.
				cell.Pen = new Pen(new Color("#000000FF"), cell.Pen.Width);
			}

			OctagonProgressbar.Source = OctagonProgressbarSvg;
		}

		/// <summary>
		/// Gives every cell the same fill and outline, keeping each stroke width.
		/// </summary>
		protected void UpdateOctagonEnd()
		{
			var group = (Group) OctagonProgressbarSvg.Children[0];
			
			foreach (Element cell in group.Children)
			{
				var color = "#979797FF";
				
				cell.Brush = new SolidBrush(new Color(color));
				cell.Pen = new Pen(new Color(color), cell.Pen.Width);
			}
			
			OctagonProgressbar.Source = OctagonProgressbarSvg;
		}

		#region Actions

		/// <summary>
		/// Supplies the song picker for the base page, titled with the localized picker strings.
		/// </summary>
		protected override ISongsPicker ResolveSongsPicker()
		{
			return new ModernSongsPicker {
				Title = Localization.WorkoutPage.MusicPickerTitle,
				DoneButtonTitle = Localization.WorkoutPage.MusicPickerDone
			};
		}

		#endregion
	}
}
