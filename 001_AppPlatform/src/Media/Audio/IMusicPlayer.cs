/*
 * Declares a player that builds a queue from library item ids, and the queue controls: looping,
 * async play, resume, pause and stop.
 */
namespace App.Platform.Media.Audio
{
	public interface IMusicPlayer
	{
		IMusicQueue CreateQueueFromLibraryItems(System.Collections.Generic.IEnumerable<string> ids);
	}

	public interface IMusicQueue
	{
		bool Loop { get;set; }

		System.Threading.Tasks.Task PlayAsync();
		void Resume();
		void Pause();
		void Stop();
	}
}
