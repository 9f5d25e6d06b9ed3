/*
 * Lets the user pick songs from the audio library and returns their ids to an awaiting caller.
 * PickSongs stores the preselected ids, loads songs through the resolved IAudioLibrary and builds
 * one row item per song. It then waits on a completion source that DONE or CANCEL completes. DONE
 * returns the ids of rows marked selected, and CANCEL returns null.
 */
using System;
using System.Collections.Generic;
using App.Platform.Media.Audio;
using System.Linq;
using System.Threading.Tasks;

using Xamarin.Forms;
using XLabs.Ioc;
using App.Platform.Forms.Controls;

namespace App.Platform.Forms.Pages.Music
{
	public class SongsPage: ContentPage
	{
		protected Button CancelButton = new Button{ Text="CANCEL", StyleId="Cancel" };
		protected Button DoneButton = new Button{ Text="DONE", StyleId="Done" };
		protected Label TitleLabel = new Label{ Text="PICK SONGS"};
		protected App.Platform.Forms.Controls.ListView SongsList = new App.Platform.Forms.Controls.ListView ();

		protected List<Song> ExistingSongs;
		/// <summary>
		/// These are the row items bound to SongsList, and SongCell toggles their Selected flags.
		/// </summary>
		internal List<SongWtihSelectedStatus> listSource;
		protected TaskCompletionSource<IEnumerable<string>> selectionCompletionSource;
		protected List<string> selectedSongs = new List<string> ();

		public SongsPage ()
		{
			SetupUI ();
		}

		public async Task<IEnumerable<string>> PickSongs (IEnumerable<string> currentSelectedIds)
		{
			// UpdateSongsList reads this list with Contains to mark which rows start out selected.
			selectedSongs = currentSelectedIds.ToList ();

			await LoadSongs ();

			// Created after loading, so a button click before LoadSongs finishes finds no
			// completion source and does nothing.
			selectionCompletionSource = new TaskCompletionSource<IEnumerable<string>> ();

			return await selectionCompletionSource.Task;
		}

		protected void SetupUI ()
		{
			Content = new StackLayout {
				Children = {
					new StackLayout{ Children = { 
							CancelButton,
							TitleLabel,
							DoneButton
						} },
					SongsList
				}
			};

			DoneButton.Clicked += (sender, e) => {
				// Result is the ids of rows whose Selected flag the cells toggled, not the
				// original currentSelectedIds. Only the first of DONE and CANCEL gives the result.
				selectionCompletionSource?.TrySetResult (listSource.Where (s => s.Selected).Select (s => s.Song.Id).ToList ());
			};

			CancelButton.Clicked += (sender, e) => {
				// A null result marks a cancel, which is different from DONE with no rows
				// selected.
				selectionCompletionSource?.TrySetResult (null);
			};
		}

		protected async Task LoadSongs ()
		{
			SongsList.ItemTemplate = new DataTemplate (typeof(SongCell));
			ExistingSongs = (await Resolver.Resolve<IAudioLibrary> ().QuerySongsAsync ()).ToList ();

			UpdateSongsList ();
		}

		protected void UpdateSongsList ()
		{
			// Each song becomes a row item whose Selected flag is true when its id was in the
			// preselected list.
			listSource = ExistingSongs.Select (song => new SongWtihSelectedStatus { Song = song, Selected = selectedSongs.Contains (song.Id) }).ToList ();
			// Selected rows sort before unselected ones, and each group is ordered by title. For
			// example, unselected "A", selected "C" and selected "B" sort to B, C, A.
			listSource.Sort ((a, b) => {
				if (a.Selected) {
					if (b.Selected) {
						return a.Song.Title.CompareTo (b.Song.Title);
					} else {
						return -1;
					}
				} else {
					if (b.Selected) {
						return 1;
					} else {
						return a.Song.Title.CompareTo (b.Song.Title);
					}
				}
			}
			);

			SongsList.ItemsSource = listSource;
		}
	}
}
