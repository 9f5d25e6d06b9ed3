/*
 * Plain data holder for a song's id, title and artist.
 */
namespace App.Platform.Media.Audio
{
	public class Song
	{
		public Song()
		{
		}

		public string Id { get; set; }

		public string Title { get; set; }

		public string Artist { get; set; }
	}
}
