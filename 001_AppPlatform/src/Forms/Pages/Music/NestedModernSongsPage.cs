/*
 * A songs page that copies its title and done-button text from a parent page and overrides tab bar
 * setup and updates as empty.
 */
using App.Platform.Forms.Controls;
using App.Platform.Media.Audio;
using Xamarin.Forms;
using App.Platform.Forms;

namespace App.Platform.Forms.Pages.Music 
{
	public class NestedModernSongsPage : ModernSongsPage
	{
		public NestedModernSongsPage (ModernSongsPage parent) : base()
		{			
			// A null parent throws on the next line.
			rootSongsPage = parent;
			Title = rootSongsPage.Title;
			DoneButton.Text = rootSongsPage.DoneButton.Text;
		}

		protected override void SetupTabBar ()
		{
		}

		protected override void UpdateTabBarButtons ()
		{
		}
	}
}
