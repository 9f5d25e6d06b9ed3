/*
 * Builds song, artist, album and playlist models from the media store's Songs and Playlists
 * collections. Each synchronous result is wrapped in a completed task. Artists and albums are not
 * stored anywhere; they come from collapsing songs onto distinct artist names and onto distinct
 * album-and-artist pairs.
 */
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using App.Platform.Ioc.SimpleAdvancedInjector;
using App.Platform.Media.Audio;
using MediaStore = Android.Provider.MediaStore;

namespace App.Platform.Android.Media.Audio
{
	/// <summary>
	/// The device's songs, artists, albums and playlists, read from the media store.
	/// </summary>
	[Provides(typeof(IAudioLibrary), Singleton = true)]
	public class AudioLibrary : IAudioLibrary
	{
		/// <summary>
		/// ToList materializes the mapping, so the returned sequence does not re-run the query each
		/// time it is enumerated.
		/// </summary>
		protected IEnumerable<Song> Songs(IEnumerable<MediaStore.Audio.Song> songs)
		{
			return songs.Select(song => new Song { Id = song.Id, Title = song.Title, Artist = song.Artist }).ToList();
		}

		public Task<IEnumerable<Song>> QuerySongsAsync()
		{
			return Task.FromResult(Songs(MediaStore.Audio.Media.Songs.Values));
		}

		public Task<IEnumerable<Song>> QuerySongsAsync(Album album)
		{
			// Matches on both title and artist, so two albums with the same name by different
			// artists stay apart.
			return Task.FromResult(Songs(MediaStore.Audio.Media.Songs.Values.Where(song => song.Album == album.Title && song.Artist == album.Artist)));
		}

		public Task<IEnumerable<Song>> QuerySongsAsync(Playlist playlist)
		{
			// The playlist's value holds song ids. Ids with no entry in Songs are skipped rather
			// than failing the lookup.
			var ids = MediaStore.Audio.Media.Playlists[playlist.Id].Value;
			return Task.FromResult(Songs(ids.Where(MediaStore.Audio.Media.Songs.ContainsKey).Select(id => MediaStore.Audio.Media.Songs[id])));
		}

		public Task<IEnumerable<Artist>> QueryArtistsAsync()
		{
			// An artist's Id is simply its name.
			return Task.FromResult<IEnumerable<Artist>>(MediaStore.Audio.Media.Songs.Values.Select(song => song.Artist).Distinct()
				.Select(artist => new Artist { Id = artist, Title = artist }).ToList());
		}

		public Task<IEnumerable<Album>> QueryAlbumsAsync(Artist artist = null)
		{
			// Anonymous types compare by value, so Distinct keeps one entry per album and artist
			// pair. The Id joins artist and album, e.g. "Queen" and "Jazz" give "Queen/Jazz".
			return Task.FromResult<IEnumerable<Album>>(MediaStore.Audio.Media.Songs.Values
				.Where(song => artist == null || song.Artist == artist.Title)
				.Select(song => new { song.Album, song.Artist }).Distinct()
				.Select(album => new Album { Id = album.Artist + "/" + album.Album, Title = album.Album, Artist = album.Artist }).ToList());
		}

		public Task<IEnumerable<Playlist>> QueryPlaylistsAsync()
		{
			// The playlist key becomes the Id, and the Key of its value pair becomes the title.
			return Task.FromResult<IEnumerable<Playlist>>(MediaStore.Audio.Media.Playlists
				.Select(playlist => new Playlist { Id = playlist.Key, Title = playlist.Value.Key }).ToList());
		}
	}
}
