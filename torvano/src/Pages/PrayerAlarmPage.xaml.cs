/*
 * Builds the page's XAML controls, sets PageName from localized resources, then binds a new
 * PrayerAlarmViewModel instance.
 */
using torvano.AppResources;
using torvano.ViewModels;

namespace torvano.Pages
{
    public partial class PrayerAlarmPage
    {
        public PrayerAlarmPage()
        {
            // Runs first so the XAML-declared elements exist before the page's properties are
            // assigned.
            InitializeComponent();

            PageName = LocalizationResources.addPrayerAlert;

            BindingContext = new PrayerAlarmViewModel();
        }
    }
}
