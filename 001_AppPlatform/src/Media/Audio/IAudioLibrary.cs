/*
 * Declares asynchronous queries over a music library for songs (all, by album or by playlist),
 * artists, albums and playlists.
 */
using System.Collections.Generic;
using System.Threading.Tasks;

namespace App.Platform.Media.Audio
{
	public interface IAudioLibrary
	{
		Task<IEnumerable<Song>> QuerySongsAsync ();
		Task<IEnumerable<Song>> QuerySongsAsync (Album album);
		Task<IEnumerable<Song>> QuerySongsAsync (Playlist playlist);

		Task<IEnumerable<Artist>> QueryArtistsAsync ();

		/// <summary>
		/// The artist parameter defaults to null, so callers may omit it.
		/// </summary>
		Task<IEnumerable<Album>> QueryAlbumsAsync (Artist artist = null);

		Task<IEnumerable<Playlist>> QueryPlaylistsAsync ();
	}
}
