/*
 * Pairs a Song with a Selected flag, so a list can track which songs are chosen.
 */
using App.Platform.Media.Audio;
using Xamarin.Forms;

namespace App.Platform.Forms.Pages.Music
{
	internal class SongWtihSelectedStatus
	{
		public SongWtihSelectedStatus()
		{
		}

		public Song Song { get; set; }
		public bool Selected { get; set; }
	}
}
