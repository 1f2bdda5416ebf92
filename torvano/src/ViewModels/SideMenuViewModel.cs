using System;
using System.Collections.ObjectModel;
using System.Globalization;
using FormsEssentials;
using torvano.AppResources;
using torvano.Helpers;
using Xamarin.Essentials;
using Xamarin.Forms;

namespace torvano.ViewModels
{
    /// <summary>
    /// Side menu: its entries, the header with today's moon, and the version footer. The moon is
    /// read from Settings.MoonData, which Home stores with each prayer download before it sends
    /// "DataRefresh", so the header is redrawn on that message.
    /// </summary>
    public class SideMenuViewModel : BaseViewModel
    {
        ObservableCollection<SideMenuModel> _sideMenuData;
        string _moonImage, _name, _percentage, _description, _lastUpdate;

        public SideMenuViewModel()
        {
            // The same order as the landscape home menu; Home is open first, so it starts selected.
            SideMenuData = new ObservableCollection<SideMenuModel>
            {
                new SideMenuModel { Title = LocalizationResources.home, Image = "ic_home", IsSelected = true },
                new SideMenuModel { Title = LocalizationResources.mosques, Image = "ic_mosque" },
                new SideMenuModel { Title = LocalizationResources.notification, Image = "ic_noti" },
                new SideMenuModel { Title = LocalizationResources.chat, Image = "ic_chat" },
                new SideMenuModel { Title = LocalizationResources.religiousHolidaysEvents, Image = "ic_event_more.png" },
                new SideMenuModel { Title = LocalizationResources.islamiccalendar, Image = "ic_prayer_day" },
                new SideMenuModel { Title = LocalizationResources.quotes, Image = "ic_quote_more.png" },
                new SideMenuModel { Title = LocalizationResources.torreRia, Image = "ic_about_more.png" },
                new SideMenuModel { Title = LocalizationResources.settings, Image = "ic_settings_more.png" },
            };

            Version = AppInfo.VersionString;
            LoadMoonData();

            MessagingCenter.Subscribe<string>(this, "DataRefresh", (sender) => LoadMoonData());
        }

        /// <summary>
        /// Callers assign a new collection to redraw the selection, so the setter notifies.
        /// </summary>
        public ObservableCollection<SideMenuModel> SideMenuData
        {
            get { return _sideMenuData; }
            set
            {
                _sideMenuData = value;
                OnPropertyChanged();
            }
        }

        public string MoonImage
        {
            get { return _moonImage; }
            set
            {
                _moonImage = value;
                OnPropertyChanged();
            }
        }

        public string Name
        {
            get { return _name; }
            set
            {
                _name = value;
                OnPropertyChanged();
            }
        }

        public string Percentage
        {
            get { return _percentage; }
            set
            {
                _percentage = value;
                OnPropertyChanged();
            }
        }

        public string Description
        {
            get { return _description; }
            set
            {
                _description = value;
                OnPropertyChanged();
            }
        }

        public string Version { get; }

        /// <summary>
        /// The date of the last prayer and moon download.
        /// </summary>
        public string LastUpdate
        {
            get { return _lastUpdate; }
            set
            {
                _lastUpdate = value;
                OnPropertyChanged();
            }
        }

        /// <summary>
        /// Before the first download there is no moon, and the header stays empty.
        /// </summary>
        void LoadMoonData()
        {
            try
            {
                var moonData = Settings.MoonData;
                if (moonData == null)
                {
                    return;
                }

                // Same image folder and texts as the moon page.
                MoonImage = "Moon/" + moonData.MoonImage;
                Name = moonData.MoonName;
                Percentage = moonData.MoonPercentage + "%";
                Description = LocalizationResources.moon;
                LastUpdate = CommonUtils.ToGetDateFormat(moonData.MoonGDate, "MM/dd/yyyy").ToString("dd MMMM yyyy", GlobalSettings.Language == Models.AppLanguage.English ? CultureInfo.CurrentCulture : new CultureInfo("ar-AE"));
            }
            catch (Exception ex)
            {
                ex.LogException();
            }
        }
    }
}
