/*
 * Backs the add-prayer screen: it loads the prayer types for the user's language, lets the user
 * pick a type, time and alarm, and sends the new prayer for the date of the Prayer it was opened
 * with. A controller built around this instance makes both service calls and reports back through
 * the on... methods, which dismiss the loading indicator shown before each call. Picking a type
 * through SelectedPrayerType sets the name, description and free-text mode that SaveTapped then
 * checks and sends.
 */
using System;
using System.Collections.Generic;
using System.Windows.Input;
using FormsEssentials;
using Torreria.ControllerImpl;
using Torreria.Controllers;
using Torreria.Models.AddPrayer;
using Torreria.Models.Home;
using torvano.AppResources;
using torvano.Helpers;
using Xamarin.Essentials;
using Xamarin.Forms;

namespace torvano.ViewModels
{
    public class AddPrayerViewModel : BaseViewModel, Torreria.Views.IAddPrayer
    {
        IAddPrayerController mPrayerViewController;
        private Prayer objPrayer;
        private string _prayers;
        private string _prayerDescription;
        private bool _isPrayerDescription;
        private bool _isPrayerOther;
        private bool alarmReminder;

        private TimeSpan _prayertime;
        public ICommand SaveCommand { get; private set; }
        /// <summary>
        /// Alarm flag in the form sent to the service: "1" when AlarmReminder is on and "2" when it
        /// is off. The AlarmReminder setter keeps it in step.
        /// </summary>
        string alarmison = "2";
        /// <summary>
        /// Passed unchanged as the action mode of every add call made by SaveTapped.
        /// </summary>
        public string actionMode = "insert";

        List<PrayerType> _prayerTypeList;
        PrayerType _selectedPrayerType;

        public AddPrayerViewModel(Prayer selectedItem)
        {
            PrayerTypeList = new List<PrayerType>();

            // The controller gets this instance as its view, so its results come back through
            // onPrayerTypeSuccess/Failure and onAddCustomPrayerSuccess/Failure.
            mPrayerViewController = new AddPrayerControllerImps(this);
            SaveCommand = new Command(SaveTapped);

            IsPrayerDescription = false;

            objPrayer = selectedItem;

            // Setting the property rather than the field also turns alarmison from "2" to "1", so
            // a new prayer starts with the reminder on.
            AlarmReminder = true;
            // Defaults the picker to the current time of day.
            Prayertime = DateTime.Now.TimeOfDay;

            // Shown before the type request and dismissed in onPrayerTypeSuccess or
            // onPrayerTypeFailure.
            DependencyService.Get<FormsEssentials.DependencyServices.ICommonUtils>().ShowLoading(string.Empty, string.Empty);
            mPrayerViewController.callGetPrayerTypeAPI(Settings.SelectedLanguage.Code, Settings.UserId);
        }

        public string Prayers
        {
            get { return _prayers; }
            set
            {
                _prayers = value;
                OnPropertyChanged(nameof(Prayers));
            }
        }

        public string PrayerDescription
        {
            get { return _prayerDescription; }
            set
            {
                _prayerDescription = value;
                OnPropertyChanged(nameof(PrayerDescription));
            }
        }

        public bool IsPrayerDescription
        {
            get { return _isPrayerDescription; }
            set
            {
                _isPrayerDescription = value;
                OnPropertyChanged(nameof(IsPrayerDescription));
            }
        }


        public bool IsPrayerOther
        {
            get { return _isPrayerOther; }
            set
            {
                _isPrayerOther = value;

                OnPropertyChanged(nameof(IsPrayerOther));
                // IsPrayerNormal has no setter and is derived from this flag, so its change is
                // raised here too.
                OnPropertyChanged(nameof(IsPrayerNormal));
            }
        }

        public bool IsPrayerNormal
        {
            get { return !IsPrayerOther; }
        }

        public bool AlarmReminder
        {
            get { return alarmReminder; }
            set
            {
                alarmReminder = value;
                alarmison = alarmReminder ? "1" : "2";
                OnPropertyChanged(nameof(AlarmReminder));
            }
        }

        public TimeSpan Prayertime
        {
            get { return _prayertime; }
            set
            {
                _prayertime = value;
                OnPropertyChanged(nameof(Prayertime));
                // PrayerTimeString is computed from Prayertime, so bound labels are told that it
                // changed as well.
                OnPropertyChanged(nameof(PrayerTimeString));
            }
        }
        public string PrayerTimeString
        {
            get
            {
                // Adds the time to today's date only to format it. For example, 19:30 gives
                // "19:30", which is then handed to ToConvert24to12 for display.
                DateTime currentDatetime = DateTime.Now.Date + Prayertime;
                return CommonUtils.ToConvert24to12(currentDatetime.ToString("HH:mm"));
            }
        }

