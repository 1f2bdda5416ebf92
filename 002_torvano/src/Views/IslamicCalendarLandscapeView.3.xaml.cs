using TorvaNo;
using System.Timers;
using Xamarin.Essentials;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using TorvaNo.Services;
using Plugin.LatestVersion;
using Torreria.Prayertime.Services;
using Torreria;

namespace torvano.Views
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class IslamicCalendarLandscapeView : ContentView
    {
        public IslamicCalendarLandscapeView()
        {
            // Builds the XAML-declared layout; it must run before any named element from the
            // markup is used.
            InitializeComponent();
            parent = (IslamicCalendarLandscapeView)this.Parent;

            // When no culture is set, WeekStartDay keeps its current value.
            if (myCulture != null)
            {
                WeekStartDay = myCulture.DateTimeFormat.FirstDayOfWeek;
            }
        }
    }
}
