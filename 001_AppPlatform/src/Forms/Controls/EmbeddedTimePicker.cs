using Xamarin.Forms;

namespace App.Platform.Forms.Controls
{
	/// <summary>
	/// A time picker shown inline rather than in a dialog.
	/// </summary>
	public class EmbeddedTimePicker : TimePicker
	{
	}
}
