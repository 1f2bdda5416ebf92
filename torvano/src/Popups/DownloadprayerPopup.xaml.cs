/*
 * Shows a popup where the user picks a monthly or yearly span for downloading a prayer list around
 * a chosen date. The constructor binds a view model built from that date. Each tap handler marks
 * its option through ChangeSelection, then stores the span in the view model's month_type.
 */
using FormsEssentials;
using FormsEssentials.Controls;
using torvano.AppResources;
using torvano.Helpers;
using torvano.ViewModels;
using Rg.Plugins.Popup.Pages;
using System;
using Xamarin.Essentials;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace torvano.Popups
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class DownloadprayerPopup : PopupPage
    {
        /// <summary>
        /// Also the BindingContext, so tap handlers update the object the page binds to.
        /// </summary>
        private DownloadprayerViewModel viewModel;


        public DownloadprayerPopup(DateTime selectedDate)
        {
            InitializeComponent();
            CommonUtils.AnalyticsSetCurrentScreen(LocalizationResources.downloadPrayerList, this.GetType().Name);

            BindingContext = viewModel = new DownloadprayerViewModel(selectedDate);
            FlowDirection = FormsEssentials.Helper.FormsConstants.AppFlowDirection;
        }

        private void Handle_Tapped_Monthly(object sender, EventArgs e)
        {
            try
            {
                ChangeSelection(lblmonthly, monthlyRoundView);
                // month_type holds a count of months: 1 here, 12 for yearly.
                viewModel.month_type = 1;
            }
            catch (Exception ex)
            {
                ex.LogException();
            }

        }
        private void Handle_Tapped_Yearly(object sender, EventArgs e)
        {
            try
            {
                ChangeSelection(lblYearly, yearlyRoundView);
                viewModel.month_type = 12;
            }
            catch (Exception ex)
            {
                ex.LogException();
            }

        }

        public event System.Action HijriAction;

        public event System.Action GregorianAction;

        public void ChangeSelection(FormsEssentials.Controls.Label lbl, RoundedCornerView roundedCornerView)
        {
            try
            {
                // Resetting both options first leaves only one highlighted after a tap.
                lblmonthly.TextColor = lblYearly.TextColor = Color.Black;
                monthlyRoundView.IsVisible = yearlyRoundView.IsVisible = false;
                // A missing theme key throws here and is only logged, so neither option stays
                // highlighted while the handler still sets month_type.
                lbl.TextColor = Color.FromHex(Application.Current.Resources["themeDarkColor"].ToString());
                roundedCornerView.IsVisible = true;
            }
            catch (Exception ex)
            {
                ex.LogException();
            }
        }
    }
}
