/*
 * Registered as the ISongsPicker provider. It shows a songs page modally, waits for the user's
 * selection, then closes the page and returns that selection.
 */
using System;
using App.Platform.Forms.Pages.Music;
using App.Platform.Ioc.SimpleAdvancedInjector;
using System.Collections.Generic;
using System.Threading.Tasks;
using Xamarin.Forms;

namespace App.Platform.Media.Music
{
    [Provides(typeof(ISongsPicker))]
    public class SongsPicker : ISongsPicker
    {
        public SongsPicker()
        {
        }

        public virtual async Task<IEnumerable<string>> PickSongsAsync(INavigation navigation, IEnumerable<string> currentSelection)
        {
            var songsPage = new SongsPage();
            // The page is pushed before PickSongs is called, so it is already on screen when
            // picking starts.
            await navigation.PushModalAsync(songsPage);
            var songs = await songsPage.PickSongs(currentSelection);
            // The page is popped only after the selection task completes.
            await navigation.PopModalAsync();
            return songs;
        }
    }
}
