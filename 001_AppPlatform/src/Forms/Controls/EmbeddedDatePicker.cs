using Xamarin.Forms;

namespace App.Platform.Forms.Controls
{
	/// <summary>
	/// A date picker shown inline rather than in a dialog.
	/// </summary>
	public class EmbeddedDatePicker : DatePicker
	{
	}
}
