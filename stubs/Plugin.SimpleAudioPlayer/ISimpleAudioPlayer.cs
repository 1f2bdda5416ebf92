// Stands in for Plugin.SimpleAudioPlayer.ISimpleAudioPlayer.
using System;

namespace Plugin.SimpleAudioPlayer
{
    /// <summary>
    /// Lacks the plug-in's Pause and Seek.
    /// </summary>
    public interface ISimpleAudioPlayer : IDisposable
    {
        event EventHandler PlaybackEnded;

        bool Load(string fileName);

        void Play();

        void Stop();
    }
}