        async void SaveTapped()
        {
            try
            {
                // Builds zero-padded 24-hour text for the service and drops the seconds. For
                // example, 7 h 5 min gives "07:05".
                string prayerTime = string.Format("{0}:{1}", Prayertime.Hours.ToString("#00"), Prayertime.Minutes.ToString("#00"));

                // Prayers is set only through SelectedPrayerType, so an empty value means no type
                // was picked; a cleared selection keeps the old name, so it is checked too.
                if (string.IsNullOrEmpty(Prayers) || SelectedPrayerType == null)
                {
                    await NavigationServices.DisplayAlert(string.Empty, LocalizationResources.selectPrayerType, LocalizationResources.ok, CommonUtils.CommonAlertConfig());
                    return;
                }

                // The "other" type (any type SelectedPrayerType put in free-text mode) needs a
                // user-written description, which is sent in place of the type name.
                if (!string.IsNullOrEmpty(Prayers) && IsPrayerOther && string.IsNullOrEmpty(PrayerDescription))
                {
                    await NavigationServices.DisplayAlert(string.Empty, LocalizationResources.enterPrayerType, LocalizationResources.ok, CommonUtils.CommonAlertConfig());
                    return;
                }

                // SelectedPrayerType was checked above, so it is set here.
                var prayerType = SelectedPrayerType.PrayerTypeId;

                // Shown here and dismissed by onAddCustomPrayerSuccess or
                // onAddCustomPrayerFailure. objPrayer must be a non-null Prayer; otherwise reading
                // PGDate throws, and the catch below only logs it.
                DependencyService.Get<FormsEssentials.DependencyServices.ICommonUtils>().ShowLoading(string.Empty, string.Empty);
                mPrayerViewController.callAddPrayerAPI(Settings.UserId, objPrayer.PGDate, prayerTime, IsPrayerOther ? PrayerDescription : Prayers, Settings.SelectedLanguage.Code,
                                                       Settings.CityId, actionMode, prayerType, "", alarmison);
            }
            catch (Exception ex)
            {
                ex.LogException();
            }
        }


        public void onAddCustomPrayerSuccess(List<Prayer> prayerTime)
        {
            // Dismissing the indicator, alerting and navigating all run on the main thread,
            // whichever thread the controller reports from.
            Device.BeginInvokeOnMainThread(async () =>
            {
                DependencyService.Get<FormsEssentials.DependencyServices.ICommonUtils>().DismissLoading();
                await Application.Current.MainPage.DisplayAlert(string.Empty, LocalizationResources.addPrayerAlert, LocalizationResources.ok);
                // Notifies subscribers of "RefreshPrayerApiDashboard", with "1" as sender, before
                // the two ClosePage calls run in order.
                MessagingCenter.Send("1", "RefreshPrayerApiDashboard");
                await NavigationServices.ClosePage(true);
                await NavigationServices.ClosePage(false);
            });
        }

        public void onAddCustomPrayerFailure(string message)
        {
            Device.BeginInvokeOnMainThread(async () =>
            {
                // The lambda runs as async void, so no caller could catch an exception escaping
                // it; it is caught and logged here instead.
                try
                {
                    DependencyService.Get<FormsEssentials.DependencyServices.ICommonUtils>().DismissLoading();
                    await Application.Current.MainPage.DisplayAlert(string.Empty, message, LocalizationResources.ok);
                }
                catch (Exception ex)
                {
                    ex.LogException();
                }
            });
        }

        public void onPrayerTypeSuccess(List<PrayerType> prayerType)
        {
            try
            {
                DependencyService.Get<FormsEssentials.DependencyServices.ICommonUtils>().DismissLoading();
                // A null list is stored as is, and an empty one is replaced below.
                PrayerTypeList = prayerType;
                if (prayerType != null && prayerType.Count == 0)
                {
                    // Gives the picker a single fallback entry with id "-1", named with the
                    // localized "other" text. Choosing it puts the screen in free-text mode
                    // through SelectedPrayerType.
                    PrayerTypeList = new List<PrayerType> {
                                            new PrayerType{
                                                PrayerTypeId = "-1",
                                                PrayerTypeName = LocalizationResources.other,
                                                PrayerDescription = string.Empty
                                            }
                                        };
                }
            }
            catch (Exception ex)
            {
                ex.LogException();
            }
        }

        public void onPrayerTypeFailure(string message)
        {
            Device.BeginInvokeOnMainThread(async () =>
            {
                try
                {
                    DependencyService.Get<FormsEssentials.DependencyServices.ICommonUtils>().DismissLoading();
                    await Application.Current.MainPage.DisplayAlert(string.Empty, message, LocalizationResources.ok);
                }
                catch (Exception ex)
                {
                    ex.LogException();
                }
            });
        }

        public List<PrayerType> PrayerTypeList
        {
            get { return _prayerTypeList; }
            set
            {
                _prayerTypeList = value;
                OnPropertyChanged(nameof(PrayerTypeList));
            }
        }

        public PrayerType SelectedPrayerType
        {
            get { return _selectedPrayerType; }
            set
            {
                _selectedPrayerType = value;

                // Clearing the selection only hides the description; Prayers and IsPrayerOther
                // keep their last values.
                if (_selectedPrayerType != null)
                {
                    Prayers = _selectedPrayerType.PrayerTypeName;
                    // The description box is shown only when the chosen type carries a
                    // description.
                    IsPrayerDescription = !string.IsNullOrEmpty(_selectedPrayerType.PrayerDescription);
                    PrayerDescription = _selectedPrayerType.PrayerDescription;

                    // Case-insensitive substring match against the localized "other" word. Any
                    // type whose name contains it, not only the fallback entry, switches to free
                    // text and clears the description for the user to write.
                    if (_selectedPrayerType.PrayerTypeName.ToLower().Contains(LocalizationResources.other.ToLower()))
                    {
                        IsPrayerOther = true;
                        PrayerDescription = string.Empty;
                    }
                    else
                        IsPrayerOther = false;
                }
                else
                    IsPrayerDescription = false;

                OnPropertyChanged(nameof(SelectedPrayerType));
            }
        }
    }
}
