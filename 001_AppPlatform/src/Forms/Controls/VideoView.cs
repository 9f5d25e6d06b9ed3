using System.Threading.Tasks;
using Xamarin.Forms;

namespace App.Platform.Forms.Controls
{
	/// <summary>
	/// The native video player. It keeps what it is told to play and its playback state; the
	/// platform renderer shows the video.
	/// </summary>
	public class VideoView : View
	{
		public enum PlaybackState
		{
			Stopped,
			Playing,
			Paused,
		}

		public class PlaybackSettings
		{
			public bool Muted { get; set; }

			public bool Loop { get; set; }
		}

		public PlaybackSettings Playback { get; } = new PlaybackSettings();

		public string Source { get; protected set; }

		public bool IsFile { get; protected set; }

		public PlaybackState State { get; protected set; }

		/// <summary>
		/// Prepares the player; exercise videos are played in a loop.
		/// </summary>
		public Task ConfigureAsync(bool loop)
		{
			Playback.Loop = loop;
			return Task.FromResult(0);
		}

		/// <summary>
		/// Streams the url.
		/// </summary>
		public Task PlayAsync(string url)
		{
			return Play(url, false);
		}

		/// <summary>
		/// Plays a local file.
		/// </summary>
		public Task PlayFileAsync(string path)
		{
			return Play(path, true);
		}

		protected Task Play(string source, bool isFile)
		{
			Source = source;
			IsFile = isFile;
			State = PlaybackState.Playing;
			return Task.FromResult(0);
		}

		public Task PauseAsync()
		{
			if (State == PlaybackState.Playing)
			{
				State = PlaybackState.Paused;
			}
			return Task.FromResult(0);
		}

		/// <summary>
		/// Resumes where playback was paused rather than restarting.
		/// </summary>
		public Task ResumeAsync()
		{
			if (State == PlaybackState.Paused || (State == PlaybackState.Stopped && Source != null))
			{
				State = PlaybackState.Playing;
			}
			return Task.FromResult(0);
		}

		public Task StopAsync()
		{
			State = PlaybackState.Stopped;
			return Task.FromResult(0);
		}
	}
}
