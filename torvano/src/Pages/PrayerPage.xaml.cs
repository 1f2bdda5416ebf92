using DLToolkit.Forms.Controls;
using FormsEssentials;
using FormsEssentials.Pages;
using Torreria.Models.Home;
using Torreria.Models.Others;
using Plugin.DeviceOrientation;
using Plugin.DeviceOrientation.Abstractions;
using System;
using System.Collections.Generic;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace torvano.Pages
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class PrayerPage : BaseContentPage
    {
        /// <summary>
        /// Context aware flow columns, flow control
        /// </summary>
        /// <param name="prayersList">Prayers list.</param>
        public PrayerPage(List<Prayer> prayersList)
        {
            // Must run first so flowListView exists before ChangeUI uses it.
            InitializeComponent();

            //Set page title
            this.PageName = AppResources.LocalizationResources.prayer;

            //Set Content binding for the page
            BindingContext = new ViewModels.PrayerViewModel(prayersList);

            //Set Flow ui ration
            ChangeUI(CrossDeviceOrientation.Current.CurrentOrientation);

            //Set Orientation change event
            CrossDeviceOrientation.Current.OrientationChanged += Current_OrientationChanged;
        }

        /// <summary>
        /// Raised by the orientation plugin; errors are logged so a layout failure doesn't escape
        /// the event.
        /// </summary>
        private void Current_OrientationChanged(object sender, OrientationChangedEventArgs e)
        {
            try
            {
                ChangeUI(e.Orientation);
            }
            catch (Exception ex)
            {
                ex.LogException();
            }
        }

        /// <summary>
        /// Anything other than Portrait, including unknown orientations, gets four columns and the
        /// narrower landscape margins. The portrait margin matches the one set in XAML.
        /// </summary>
        private void ChangeUI(DeviceOrientations orientations)
        {
            try
            {
                //Handle flow Column
                this.flowListView.FlowColumnCount = orientations == DeviceOrientations.Portrait ? 2 : 4;

                //Handle Flow Margin
                this.flowListView.Margin = orientations == DeviceOrientations.Portrait ? new Thickness(20, 20, 20, 0) : new Thickness(30, 10, 30, 0);
            }
            catch (Exception ex)
            {
                ex.LogException();
            }
        }

        async void FlowListView_FlowItemTapped(object sender, ItemTappedEventArgs e)
        {
            Prayer prayer = e.Item as Prayer;

            // The add tile is told apart only by its PrayerType equalling the localized
            // "addprayer" text, so any prayer with that type opens the add page instead of the
            // edit page.
            if (prayer.PrayerType == AppResources.LocalizationResources.addprayer)
            {
                await NavigationServices.OpenPage(new AddPrayerPage(prayer), true);
            }
            else
            {
                await NavigationServices.OpenPage(new EditPrayerPage(prayer), true);
            }
        }

        protected override void OnAppearing()
        {
            base.OnAppearing();
            // The handler is taken off while the page is hidden, so the orientation source keeps no
            // closed page; a turn made meanwhile is applied when the page shows again.
            ChangeUI(CrossDeviceOrientation.Current.CurrentOrientation);
            CrossDeviceOrientation.Current.OrientationChanged -= Current_OrientationChanged;
            CrossDeviceOrientation.Current.OrientationChanged += Current_OrientationChanged;
        }

        protected override void OnDisappearing()
        {
            base.OnDisappearing();
            CrossDeviceOrientation.Current.OrientationChanged -= Current_OrientationChanged;
        }
    }
}
