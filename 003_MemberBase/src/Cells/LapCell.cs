/*
 * Shows one stopwatch lap as a row with the lap label on the left and the formatted lap time on
 * the right. The row's text is filled in whenever a lap model is bound to the cell.
 */
using Xamarin.Forms;

using Member.Base.Stopwatch;

using NodaTime;

namespace Member.Base.Cells
{
	public class LapCell : App.Platform.Forms.ViewCell
	{

		public LapCell ()
		{
			LapLabel = new Label {
				StyleId="LapLabel",
				HorizontalOptions = LayoutOptions.StartAndExpand,
				VerticalOptions = LayoutOptions.CenterAndExpand
			};

			TimeLabel = new Label {
				StyleId="TimeLabel",
				HorizontalOptions = LayoutOptions.EndAndExpand,
				VerticalOptions = LayoutOptions.CenterAndExpand
			};

			View = new StackLayout {
				Children = {
					new StackLayout {
						Orientation = StackOrientation.Horizontal,
						VerticalOptions = LayoutOptions.FillAndExpand,
						Children = {
							LapLabel,
							TimeLabel
						}
					}
				}
			};
		}

		public Label LapLabel { get; set; }
		public Label TimeLabel { get; set; }

		protected override void OnModelUpdated (object model)
		{
			var lap = model as Stopwatch.Stopwatch.StopwatchSession.Lap;
			Duration t = lap.Time;

			// Hundredths come from Milliseconds/10, so a lap of 83.456 s gives Minutes 1, Seconds
			// 23 and 456/10 = 45, shown as "01:23:45". Minutes is the TimeSpan component, so whole
			// hours are dropped.
			var timeString = string.Format ("{0:D2}:{1:D2}:{2:D2}",
				t.ToTimeSpan()	.Minutes, t.ToTimeSpan().Seconds, t.ToTimeSpan().Milliseconds/10);
			
			TimeLabel.Text = timeString;
			LapLabel.Text = "Lap "+lap.Number;
		}
	}
}
