/*
 * Sets up a page for adding a prayer, whose view model is built from the given item and serves as
 * its binding context. A tap opens a searchable popup of prayer type names, and the picked name is
 * mapped back to a prayer type object on the view model. The main view's margin follows device
 * orientation. Orientation events are handled while the page is shown and unhooked when it hides.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using FormsEssentials.Dialogue;
using FormsEssentials.Pages;
using torvano.AppResources;
using torvano.ViewModels;
using Plugin.DeviceOrientation;
using Plugin.DeviceOrientation.Abstractions;
using Rg.Plugins.Popup.Extensions;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using torvano.Views;
using Torreria.Models.Home;
using FormsEssentials;

namespace torvano.Pages
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class AddPrayerPage : BaseContentPage
    {
        #region  Fields

        /// <summary>
        /// Built once in the constructor; the picker reads PrayerTypeList from it and writes
        /// SelectedPrayerType back.
        /// </summary>
        private AddPrayerViewModel viewModel;

        #endregion

        #region  Constructor

        public AddPrayerPage(Prayer selectedItem)
        {
            InitializeComponent();

            //Setting Title
            PageName = LocalizationResources.addprayer;

            //Setting BindingContext
            BindingContext = viewModel = new AddPrayerViewModel(selectedItem);

            // Applies the margin at once, since no orientation event fires until the device turns.
            ChangeUI(CrossDeviceOrientation.Current.CurrentOrientation);
            CrossDeviceOrientation.Current.OrientationChanged += Current_OrientationChanged;

        }
        #endregion

        #region  Events

        async void Prayer_Tapped(object sender, EventArgs e)
        {
            try
            {
                // Only names go to the dialogue, so the pick comes back as a string, not an
                // object.
                List<string> listSource = viewModel.PrayerTypeList.Select(x => x.PrayerTypeName).ToList();
                var settings = new PickerDialogueSettings
                {
                    ListData = listSource,
                    TitleText = LocalizationResources.selectPrayerType
                };
                // Maps the picked name to the first type with an equal name. Duplicate names
                // resolve to the first one, and no match sets null.
                settings.Search += ((pickedName) =>
                        {
                            try
                            {
                                viewModel.SelectedPrayerType = viewModel.PrayerTypeList.FirstOrDefault(x => x.PrayerTypeName.Equals(pickedName));
                            }
                            catch (Exception ex)
                            {
                                ex.LogException();
                            }
                        });
                PickerSearchDialogue pickerDialogue = new PickerSearchDialogue(settings);
                // Returns once the popup is shown; the Search callback runs later, when a name is
                // picked.
                await Navigation.PushPopupAsync(pickerDialogue, true);
            }
            catch (Exception ex)
            {
                ex.LogException();
            }
        }

        void Current_OrientationChanged(object sender, OrientationChangedEventArgs e)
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
        #endregion

        #region  Private Methods
        private void ChangeUI(DeviceOrientations orientations)
        {
            try
            {
                // For example, Portrait gives 20 on all sides, while any other value gives 40 left
                // and right and 20 top and bottom.
                mainView.Margin = orientations == DeviceOrientations.Portrait ? 
                                                new Thickness(20) : 
                                                new Thickness(40, 20);
            }
            catch (Exception ex)
            {

                ex.LogException();
            }
        }

        void TapGestureRecognizer_Tapped(object sender, System.EventArgs e)
        {
            // Focusing the picker opens its time selector, so a tap on the surrounding area works
            // like a tap on the picker.
            prayerTimePicker.Focus();
        }

        protected override void OnAppearing()
        {
            base.OnAppearing();
            // The handler is taken off while the page is hidden, so the orientation source keeps no
            // closed page; a turn made meanwhile is applied when the page shows again.
            ChangeUI(CrossDeviceOrientation.Current.CurrentOrientation);
            // The constructor already subscribed, so removing first keeps a single handler after
            // the first OnAppearing.
            CrossDeviceOrientation.Current.OrientationChanged -= Current_OrientationChanged;
            CrossDeviceOrientation.Current.OrientationChanged += Current_OrientationChanged;
        }

        protected override void OnDisappearing()
        {
            base.OnDisappearing();
            CrossDeviceOrientation.Current.OrientationChanged -= Current_OrientationChanged;
        }
        #endregion
    }
}
