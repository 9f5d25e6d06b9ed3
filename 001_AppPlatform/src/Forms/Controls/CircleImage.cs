using Xamarin.Forms;

namespace App.Platform.Forms.Controls
{
	/// <summary>
	/// An image drawn as a circle, with a border and a shadow.
	/// </summary>
	public class CircleImage : XLabs.Forms.Controls.CircleImage
	{
		public Color ShadowColor { get; set; }

		public double ShadowRadius { get; set; }

		public double ShadowOpacity { get; set; }

		public Color BorderColor { get; set; }

		public double BorderWidth { get; set; }
	}
}
