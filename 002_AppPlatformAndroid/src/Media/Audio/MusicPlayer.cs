/*
 * Plays a sequence of device music library tracks, one MediaPlayer per MediaStore audio id.
 * CreateQueueFromLibraryItems builds a MusicQueue, which starts setting every data source at once,
 * and keeps only a weak reference to it. PlayAsync waits for the current player's source, then
 * prepares and starts it. Its completion handler stops that player and plays the next one,
 * wrapping to the first when Loop is set or stopping the queue at the end.
 */
using App.Platform.Ioc.SimpleAdvancedInjector;

using Android.Content;
using Android.Media;
using Android.Provider;
using Android.Runtime;

using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;

using Xamarin.Forms;

using ProgressDialog = Android.App.ProgressDialog;

using App.Platform.Api;

using App.Platform.Media.Audio;

namespace App.Platform.Android.Media.Audio {
	[Provides(typeof(IMusicPlayer), Singleton = true)]
	public class MusicPlayer : IMusicPlayer {
		internal List<WeakReference<MusicQueue>> musicQueues = new List<WeakReference<MusicQueue>>();

		public MusicPlayer() { 

		}

		public IMusicQueue CreateQueueFromLibraryItems(IEnumerable<string> ids) {
			MusicQueue queue = new MusicQueue();
			queue.InitializeMediaPlayers(ids);
			// The weak reference tracks the queue without keeping it alive; the caller owns it.
			musicQueues.Add(new WeakReference<MusicQueue>(queue));
			return queue;
		}

		internal class MusicQueue : IMusicQueue {
			protected MediaPlayer CurrentMediaPlayer;

			internal Dictionary<MediaPlayer, Task> MediaPlayerTasks = new Dictionary<MediaPlayer, Task>();
			internal List<MediaPlayer> MediaPlayers = new List<MediaPlayer>();

			public MusicQueue() { }

			public bool Loop { get; set; }

			public void InitializeMediaPlayers(IEnumerable<string> ids) {
				foreach (string id in ids) {
					MediaPlayer mp = new MediaPlayer();
					Task playTask = mp.SetDataSourceAsync(Xamarin.Forms.Forms.Context, global::Android.Net.Uri.WithAppendedPath(MediaStore.Audio.Media.ExternalContentUri, id));
					MediaPlayers.Add(mp);
					// Kept so PlayAsync can wait until this player's source is set before
					// preparing it.
					MediaPlayerTasks[mp] = playTask;
					mp.Completion += OnMediaPlayerCompletion;
				}
			}

			public async Task PlayAsync() {
				if (MediaPlayers.Count > 0) {
					// With no current player, playback begins at the first track; an empty queue
					// does nothing.
					CurrentMediaPlayer = CurrentMediaPlayer ?? MediaPlayers.First();

					await MediaPlayerTasks[CurrentMediaPlayer];

					// A stopped MediaPlayer must be prepared again before it can start, so every
					// play prepares.
					CurrentMediaPlayer.Prepare();
					CurrentMediaPlayer.SeekTo(0);
					CurrentMediaPlayer.Start();
				}
			}
			public void Pause() {
				if (CurrentMediaPlayer == null) return;
				CurrentMediaPlayer.Pause();
			}

			public void Resume() {
				if (CurrentMediaPlayer == null) return;
				CurrentMediaPlayer.Start();
			}

			public void Stop() {
				// Only the players up to the current one have been prepared; the later ones are
				// still initialized, where Stop is illegal.
				foreach (MediaPlayer mp in MediaPlayers.Take(MediaPlayers.IndexOf(CurrentMediaPlayer) + 1)) {
					mp.Stop();
				}
				CurrentMediaPlayer = null;
			}

			protected async void OnMediaPlayerCompletion(object sender, EventArgs e) {
				if (CurrentMediaPlayer == null) return;

				CurrentMediaPlayer.Stop();

				int currentIndex = MediaPlayers.IndexOf(CurrentMediaPlayer);
				int nextIndex = currentIndex + 1;

				// With three players and the last one finishing, nextIndex is 3, which either
				// restarts or ends the queue.
				if (nextIndex >= MediaPlayers.Count) {
					if (Loop) {
						CurrentMediaPlayer = MediaPlayers[0];
						await PlayAsync();
					} else {
						Stop();
					}
					return;
				}

				CurrentMediaPlayer = MediaPlayers[nextIndex];
				await PlayAsync();
			}
		}
	}
}
