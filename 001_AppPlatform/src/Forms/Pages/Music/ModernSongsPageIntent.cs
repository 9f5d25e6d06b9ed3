using App.Platform.Media.Audio;

namespace App.Platform.Forms.Pages.Music
{
	/// <summary>
	/// What a nested songs page lists: the albums of an artist, or the songs of an album or a
	/// playlist.
	/// </summary>
	public class ModernSongsPageIntent
	{
		public Artist Artist { get; set; }

		public Album Album { get; set; }

		public Playlist Playlist { get; set; }
	}
}
