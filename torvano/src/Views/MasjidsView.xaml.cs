/*
 * Content view that loads its XAML layout, then reports itself to analytics as the current screen.
 */
using torvano.AppResources;
using torvano.Helpers;

using Xamarin.Forms;

namespace torvano.Views {
    public partial class MasjidsView : ContentView {
        public MasjidsView() {
            InitializeComponent();
            // GetType() gives the runtime type, so a subclass reports its own name.
            CommonUtils.AnalyticsSetCurrentScreen(LocalizationResources.masjid, this.GetType().Name);
        }
    }
}
