/*
 * Music player that ignores the given ids and always returns a new queue that does nothing.
 */
namespace App.Platform.Media.Audio
{
    using System.Collections.Generic;

    public class DummyMusicPlayer : IMusicPlayer
    {
        public IMusicQueue CreateQueueFromLibraryItems(IEnumerable<string> ids)
        {
            return new DummyMusicQueue();
        }
    }
}
