/*
 * Builds the compiled XAML dashboard view and reports it as the current analytics screen when
 * constructed.
 */
using Xamarin.Forms.Xaml;

namespace torvano.Views
{

    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class DashboardView : Xamarin.Forms.ContentView
    {
        #region Constructor
        public DashboardView()
        {
            InitializeComponent();
            // GetType().Name reports the runtime type, so a subclass would be logged under its own
            // name.
            Helpers.CommonUtils.AnalyticsSetCurrentScreen(AppResources.LocalizationResources.dashboard, GetType().Name);
        }
        #endregion

    }
}
