/*
 * Holds an artist's identifier and title as plain strings.
 */
using NodaTime;

namespace App.Platform.Media.Audio
{
	public class Artist
	{
		public Artist ()
		{
		}

		public string Id { get; set; }

		public string Title { get; set; }
	}
}
