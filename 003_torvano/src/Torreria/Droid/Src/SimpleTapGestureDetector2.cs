namespace Torreria.Droid.Src
{
    /// <summary>
    /// The moon screen's tap listener; it behaves as the qibla screen's.
    /// </summary>
    public class SimpleTapGestureDetector2 : SimpleTapGestureDetector
    {
    }
}
