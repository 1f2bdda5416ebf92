// Stands in for the audio player: no sound here; playing is recorded in OutsideApp ("sound: play <file>") and the host ends it.
using System;
using System.IO;
using Xamarin.Essentials;

namespace Plugin.SimpleAudioPlayer
{
    public class SimpleAudioPlayerImplementation : ISimpleAudioPlayer
    {
        string source;

        public event EventHandler PlaybackEnded;

        public bool IsPlaying { get; private set; }

        public bool Loop { get; set; }

        /// <summary>The sound loaded last (a file name, or "stream").</summary>
        public string Source => source;

        public bool Load(Stream audioStream)
        {
            Stop();
            source = audioStream == null ? null : "stream";
            return source != null;
        }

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
            IsPlaying = true;
            OutsideApp.Record("sound", "play " + source);
        }

        public void Pause() => IsPlaying = false;

        public void Stop()
        {
            if (!IsPlaying)
                return;
            IsPlaying = false;
            OutsideApp.Record("sound", "stop " + source);
        }

        /// <summary>Called by the host: the sound reached its end (it starts again when Loop is set).</summary>
        public void FinishPlayback()
        {
            if (!IsPlaying || Loop)
                return;
            IsPlaying = false;
            PlaybackEnded?.Invoke(this, EventArgs.Empty);
        }

        public void Dispose() => Stop();
    }
}
