using Xamarin.Forms;
using Torreria.Data.Objects;
using torvano.AppResources;
using Torreria.Data;
using Torreria.Localization;
using static torvano.Helpers.GlobalVariables;
using Xamarin.Essentials;

namespace torvano.Pages
{
    public partial class ReligiousHolidaysEventsPage : BaseMasterDetailPage
    {
        /// <summary>
        /// Loads the XAML first, because FindByName returns nothing for named elements until the
        /// markup is loaded.
        /// </summary>
        private void InitializeComponent()
        {
            global::Xamarin.Forms.Xaml.Extensions.LoadFromXaml(this, typeof(ReligiousHolidaysEventsPage));

#pragma warning disable CS0103
            mainPageContent = (global::Xamarin.Forms.Frame)this.FindByName("mainPageContent");
            navigationDetailsView = (global::torvano.Views.NavigationDetailsView)this.FindByName("navigationDetailsView");
            hijariView = (global::FormsEssentials.Controls.RoundedCornerView)this.FindByName("hijariView");
            lblHijari = (global::FormsEssentials.Controls.Label)this.FindByName("lblHijari");
            gregorianView = (global::FormsEssentials.Controls.RoundedCornerView)this.FindByName("gregorianView");
            lblGregorian = (global::FormsEssentials.Controls.Label)this.FindByName("lblGregorian");
            listView = (global::DLToolkit.Forms.Controls.FlowListView)this.FindByName("listView");
        }
#pragma warning restore CS0103
    }
}
