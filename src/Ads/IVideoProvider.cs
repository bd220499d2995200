/*
 * Video ad provider contract: check the cache, cache a video and show it, with separate start,
 * finish and result events.
 */
using System;
namespace peldador.Ads {
    public interface IVideoProvider : IAdProvider {
        event EventHandler<EventArgs> VideoStarted;
        event EventHandler<EventArgs> VideoFinished;
        event EventHandler<EventArgs> VideoResult;

        bool IsVideoCached ();
        void CacheVideo ();
        void ShowVideo ();
    }
}
