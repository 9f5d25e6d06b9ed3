using Xamarin.Forms;

namespace App.Platform.Forms.Controls
{
	/// <summary>
	/// A frame over a blurred background.
	/// </summary>
	public class BlurredFrame : Frame
	{
		public int BorderRadius { get; set; }

		public double BorderWidth { get; set; }

		public double BlurRadius { get; set; }
	}
}
