/*
 * Holds no state or behaviour beyond what BaseViewModel provides.
 */
using FormsEssentials;

namespace torvano.ViewModels
{
    public class PrayerAlarmViewModel : BaseViewModel
    {
        public PrayerAlarmViewModel()
        {
        }
    }
}
