using Xamarin.Forms;
using App.Platform.Media.Audio;

namespace App.Platform.Forms.Pages.Music
{
	/// <summary>
	/// Row of a songs page: a song, an artist, an album or a playlist. Tapping a song adds it to or
	/// removes it from the root page's SelectedSongs; tapping any other row opens a nested page
	/// listing what it holds.
	/// </summary>
	public class ModernSongCell : ViewCell
	{
		protected ModernSongsPage rootSongsPage;
		protected Label TitleLabel;
		protected Label ArtistLabel;

		public ModernSongCell (ModernSongsPage rootSongsPage)
		{
			this.rootSongsPage = rootSongsPage;
			TitleLabel = new Label { StyleId = "Title" };
			ArtistLabel = new Label { StyleId = "Artist" };
			View = new StackLayout {
				Children = {
					TitleLabel,
					ArtistLabel
				}
			};
			Tapped += async (sender, e) => {
				var song = Model as SongWtihSelectedStatus;
				if (song != null) {
					song.Selected = !rootSongsPage.SelectedSongs.Contains (song.Song.Id);
					if (song.Selected) {
						rootSongsPage.SelectedSongs.Add (song.Song.Id);
					}
					else {
						rootSongsPage.SelectedSongs.Remove (song.Song.Id);
					}
					ClassId = song.Selected ? "Selected" : string.Empty;
					return;
				}
				var nestedPage = new NestedModernSongsPage (rootSongsPage);
				nestedPage.SetIntent (new ModernSongsPageIntent {
					Artist = Model as Artist,
					Album = Model as Album,
					Playlist = Model as Playlist
				});
				await rootSongsPage.Navigation.PushAsync (nestedPage);
			};
		}

		protected override void OnModelUpdated (object model)
		{
			base.OnModelUpdated (model);
			var song = model as SongWtihSelectedStatus;
			ArtistLabel.Text = string.Empty;
			ClassId = string.Empty;
			if (song != null) {
				TitleLabel.Text = song.Song.Title;
				ArtistLabel.Text = song.Song.Artist;
				ClassId = song.Selected ? "Selected" : string.Empty;
			}
			else if (model is Album) {
				TitleLabel.Text = (model as Album).Title;
				ArtistLabel.Text = (model as Album).Artist;
			}
			else if (model is Artist) {
				TitleLabel.Text = (model as Artist).Title;
			}
			else if (model is Playlist) {
				TitleLabel.Text = (model as Playlist).Title;
			}
		}
	}
}
