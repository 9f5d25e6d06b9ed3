/*
 * Shows a song-picking page modally and returns the chosen song identifiers. PickSongsAsync pushes
 * the page inside a navigation page and waits for a pick that starts from the current selection.
 * It pops the modal before returning the result.
 */
using System;
using App.Platform.Forms.Pages;
using App.Platform.Media.Music;
using App.Platform.Forms.Pages.Music;
using System.Collections.Generic;
using System.Linq;
using Xamarin.Forms;
using System.Threading.Tasks;

namespace Member.Base
{
    public class ModernSongsPicker : ISongsPicker
    {
		public string Title { get; set; } = "Modify music";
		public string DoneButtonTitle { get; set; } = "Done";

		public virtual async Task<IEnumerable<string>> PickSongsAsync(INavigation navigation, IEnumerable<string> currentSelection)
		{
			var songsPage = new ModernSongsPage();

			songsPage.Title = Title;
			songsPage.DoneButton.Text = DoneButtonTitle;

            await navigation.PushModalAsync(new global::App.Platform.Forms.Pages.NavigationPage(songsPage));
			var result = await songsPage.PickSongs(currentSelection);
			await navigation.PopModalAsync();

		    // Device.OnPlatform returns its second argument on Android, so this block runs only
		    // there. It bumps ToolbarUpdateDummy on the page left on top once the modal is gone.
		    if (Device.OnPlatform(false, true, false))
		    {
		        var lastPage = navigation.NavigationStack.Last() as global::App.Platform.Forms.Pages.ContentPage;
                lastPage.ToolbarUpdateDummy++;
		    }
			return result;
		}
    }
}
