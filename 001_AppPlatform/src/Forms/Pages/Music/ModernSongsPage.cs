/*
 * A page that lets the user pick songs from the audio library, which it gets through the XLabs IoC
 * resolver, and hands the chosen song ids back to a caller that is waiting for them. PickSongs
 * seeds SelectedSongs from the caller's ids, shows either the current selection or the song list,
 * and then waits on a TaskCompletionSource that Done completes. Each Load method sets SelectedTab,
 * queries the library, filters the results through SearchFilter against the search text and swaps
 * the list's ItemsSource. Typing in the search bar reruns the loader for the tab in SelectedTab,
 * and every cell is built with rootSongsPage.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using App.Platform.Forms.Controls;
using App.Platform.Media.Audio;
using Xamarin.Forms;

namespace App.Platform.Forms.Pages.Music
{
	public class ModernSongsPage
		: AsyncPage<ModernSongsPageIntent>
	{
		/// <summary>
		/// The constructor points this at the page itself; LoadSongs and Done reach the selection
		/// list and completion source through it, and each ModernSongCell receives it.
		/// </summary>
		protected ModernSongsPage rootSongsPage;
		/// <summary>
		/// Null until PickSongs creates it, which happens only after the first list has loaded.
		/// </summary>
		protected TaskCompletionSource<IEnumerable<string>> SelectionCompletionSource;
		/// <summary>
		/// Holds song ids; PickSongs replaces its contents with the caller's ids, and Done returns
		/// this same list object.
		/// </summary>
		public List<string> SelectedSongs = new List<string>();
		protected enum SelectedTabEnum
		{
			Current,
			Albums,
			Songs,
			Artists,
			Playlists
		}
		/// <summary>
		/// Decides which loader the search handler reruns and which tab button UpdateTabBarButtons
		/// marks; it starts as Current.
		/// </summary>
		protected SelectedTabEnum SelectedTab;
		/// <summary>
		/// Keeps the album search handler from being attached more than once.
		/// </summary>
		private bool albumSearchSubscribed;
		private Controls.SearchBar SearchBar { get; set; }
		private Controls.ListView SongsList { get; set; }
		public Button DoneButton { get; set; }
		private StackLayout NoCurrentSongsLayout { get; set; }
		private Button CurrentButton { get; set; }
		private Button SongsButton { get; set; }
		private Button ArtistsButton { get; set; }
		private Button PlaylistsButton { get; set; }
		protected StackLayout TabBar { get; set; }

		public ModernSongsPage ()
		{
			this.rootSongsPage = this;
		}

		/// <summary>
		/// SetupTabBar must run before Content is built so TabBar can be appended below the list,
		/// and UpdateTabBarButtons runs last because it reads the buttons SetupTabBar created.
		/// </summary>
		protected override void SetupUI ()
		{
			this.ClassId = "ModernSongsPage";
			this.Title = "MODIFY MUSIC";

			this.SongsList = new Controls.ListView {
				VerticalOptions = LayoutOptions.FillAndExpand,
				SeparatorVisibility = SeparatorVisibility.None,
				ItemTemplate = new DataTemplate (() => new ModernSongCell (this.rootSongsPage)),
			};
			this.SetupTabBar ();

			this.SearchBar = new Controls.SearchBar {
				Placeholder = "SEARCH MUSIC",
			};
			// Each change of text reloads the active tab from the library rather than refiltering
			// the current items; Albums has no case here.
			this.SearchBar.TextChanged += async (object sender, TextChangedEventArgs e) => {
				switch (this.SelectedTab) {
					case SelectedTabEnum.Current:
						await this.LoadCurrent ();
						break;
					case SelectedTabEnum.Songs:
						await this.LoadSongs ();
						break;
					case SelectedTabEnum.Artists:
						await this.LoadArtists ();
						break;
					case SelectedTabEnum.Playlists:
						await this.LoadPlaylists ();
						break;
				}
			};
			// The search bar is the list header, so when ShowNoSongsLabel hides the list it hides
			// the search bar too.
			this.SongsList.Header = this.SearchBar;

			this.NoCurrentSongsLayout = new StackLayout {
				IsVisible = false,
				VerticalOptions = LayoutOptions.FillAndExpand,
				Children = {
					new Label {
						ClassId = "NoSongs",
						Text = "NO SONGS SELECTED",
						VerticalOptions = LayoutOptions.FillAndExpand,
					},
				},
			};

			this.Content = new StackLayout {
				Children = {
					this.SongsList,
					this.NoCurrentSongsLayout,
				},
			};
			if (this.TabBar != null) {
				(this.Content as StackLayout).Children.Add (this.TabBar);

			}

			this.DoneButton = new Button {
				ClassId = "ToolbarDoneButton",
				Command = new Command (this.Done),
				Text = "DONE",
			};
			this.ToolbarElements.Add (
				new StackLayout {
					ClassId = "ToolbarDoneButton",
					Children = {
						this.DoneButton,
					},
				}
			);
			this.UpdateTabBarButtons ();
		}
		
		/// <summary>
		/// All four buttons are always created, because UpdateTabBarButtons sets StyleId on each of
		/// them, even though only Current and Songs are added to the bar on every platform.
		/// </summary>
		protected virtual void SetupTabBar ()
		{
			this.CurrentButton = new Button {
				ClassId = "CurrentButton",
			};
			this.SongsButton = new Button {
				ClassId = "SongsButton",
			};
			this.ArtistsButton = new Button {
				ClassId = "ArtistsButton",
			};
			this.PlaylistsButton = new Button {
				ClassId = "PlaylistsButton",
			};
			this.CurrentButton.Command = new Command (async () => await this.LoadCurrent ());
			this.SongsButton.Command = new Command (async () => await this.LoadSongs ());
			this.ArtistsButton.Command = new Command (async () => await this.LoadArtists ());
			this.PlaylistsButton.Command = new Command (async () => await this.LoadPlaylists ());
			this.CurrentButton.BorderColor = Color.Gray;
			this.CurrentButton.BorderWidth = 1;
			this.SongsButton.BorderColor = Color.Gray;
			this.SongsButton.BorderWidth = 1;
			this.ArtistsButton.BorderColor = Color.Gray;
			this.ArtistsButton.BorderWidth = 1;
			this.PlaylistsButton.BorderColor = Color.Gray;
			this.PlaylistsButton.BorderWidth = 1;
			this.TabBar = new StackLayout {
				ClassId = "BottomBar",
				Children = {
					this.CurrentButton,
					this.SongsButton,
				},
			};
			// Device.OnPlatform returns the value given for the running platform, so the Artists
			// and Playlists buttons appear only on iOS.
			if (Device.OnPlatform (
				iOS: true,
				Android: false,
				WinPhone: false)) {
				this.TabBar.Children.Add (this.ArtistsButton);
				this.TabBar.Children.Add (this.PlaylistsButton);
			}
		}

		/// <summary>
		/// A case-insensitive prefix match on the title; null or empty search text matches every
		/// name, since any string starts with "". For example, "be" matches "Beat It" but not "Let
		/// It Be".
		/// </summary>
		protected bool SearchFilter (string name)
		{
			var searchString = this.SearchBar.Text ?? string.Empty;
			return name.ToLower ().StartsWith (searchString.ToLower ());
		}
		/// <summary>
		/// Exactly one of the two is visible: the empty-selection message or the list.
		/// </summary>
		protected void ShowNoSongsLabel (bool show)
		{
			this.NoCurrentSongsLayout.IsVisible = show;
			this.SongsList.IsVisible = !this.NoCurrentSongsLayout.IsVisible;
		}

		protected async Task LoadCurrent ()
		{
			this.SelectedTab = SelectedTabEnum.Current;

			// The whole library is queried and only songs whose Id is in SelectedSongs are kept,
			// so the rows follow library order, not selection order.
			var songs = await XLabs.Ioc.Resolver.Resolve<IAudioLibrary> ().QuerySongsAsync ();
			var intersection =
				from song in songs
				where this.SelectedSongs.Contains (song.Id)
				where this.SearchFilter (song.Title)
				select song
			;

			// ToList materializes the rows so Count can be checked below; every row is marked
			// selected because only selected songs are listed.
			var songsWithSelectedStatus = (from song in intersection
				select new SongWtihSelectedStatus { Song = song, Selected = true }
			).ToList ();
			this.SongsList.ItemsSource = songsWithSelectedStatus;

			// The message shows only when there is no search text. With nothing selected and empty
			// text the message appears, but a search such as "zz" with no hits shows an empty
			// list, keeping the search bar reachable.
			this.ShowNoSongsLabel (songsWithSelectedStatus.Count == 0 && string.IsNullOrEmpty (this.SearchBar.Text));
			this.UpdateTabBarButtons ();
		}

		protected async Task LoadSongs ()
		{
			this.SelectedTab = SelectedTabEnum.Songs;

			IEnumerable<Song> songs = null;
			// With no album or playlist in the intent, the Songs tab lists the entire library.
			// Otherwise Album takes precedence over Playlist.
			if (this.Intent == null || (this.Intent.Album == null && this.Intent.Playlist == null)) {
				songs = await XLabs.Ioc.Resolver.Resolve<IAudioLibrary> ().QuerySongsAsync ();
			}
			else if (this.Intent.Album != null) {
				songs = await XLabs.Ioc.Resolver.Resolve<IAudioLibrary> ().QuerySongsAsync (this.Intent.Album);
			}
			else if (this.Intent.Playlist != null) {
				songs = await XLabs.Ioc.Resolver.Resolve<IAudioLibrary> ().QuerySongsAsync (this.Intent.Playlist);
			}

			// This query stays lazy, so the title filter and the Contains check against the root
			// page's selection run when the list enumerates ItemsSource, not here.
			var songsWithSelectedStatus =
				from song in songs
				where this.SearchFilter (song.Title)
				select new SongWtihSelectedStatus { Song = song, Selected = this.rootSongsPage.SelectedSongs.Contains (song.Id) }
			;
			this.SongsList.ItemsSource = songsWithSelectedStatus;

			this.ShowNoSongsLabel (false);
			this.UpdateTabBarButtons ();
		}

		protected async Task LoadArtists ()
		{
			this.SelectedTab = SelectedTabEnum.Artists;

			// Artists and playlists go into the same list, which uses the song-cell template.
			var artists = await XLabs.Ioc.Resolver.Resolve<IAudioLibrary> ().QueryArtistsAsync ();
			var filteredArtists = from artist in artists
				where this.SearchFilter (artist.Title)
				select artist
			;
			this.SongsList.ItemsSource = filteredArtists;

			this.ShowNoSongsLabel (false);
			this.UpdateTabBarButtons ();
		}

		protected async Task LoadPlaylists ()
		{
			this.SelectedTab = SelectedTabEnum.Playlists;

			var playlists = await XLabs.Ioc.Resolver.Resolve<IAudioLibrary> ().QueryPlaylistsAsync ();
			var filteredPlaylists = from playlist in playlists
				where this.SearchFilter (playlist.Title)
				select playlist
			;
			this.SongsList.ItemsSource = filteredPlaylists;

			this.ShowNoSongsLabel (false);
			this.UpdateTabBarButtons ();
		}

		protected async Task LoadAlbums ()
		{
			// The Albums tab has no case in the search handler, so only the album reload handler
			// below answers a search. The flag makes sure it is attached only once, however often
			// LoadAlbums runs.
			this.SelectedTab = SelectedTabEnum.Albums;
			if (!this.albumSearchSubscribed) {
				this.albumSearchSubscribed = true;
				this.SearchBar.TextChanged += async (object sender, TextChangedEventArgs e) => await this.LoadAlbums ();
			}

			// LoadPageAsync calls this only when Intent.Artist is set.
			var albums = await XLabs.Ioc.Resolver.Resolve<IAudioLibrary> ().QueryAlbumsAsync (this.Intent.Artist);
			var filteredAlbums = from album in albums
				where this.SearchFilter (album.Title)
				select album
			;
			this.SongsList.ItemsSource = filteredAlbums;

			this.ShowNoSongsLabel (false);
		}

		protected void Done ()
		{
			// Hands back the root page's live SelectedSongs list rather than a copy. The task from
			// PickSongs completes only here; a tap before PickSongs has made its source, or after
			// the result was given, does nothing.
			this.rootSongsPage.SelectionCompletionSource?.TrySetResult (this.rootSongsPage.SelectedSongs);
		}

		/// <summary>
		/// With ids such as {"a","b"} it opens on the Current tab showing those two songs; with
		/// none it opens on the Songs tab. The returned task finishes only when Done supplies the
		/// selection.
		/// </summary>
		public async Task<IEnumerable<string>> PickSongs (IEnumerable<string> currentSelectedIds)
		{
			// Clearing first keeps ids from an earlier pick from carrying over; duplicate ids in
			// the input are kept as they are.
			this.SelectedSongs.Clear ();
			this.SelectedSongs.AddRange (currentSelectedIds);
			if (this.SelectedSongs.Count > 0) {
				await this.LoadCurrent ();
			}
			else {
				await this.LoadSongs ();
			}
			this.SelectionCompletionSource = new TaskCompletionSource <IEnumerable<string>> ();
			return await this.SelectionCompletionSource.Task;
		}

		protected virtual void UpdateTabBarButtons ()
		{
			// The active tab's button gets StyleId "Selected" and every other button gets the
			// empty string; while Albums is active no button is marked.
			this.CurrentButton.StyleId = this.SelectedTab == SelectedTabEnum.Current ? "Selected" : string.Empty;
			this.SongsButton.StyleId = this.SelectedTab == SelectedTabEnum.Songs ? "Selected" : string.Empty;
			this.ArtistsButton.StyleId = this.SelectedTab == SelectedTabEnum.Artists ? "Selected" : string.Empty;
			this.PlaylistsButton.StyleId = this.SelectedTab == SelectedTabEnum.Playlists ? "Selected" : string.Empty;
		}

		/// <summary>
		/// Picks the first view from the intent: Artist wins over Album, and Album over Playlist.
		/// With none of them set, nothing is loaded here.
		/// </summary>
		protected async override Task LoadPageAsync ()
		{
			if (this.Intent.Artist != null) {
				await this.LoadAlbums ();
			}
			else if (this.Intent.Album != null) {
				await this.LoadSongs ();
			}
			else if (this.Intent.Playlist != null) {
				await this.LoadSongs ();
			}
		}
	}
}
