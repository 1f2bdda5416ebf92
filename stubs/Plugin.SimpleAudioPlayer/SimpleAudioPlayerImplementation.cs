// Stands in for the audio player: no sound here; playing and stopping are recorded in OutsideApp ("sound: play <file>").
using System;
using Xamarin.Essentials;

namespace Plugin.SimpleAudioPlayer
{
    public class SimpleAudioPlayerImplementation : ISimpleAudioPlayer
    {
        string source;
        bool isPlaying;

        /// <summary>Never raised: with no sound, playback ends only by Stop.</summary>
        public event EventHandler PlaybackEnded { add { } remove { } }

        /// <summary>A name of the app's sound files, as packaged beside the app (e.g. "azan.mp3").</summary>
        public bool Load(string fileName)
        {
            Stop();
            source = string.IsNullOrEmpty(fileName) ? null : fileName;
            return source != null;
        }

        public void Play()
        {
            if (source == null)
                return;
            isPlaying = true;
            OutsideApp.Record("sound", "play " + source);
        }

        public void Stop()
        {
            if (!isPlaying)
                return;
            isPlaying = false;
            OutsideApp.Record("sound", "stop " + source);
        }

        public void Dispose() => Stop();
    }
}
