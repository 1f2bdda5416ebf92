// Stands in for Plugin.SimpleAudioPlayer.ISimpleAudioPlayer.
using System;
using System.IO;

namespace Plugin.SimpleAudioPlayer
{
    public interface ISimpleAudioPlayer : IDisposable
    {
        event EventHandler PlaybackEnded;

        bool IsPlaying { get; }

        bool Loop { get; set; }

        bool Load(Stream audioStream);

        bool Load(string fileName);

        void Play();

        void Pause();

        void Stop();
    }
}
