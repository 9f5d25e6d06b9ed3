/*
 * Music queue whose playback calls do nothing: PlayAsync completes immediately, and Loop only
 * stores its value.
 */
namespace App.Platform.Media.Audio
{
    using System.Threading.Tasks;

    public class DummyMusicQueue : IMusicQueue
    {
        public bool Loop { get; set; }
        public Task PlayAsync() { return Task.FromResult(false); }
        public void Resume() { }
        public void Pause() { }
        public void Stop() { }
    }
}
