/*
 * Displays a workout timer made of the current exercise title, an optional sets and reps line, a
 * large time readout and a phase caption. SubscribeToEvents attaches handlers to a WorkoutPlayer.
 * Each phase start sets the caption, the ClassId and the phase's full length, and each tick
 * overwrites the time with the seconds it passes in. Stopping shows the workout title and total
 * duration again. Each call adds another set of handlers to the player.
 */
using Xamarin.Forms;
using NodaTime;
using Member.Base.Api.Models.Serialize.Excercise;

namespace Member.Base.Pages.Workouts.DefaultWorkoutPageSupport
{
	public class TabataTimerField : StackLayout
	{
		public TabataTimerField ()
		{
			this.WorkoutTitle = new Label {
				ClassId = "WorkoutTitle", StyleId = "CurrentExerciseLabel"
			};

			this.SetsRepsLabel = new Label {
				ClassId = "SetsReps", IsVisible = false
			};

			this.TimeLabel = new Label {
				ClassId = "TimeLabel", 
				HorizontalTextAlignment = TextAlignment.Center, 
				VerticalTextAlignment = TextAlignment.Center
			};


			this.TotalWorkoutTimeLabel = new Label {
				ClassId = "TotalWorkoutTimeLabel", Text = "TOTAL WORKOUT DURATION"
			};

			this.RelativeLayout = new RelativeLayout ();
			// This is added first, so it lies beneath the title stack and the caption, and it
			// spans the full width from y 10 to the bottom.
			this.RelativeLayout.Children.Add (TimeLabel, Constraint.RelativeToParent (parent => 0), Constraint.RelativeToParent (parent => 10), Constraint.RelativeToParent (parent => parent.Width), Constraint.RelativeToParent (parent => parent.Height - 10));
			this.RelativeLayout.Children.Add (new StackLayout
			{
				Children = { SetsRepsLabel, WorkoutTitle },
				Spacing = 0,
			}, Constraint.RelativeToParent (parent => 15), Constraint.RelativeToParent (parent => 15));

			// Centered horizontally, with its bottom edge 20 above the bottom of the layout.
			this.RelativeLayout.Children.Add (TotalWorkoutTimeLabel, Constraint.RelativeToParent (parent => (parent.Width - TotalWorkoutTimeLabel.Width) / 2), Constraint.RelativeToParent (parent => parent.Height - TotalWorkoutTimeLabel.Height - 20));

			this.HorizontalOptions = LayoutOptions.FillAndExpand;
			this.VerticalOptions = LayoutOptions.FillAndExpand;

			this.Children.Add (RelativeLayout);
		}

		public Label WorkoutTitle {
			get;
			set;
		}

		public Label SetsRepsLabel {
			get;
			set;
		}

		public Label TimeLabel {
			get;
			set;
		}

		public Label TotalWorkoutTimeLabel {
			get;
			set;
		}

		protected RelativeLayout RelativeLayout {
			get;
			set;
		}

		public void SetTime (long seconds, bool showHours = false)
		{
			// Hours is the hour component. When it is zero and showHours is false, 75 seconds
			// prints as 01:15, while 3725 seconds prints as 01:02:05.
			Duration dur = Duration.FromSeconds (seconds);
			if (dur.ToTimeSpan ().Hours > 0 || showHours)
				TimeLabel.Text = dur.ToString ("hh:mm:ss", null);
			else
				TimeLabel.Text = dur.ToString ("mm:ss", null);
		}

		public void SubscribeToEvents (WorkoutPlayer workoutPlayer)
		{
			workoutPlayer.OnPause += (() => { });
			workoutPlayer.OnExerciseStart += (index) => {
				Show show = workoutPlayer.Workout.Excercises [index];
				WorkoutTitle.Text = show.Name;
				if (show.Kind == Show.KindEnum.Sets_Reps) {
					SetsRepsLabel.IsVisible = true;
					// With Sessions 3, Cycles 10 and Notes "20kg" this shows SETS 3   REPS 10
					// WEIGHT 20kg; null or empty Notes drop the weight part.
					SetsRepsLabel.Text = $"SETS {show.Sessions}   REPS {show.Cycles}" + (!string.IsNullOrEmpty (show.Notes) ? "   WEIGHT " + show.Notes : "");
				} else
					SetsRepsLabel.IsVisible = false;
			};
			workoutPlayer.OnPrepare += (session, cycles) => {

				TotalWorkoutTimeLabel.Text = "STANDBY";
				// Shows the full prepare length of the current exercise, and the tick handler then
				// overwrites it with the seconds each tick supplies.
				this.SetTime (workoutPlayer.ExercisePlayer.Exercise.Prepare, false);
				this.ClassId = "Prepare";
			};
			workoutPlayer.OnPrepareTick += (seconds) => {
				this.SetTime (seconds, false);
			};
			workoutPlayer.OnWork += (session, cycles) => {
				TotalWorkoutTimeLabel.Text = "WORKOUT";
				this.SetTime (workoutPlayer.ExercisePlayer.Exercise.Work,false);
				this.ClassId = "Work";
			};
			workoutPlayer.OnWorkTick += (seconds) => {
				this.SetTime (seconds, false);
			};
			workoutPlayer.OnRest += (session, cycles) => {
				TotalWorkoutTimeLabel.Text = "REST";
				this.SetTime (workoutPlayer.ExercisePlayer.Exercise.Rest, false);
				this.ClassId = "Rest";
			};
			workoutPlayer.OnRestTick += (seconds) => {
				this.SetTime (seconds, false);
			};
			workoutPlayer.OnDone += () => {
				TotalWorkoutTimeLabel.Text = "STOP";
				this.ClassId = "Done";
			};
			workoutPlayer.OnStop += () => {
				WorkoutTitle.Text = workoutPlayer.Workout.Title;
				SetsRepsLabel.IsVisible = false;
				TotalWorkoutTimeLabel.Text = "TOTAL WORKOUT DURATION";
				// Forces hh:mm:ss so the total always shows hours, and clears ClassId so no phase
				// is marked.
				SetTime (workoutPlayer.Workout.TotalTime, true);
				this.ClassId = string.Empty;
			};
		}
	}
}
