/*
 * Shows the stopwatch readout: total time and lap time labels on the left, a countdown label in
 * the centre, and a settings button at the top right, placed in a RelativeLayout that requests a
 * height of 109. UpdateTime reads a session object. While its PrepareTime is positive, it shows
 * only the countdown number. Otherwise it hides the countdown and shows total and lap times as
 * minutes:seconds:hundredths. It also sets ClassId to "Prepare" or "Running" to mark the current
 * phase.
 */
using static Member.Base.Stopwatch.Session;
using Xamarin.Forms;

namespace Member.Base.Pages.Stopwatch
{
	public class LapTimerField : StackLayout
	{
		public LapTimerField ()
		{
			// Create Time label
			TimeLabel = new Label {
				Text = "00:00:00",
				StyleId = "TimeLabel"
			};

			// Create Lap Time label
			LapTimeLabel = new Label {
				Text = "00:00:00",
				StyleId = "LapTimeLabel"
			};

			// Create prepare label
			PrepareLabel = new Label {
				Text = "5",
				StyleId = "PrepareLabel",
				IsVisible = false
			};

			// Create settings button
			SettingsButton = new Button {
				StyleId = "SettingsButton",
			};

			RelativeLayout = new RelativeLayout ();

			RelativeLayout.Children.Add (TimeLabel, 
				Constraint.RelativeToParent ((parent) => 20),
				Constraint.RelativeToParent ((parent) => 30));

			// Centred from the label's own measured size, so the position follows when the label's
			// text width changes.
			RelativeLayout.Children.Add (PrepareLabel, 
				Constraint.RelativeToParent ((parent) => (parent.Width - PrepareLabel.Width)/2),
				Constraint.RelativeToParent ((parent) => (parent.Height - PrepareLabel.Height)/2));

			RelativeLayout.Children.Add (LapTimeLabel, 
				Constraint.RelativeToParent ((parent) => 20),
				Constraint.RelativeToParent ((parent) => 10));

			// Sits 50 units in from the right edge, at the top.
			RelativeLayout.Children.Add (SettingsButton, 
				Constraint.RelativeToParent ((parent) => parent.Width - 50), 
				Constraint.RelativeToParent ((parent) => 0));

			HeightRequest = 109;

			Children.Add (RelativeLayout);
		}

		public Label TimeLabel{ get; set; }

		public Label LapTimeLabel{ get; set; }

		public Label PrepareLabel{ get; set; }

		public Button SettingsButton { get; set; }

		protected RelativeLayout RelativeLayout{ get; set; }

		/// <summary>
		/// Updates the time.
		/// </summary>
		/// <param name="model">Session model.</param>
		public void UpdateTime (object model)
		{
			// The `as` cast gives null for any other model type, and the next line then throws.
			var sessionInfo = model as Member.Base.Stopwatch.Stopwatch.StopwatchSession;

			int prepareTime = sessionInfo.PrepareTime;
			bool visiblePrepareTime = prepareTime > 0;

			SettingsButton.IsVisible = !visiblePrepareTime;
			LapTimeLabel.IsVisible = !visiblePrepareTime;
			TimeLabel.IsVisible = !visiblePrepareTime;

			PrepareLabel.IsVisible = visiblePrepareTime;

			// Once preparation has finished and the state is not Running, ClassId keeps whatever
			// value it had before.
			if (!sessionInfo.PrepareStateFinished) {
				ClassId = "Prepare";
			} else if (sessionInfo.State == StopwatchSessionState.Running) {
				ClassId = "Running";
			}

			if (visiblePrepareTime) {
				PrepareLabel.Text = $"{prepareTime}";
				return;
			}

			var totalTime = sessionInfo.TotalTime;
			// Example: 1 min 5.437 s gives Minutes 1, Seconds 5 and 437/10 = 43, so "01:05:43".
			// Minutes wrap at 60, so 61 minutes shows as 01.
			string text = string.Format ("{0:D2}:{1:D2}:{2:D2}", 
				totalTime.ToTimeSpan ().Minutes,
				totalTime.ToTimeSpan ().Seconds,
				(totalTime.ToTimeSpan ().Milliseconds / 10));

			TimeLabel.Text = text;

			var lapTime = sessionInfo.LapTime;
			text = string.Format ("{0:D2}:{1:D2}:{2:D2}", 
				lapTime.ToTimeSpan ().Minutes,
				lapTime.ToTimeSpan ().Seconds,
				(lapTime.ToTimeSpan ().Milliseconds / 10));

			LapTimeLabel.Text = text;
		}
	}
}
