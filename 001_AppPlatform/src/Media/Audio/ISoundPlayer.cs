/*
 * Declares playback of a file or embedded resource, each yielding a bool task, plus a disabled
 * check and global stop, pause and resume.
 */
using System;
using System.Reflection;
using System.Threading.Tasks;

namespace App.Platform.Media.Audio
{
	public interface ISoundPlayer
	{
		Task<bool> PlayFileAsync (string filename, bool duck = false);
		Task<bool> PlayResourceAsync (String resourceName);
		/// <summary>
		/// Unlike the single-argument overload, this one names the assembly that holds the
		/// resource.
		/// </summary>
		Task<bool> PlayResourceAsync (String resourceName, Assembly assembly);

		bool SoundIsDisabled ();
		void StopAllSounds ();
		void PauseAllSounds ();
		void ResumeAllSounds ();
	}
}
