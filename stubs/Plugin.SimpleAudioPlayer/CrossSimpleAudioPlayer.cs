// Stands in for Plugin.SimpleAudioPlayer.CrossSimpleAudioPlayer.
namespace Plugin.SimpleAudioPlayer
{
    public static class CrossSimpleAudioPlayer
    {
        /// <summary>Typed as the stand-in, so the host reaches FinishPlayback directly.</summary>
        public static SimpleAudioPlayerImplementation Current { get; } = new SimpleAudioPlayerImplementation();

        public static ISimpleAudioPlayer CreateSimpleAudioPlayer() => new SimpleAudioPlayerImplementation();
    }
}
