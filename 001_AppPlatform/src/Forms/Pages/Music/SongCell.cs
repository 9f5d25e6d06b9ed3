/*
 * Shows one song's title and artist in a list row and toggles the song's selected flag when the
 * row is tapped. OnModelUpdated binds the row's SongWtihSelectedStatus item, and tapping flips
 * Selected on that same object, which SongsPage later reads. ClassId mirrors the flag as
 * "Selected" or empty.
 */
using System;
using Xamarin.Forms;
using App.Platform.Media.Audio;

namespace App.Platform.Forms.Pages.Music
{
	public class SongCell: ViewCell
	{
		protected Label TitleLabel;
		protected Label ArtistLabel;
		protected Button SelectionButton;
		internal SongWtihSelectedStatus songWtihSelectedStatus;

		public SongCell ()
		{
			// These initial texts are replaced by the bound song's title and artist in
			// OnModelUpdated.
			TitleLabel = new Label{ Text="Hero", StyleId="Title" };
			ArtistLabel = new Label{ Text="The Criminal Brothers", StyleId="Artist" };
			SelectionButton = new Button ();
			View = new StackLayout {
				Children = {
					new StackLayout{
						Children = {
							TitleLabel,
							ArtistLabel
						}
					}, 
					SelectionButton
				}
			};

			// The recognizer is attached to the whole row layout, so a tap anywhere on the row
			// toggles the selection.
			View.GestureRecognizers.Add (new TapGestureRecognizer {
				Command = new Command (o => OnTapped (o))
			});
		}

		protected override void OnModelUpdated (object model)
		{
			base.OnModelUpdated (model);
			songWtihSelectedStatus = (model as SongWtihSelectedStatus);
			TitleLabel.Text = songWtihSelectedStatus.Song.Title;
			ArtistLabel.Text = songWtihSelectedStatus.Song.Artist;
			ClassId = songWtihSelectedStatus.Selected ? "Selected" : string.Empty;
		}

		void OnTapped (Object sender)
		{
			// This changes the shared list item itself, so the page's DONE handler sees the new
			// state.
			songWtihSelectedStatus.Selected = !songWtihSelectedStatus.Selected;
			ClassId = songWtihSelectedStatus.Selected ? "Selected" : string.Empty;
		}
	}
}
