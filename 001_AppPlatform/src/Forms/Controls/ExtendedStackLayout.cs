using Xamarin.Forms;

namespace App.Platform.Forms.Controls
{
	/// <summary>
	/// A stack layout with a border and a shadow.
	/// </summary>
	public class ExtendedStackLayout : StackLayout
	{
		public Color ShadowColor { get; set; }

		public double ShadowRadius { get; set; }

		public double ShadowOpacity { get; set; }

		public Color BorderColor { get; set; }

		public double BorderWidth { get; set; }

		public int BorderRadius { get; set; }
	}
}
