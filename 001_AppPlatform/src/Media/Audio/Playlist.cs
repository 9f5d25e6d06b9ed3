/*
 * Holds a playlist's identifier and title as plain strings.
 */
using NodaTime;

namespace App.Platform.Media.Audio
{
	public class Playlist
	{
		public Playlist ()
		{
		}

		public string Id { get; set; }

		public string Title { get; set; }
	}
}
