/*
 * Holds an album's identifier, title and artist as plain strings.
 */
using NodaTime;

namespace App.Platform.Media.Audio
{
	public class Album
	{
		public Album ()
		{
		}

		public string Id { get; set; }

		public string Title { get; set; }

		public string Artist { get; set; }
	}
}
