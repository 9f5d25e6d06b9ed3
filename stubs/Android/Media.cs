// Stand-in for Android.Net, Android.Provider's media store and Android.Media's MediaPlayer: the
// media store is a table of ids to files; a player follows Android's state machine and plays on a
// clock, raising Completion when the file's duration has passed.
using System;
using System.Collections.Generic;
using System.IO;
using System.Threading.Tasks;
using Android.Content;

namespace Android.Net
{
	public class Uri
	{
		Uri(string text)
		{
			Text = text;
		}

		public string Text { get; }

		public static Uri Parse(string text)
		{
			return new Uri(text);
		}

		public static Uri WithAppendedPath(Uri baseUri, string pathSegment)
		{
			return new Uri(baseUri.Text.TrimEnd('/') + "/" + pathSegment);
		}

		public override string ToString() => Text;
	}
}

namespace Android.Provider
{
	public static class MediaStore
	{
		public static class Audio
		{
			public class Song
			{
				public string Id { get; set; }
				public string Title { get; set; }
				public string Artist { get; set; }
				public string Album { get; set; }
				public string Path { get; set; }
				public TimeSpan Duration { get; set; }
			}

			public static class Media
			{
				public static Android.Net.Uri ExternalContentUri { get; } = Android.Net.Uri.Parse("content://media/external/audio/media");

				/// <summary>The device's songs by id.</summary>
				public static Dictionary<string, Song> Songs { get; } = new Dictionary<string, Song>();

				/// <summary>The device's playlists by id: a title and the ids of its songs.</summary>
				public static Dictionary<string, KeyValuePair<string, List<string>>> Playlists { get; } = new Dictionary<string, KeyValuePair<string, List<string>>>();

				/// <summary>Adds each WAV file of the folder as a song, titled by its file name, as long as its header gives.</summary>
				public static void Scan(string folder)
				{
					foreach (var file in Directory.GetFiles(folder, "*.wav"))
					{
						var id = (Songs.Count + 1).ToString();
						Songs[id] = new Song { Id = id, Title = System.IO.Path.GetFileNameWithoutExtension(file), Artist = "Unknown artist", Album = "Unknown album", Path = file, Duration = Android.Media.MediaPlayer.WavDuration(file) };
					}
				}

				public static Song Find(Android.Net.Uri uri)
				{
					var prefix = ExternalContentUri.Text + "/";
					Song song;
					if (!uri.Text.StartsWith(prefix) || !Songs.TryGetValue(uri.Text.Substring(prefix.Length), out song) || !File.Exists(song.Path))
					{
						throw new FileNotFoundException("No media at " + uri);
					}
					return song;
				}
			}
		}
	}
}

namespace Android.Media
{
	using Android.Provider;

	public class MediaPlayer
	{
		public enum PlayerState
		{
			Idle,
			Initialized,
			Prepared,
			Started,
			Paused,
			Stopped,
			PlaybackCompleted,
		}

		/// <summary>The app process the players belong to: the host starts a new one with each start of the
		/// app, and the players of earlier ones are no longer the device's.</summary>
		public static int Process { get; set; }

		/// <summary>The files this process's players started, in order, and its players playing now.</summary>
		public static List<string> Started { get; } = new List<string>();
		public static List<MediaPlayer> Playing { get; } = new List<MediaPlayer>();

		readonly int process = Process;

		MediaStore.Audio.Song song;
		DateTime startedAt;
		TimeSpan position;
		int generation;

		PlayerState state;

		public PlayerState State
		{
			get => state;
			private set
			{
				state = value;
				lock (Started)
				{
					Playing.Remove(this);
					if (value == PlayerState.Started && process == Process)
					{
						Playing.Add(this);
					}
				}
			}
		}

		public event EventHandler Completion;

		public Task SetDataSourceAsync(Context context, Android.Net.Uri uri)
		{
			Require(PlayerState.Idle);
			song = MediaStore.Audio.Media.Find(uri);
			State = PlayerState.Initialized;
			return Task.FromResult(0);
		}

		/// <summary>A file: a WAV file plays for the length its header gives, anything else at once.</summary>
		public void SetDataSource(string path)
		{
			Require(PlayerState.Idle);
			if (!File.Exists(path))
			{
				throw new FileNotFoundException("No media at " + path);
			}
			song = new MediaStore.Audio.Song { Path = path, Duration = WavDuration(path) };
			State = PlayerState.Initialized;
		}

		internal static TimeSpan WavDuration(string path)
		{
			var bytes = File.ReadAllBytes(path);
			if (bytes.Length < 44 || System.Text.Encoding.ASCII.GetString(bytes, 0, 4) != "RIFF")
			{
				return TimeSpan.Zero;
			}
			var byteRate = BitConverter.ToInt32(bytes, 28);
			return byteRate > 0 ? TimeSpan.FromSeconds((bytes.Length - 44) / (double)byteRate) : TimeSpan.Zero;
		}

		public void Reset()
		{
			generation++;
			song = null;
			State = PlayerState.Idle;
		}

		public void Prepare()
		{
			Require(PlayerState.Initialized, PlayerState.Stopped);
			position = TimeSpan.Zero;
			State = PlayerState.Prepared;
		}

		public void SeekTo(int msec)
		{
			Require(PlayerState.Prepared, PlayerState.Started, PlayerState.Paused, PlayerState.PlaybackCompleted);
			position = TimeSpan.FromMilliseconds(msec);
			if (State == PlayerState.Started)
			{
				Start();
			}
		}

		public void Start()
		{
			Require(PlayerState.Prepared, PlayerState.Started, PlayerState.Paused, PlayerState.PlaybackCompleted);
			if (State == PlayerState.PlaybackCompleted)
			{
				position = TimeSpan.Zero;
			}
			State = PlayerState.Started;
			lock (Started) if (process == Process) Started.Add(song.Path);
			startedAt = DateTime.UtcNow;
			var run = ++generation;
			Xamarin.Forms.Device.StartTimer(song.Duration - position > TimeSpan.Zero ? song.Duration - position : TimeSpan.FromMilliseconds(1), () =>
			{
				if (run == generation && State == PlayerState.Started)
				{
					State = PlayerState.PlaybackCompleted;
					Completion?.Invoke(this, EventArgs.Empty);
				}
				return false;
			});
		}

		public string Path => song?.Path;

		public int CurrentPosition => (int)(State == PlayerState.Started ? position + (DateTime.UtcNow - startedAt) : position).TotalMilliseconds;

		public void Pause()
		{
			Require(PlayerState.Started, PlayerState.Paused);
			if (State == PlayerState.Started)
			{
				position += DateTime.UtcNow - startedAt;
				generation++;
			}
			State = PlayerState.Paused;
		}

		public void Stop()
		{
			Require(PlayerState.Prepared, PlayerState.Started, PlayerState.Paused, PlayerState.Stopped, PlayerState.PlaybackCompleted);
			generation++;
			State = PlayerState.Stopped;
		}

		void Require(params PlayerState[] states)
		{
			if (Array.IndexOf(states, State) < 0)
			{
				throw new InvalidOperationException("MediaPlayer: illegal call in state " + State);
			}
		}
	}
}
