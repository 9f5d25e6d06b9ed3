/*
 * Gives each playback its own MediaPlayer and keeps it in a shared list while it runs, so stop,
 * pause and resume can reach every active sound. Bundled sounds are first written to a file
 * through IResourceMaterializer and then played like any other file.
 */
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using System.Threading.Tasks;
using Android.Media;
using App.Platform.Forms.Resources;
using App.Platform.Ioc.SimpleAdvancedInjector;
using App.Platform.Media.Audio;
using XLabs.Ioc;

namespace App.Platform.Android.Media.Audio
{
	/// <summary>
	/// Plays sound files and the app's bundled sounds, each through its own MediaPlayer.
	/// </summary>
	[Provides(typeof(ISoundPlayer), Singleton = true)]
	public class SoundPlayer : ISoundPlayer
	{
		/// <summary>
		/// A player leaves this list when it completes or when StopAllSounds clears it.
		/// </summary>
		protected List<MediaPlayer> players = new List<MediaPlayer>();

		public Task<bool> PlayFileAsync(string filename, bool duck = false)
		{
			var player = new MediaPlayer();
			player.SetDataSource(filename);
			player.Prepare();
			// Registers the completion handler before Start, so the player drops out of the list
			// once it finishes.
			player.Completion += (sender, e) => players.Remove(player);
			players.Add(player);
			player.Start();
			return Task.FromResult(true);
		}

		public Task<bool> PlayResourceAsync(string resourceName)
		{
			// Without an assembly given, resources are looked up in the app domain's base
			// assembly.
			return PlayResourceAsync(resourceName, Resolver.Resolve<App.Platform.Forms.AppDomain>().BaseAssembly);
		}

		public async Task<bool> PlayResourceAsync(string resourceName, Assembly assembly)
		{
			var materializer = Resolver.Resolve<IResourceMaterializer>();
			// Returns false without playing anything when the resource is absent.
			if (!materializer.ContainsResource(resourceName, assembly))
			{
				return false;
			}
			return await PlayFileAsync(await materializer.MaterializeResourceAsync(resourceName, assembly));
		}

		public bool SoundIsDisabled()
		{
			return false;
		}

		public void StopAllSounds()
		{
			// Iterates a copy of the list and then empties it, so stopped players are no longer
			// reached by pause or resume.
			foreach (var player in players.ToList())
			{
				player.Stop();
			}
			players.Clear();
		}

		public void PauseAllSounds()
		{
			// Only started players are paused, so the resume step below restarts just those and
			// leaves finished ones alone.
			foreach (var player in players.Where(p => p.State == MediaPlayer.PlayerState.Started))
			{
				player.Pause();
			}
		}

		public void ResumeAllSounds()
		{
			foreach (var player in players.Where(p => p.State == MediaPlayer.PlayerState.Paused))
			{
				player.Start();
			}
		}
	}
}
