/*
 * Names six sound choices as string codes, Silent being "0" and the rest "1" through "5" in
 * declaration order.
 */
namespace Torreria.Utils
{
    public static class SoundConstants
    {
        public const string Silent = "0";
        public const string Beep1 = "1";
        public const string Beep2 = "2";
        public const string Adhan = "3";
        public const string AdhanAjman = "4";
        public const string AdhanDubai = "5";
    }
}
