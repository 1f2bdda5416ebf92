// Stands in for Plugin.SimpleAudioPlayer.CrossSimpleAudioPlayer.
namespace Plugin.SimpleAudioPlayer
{
    /// <summary>
    /// Lacks the plug-in's CreateSimpleAudioPlayer.
    /// </summary>
    public static class CrossSimpleAudioPlayer
    {
        public static ISimpleAudioPlayer Current { get; } = new SimpleAudioPlayerImplementation();
    }
}
