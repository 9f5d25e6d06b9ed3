/*
 * Shows one time slot as a list row: a label with the slot's local start time, or its local
 * start-to-end range, beside an arrow image.
 */
using App.Platform.Ioc.SimpleAdvancedInjector;
using App.Platform.Forms.Pages;
using Xamarin.Forms;
using Member.Base.Api.Models.Serialize.TimeSlot;
using App.Platform.Utils;

namespace Member.Base.Cells
{
    [Provides(typeof(TimeslotCell))]
    public class TimeslotCell : App.Platform.Forms.ViewCell
    {
        protected override void SetupUI()
        {
			NameLabel = new Label();

			View = new StackLayout
			{
				Children = { NameLabel, GetArrowImage() }
			};
        }

		protected override void OnModelUpdated(object model)
		{
			var timeslot = model as Index;

			// A zero-length slot shows only its start (for example "09:00"); otherwise both ends
			// show, as in "09:00 - 10:30".
			if (timeslot.Since == timeslot.Till) {
				NameLabel.Text = timeslot.Since.ToLocal().ToString("HH:mm", null);
			} else {
				NameLabel.Text = timeslot.Since.ToLocal().ToString("HH:mm", null) + " - " + timeslot.Till.ToLocal().ToString("HH:mm", null);
			}
		}
    }
}
