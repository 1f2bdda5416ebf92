/*
 * A popup page for editing a masjid search filter: it seeds a view model from the given filter,
 * and the slider and option views edit that view model's state. On save it builds a new
 * FindMasjidFilter from that state, hands it to any DoneAction subscriber, then closes itself.
 */
using System;
using torvano.Helpers;
using torvano.ViewModels;
using Xamarin.Forms;
using FormsEssentials;
using torvano.AppResources;
using Rg.Plugins.Popup.Pages;
using FormsEssentials.Helper;
using torvano.Models;

namespace torvano.Popups
{
    public partial class MasjidFilterPopup : PopupPage
    {
        MasjidFilterViewModel _viewModel;

        public event Action<FindMasjidFilter> DoneAction;

        public MasjidFilterPopup(FindMasjidFilter findMasjidFilter)
        {
            InitializeComponent();
            CommonUtils.AnalyticsSetCurrentScreen(LocalizationResources.masjid,GetType().Name);
            BindingContext = _viewModel = new MasjidFilterViewModel(findMasjidFilter);

            FlowDirection = FormsConstants.AppFlowDirection;
            if (Settings.SelectedLanguage.Language == AppLanguage.Arabic)
            {
                // Only Android gets the 180-degree turn for Arabic; other platforms keep a
                // rotation of 0.
                slider.Rotation = Device.RuntimePlatform == "Android" ? -180 : 0;
            }
        }

        private async void ImageButton_Clicked(object sender, EventArgs e)
        {

            // Closing here never raises DoneAction, so the caller gets no edits.
            await NavigationServices.ClosePopupPage(true);
        }

        private void CustomSlider_ValueChanged(object sender, ValueChangedEventArgs e)
        {
            try
            {
                // The slider value is scaled by 10, truncated and floored at 1: 0.37 gives 3, and
                // 0.05 gives 1.
                if (e.NewValue * 10 > 1)
                {
                    _viewModel.Maximum = (int)(e.NewValue * 10);
                }
                else
                {
                    _viewModel.Maximum = 1;
                }
            }
            catch (Exception exp)
            {
                exp.LogException();
            }
        }

        private async void Save_Clicked(object sender, EventArgs e)
        {
            try
            {
                // A new filter is built, so the one passed to the constructor is not changed here.
                var filter = new FindMasjidFilter();
                filter.KM = _viewModel.Maximum;
                filter.All = _viewModel.AllViewSelected;
                filter.SpecialNeeds = _viewModel.SpecialNeedsViewSelected;
                filter.Jummah = _viewModel.JummahViewSelected;
                filter.Time = _viewModel.TimeViewSelected;
                filter.Woman = _viewModel.WomanViewSelected;
                filter.MosqueType = _viewModel.Jamatime;

                if (DoneAction != null)
                {
                    DoneAction(filter);
                }
                // The popup closes whether or not anyone subscribed to DoneAction.
                await NavigationServices.ClosePopupPage(true);
            }
            catch (Exception exp)
            {
                exp.LogException();
            }
        }
    }
}
