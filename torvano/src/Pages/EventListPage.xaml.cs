/*
 * Shows events split into Hijri and Gregorian tabs, built from two tappable views that act as
 * toggles. Each tap handler sets the view model's IsHijriEvents flag and then calls
 * ChangeSelection. ChangeSelection restyles the toggles, resets EventsLst and calls FilterData, so
 * the flag is already set when the data is filtered. The constructor opens on the Hijri tab
 * without setting the flag itself.
 */
using FormsEssentials;
using FormsEssentials.Pages;
using torvano.AppResources;
using torvano.ViewModels;
using System;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace torvano.Pages
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class EventListPage : BaseContentPage
    {
        ReligiousHolidaysEventsViewModel viewModel;

        public EventListPage()
        {
            try
            {
                InitializeComponent();
                PageName = LocalizationResources._event;
                // Assigned together with BindingContext, so the page bindings and the tap handlers
                // work on one view model instance.
                BindingContext = viewModel = new ReligiousHolidaysEventsViewModel();
                ChangeSelection(hijariView, lblHijari);
            }
            catch (Exception ex)
            {
                // Errors are logged here and not rethrown, so a failure leaves the page partly set
                // up.
                ex.LogException(false);
            }
        }

        void Handle_Tapped_HijriEvent(object sender, EventArgs e)
        {
            try
            {
                viewModel.IsHijriEvents = true;
                ChangeSelection(hijariView, lblHijari);
            }
            catch (Exception ex)
            {
                ex.LogException(false);
            }
        }

        void Handle_Tapped_GregorianEvent(object sender, EventArgs e)
        {
            try
            {
                viewModel.IsHijriEvents = false;
                ChangeSelection(gregorianView, lblGregorian);
            }
            catch (Exception ex)
            {
                ex.LogException(false);
            }
        }

        private void ChangeSelection(FormsEssentials.Controls.RoundedCornerView view, FormsEssentials.Controls.Label label)
        {
            try
            {
                // Both toggles are reset to the unselected look first, so only the one styled
                // below stays highlighted.
                hijariView.FillColor = gregorianView.FillColor = Xamarin.Forms.Color.Transparent;
                lblHijari.TextColor = lblGregorian.TextColor = Xamarin.Forms.Color.Gray;

                view.FillColor = Xamarin.Forms.Color.FromHex(AppColorResources.teal);
                label.TextColor = Xamarin.Forms.Color.White;

                // EventsLst is replaced with an empty collection before FilterData runs.
                viewModel.EventsLst = new System.Collections.ObjectModel.ObservableCollection<Torreria.Models.Notification.Events>();
                viewModel.FilterData();
            }
            catch (Exception ex)
            {
                ex.LogException(false);
            }
        }
    }
}
