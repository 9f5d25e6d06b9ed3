using Xamarin.Forms;

namespace App.Platform.Forms.Pages
{
	/// <summary>
	/// A navigation page whose bar the stylesheet styles; the renderer applies these values.
	/// </summary>
	public class NavigationPage : Xamarin.Forms.NavigationPage
	{
		public NavigationPage(Page root) : base(root)
		{
		}

		public string FontFamily { get; set; }

		public double FontSize { get; set; }

		public string BarBackgroundImage { get; set; }

		public string MenuIcon { get; set; }

		public Color TextColor { get; set; }
	}
}
