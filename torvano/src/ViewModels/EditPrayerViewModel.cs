/*
 * Drives the editor for one prayer's ikama delay and adhan sound. The constructor fills six sound
 * options and reads Helpers.Settings.SelectedPrayerTime to pick the stored sound and the minutes
 * shown. The edit command toggles a time picker: it seeds DurationMinutes when the picker opens
 * and saves through UpdatePryerData when it closes. The delete command clears the delay through
 * RemoveIkamaPryerData. Both save paths edit the items of the settings list, reset other prayers
 * that still have a non-negative delay to per-type defaults, write the list back and await
 * CommonUtils.LocalNotification behind a loading overlay. AdhansModel is one sound option with its
 * play-state icon and accessibility texts.
 */
using System;
using System.Collections.ObjectModel;
using System.Linq;
using System.Windows.Input;
using FormsEssentials;
using FormsEssentials.DependencyServices;
using Torreria.Models;
using Torreria.Models.Home;
using Torreria.Views;
using Xamarin.Essentials;
using Xamarin.Forms;
namespace torvano.ViewModels
{
    public class EditPrayerViewModel :FormsEssentials.BaseViewModel
    {
        /// <summary>
        /// Minutes shown to the user as text, or "--" when no delay is set; the SelectedPrayerTime
        /// setter also writes a TimeSpan string here.
        /// </summary>
        string _prayerTime;
        string _adanTime, _title;
        bool _isVisibleTimePicker;
        bool _isVisiblePrayer;
        bool _isVisibleDelete;
        ObservableCollection<AdhansModel> _listData;
        /// <summary>
        /// The prayer being edited. Its PrayerTypeId picks which settings entry each save path
        /// changes, and BindData also uses its PrayerType text.
        /// </summary>
        public Prayer _selectedPrayer;

        public ICommand EditCommand { get; private set; }
        public ICommand DeleteCommand { get; private set; }

        TimeSpan _seletedPrayerTime;
        /// <summary>
        /// Minutes chosen in the picker; UpdatePryerData copies this field into the edited prayer's
        /// IkamaMinAfterPrayer.
        /// </summary>
        int _durationMinutes;

        public int DurationMinutes
        {
            get => _durationMinutes;
            set
            {
                // A change is raised only when the value differs, so setting the same minutes
                // twice does not refresh bindings.
                if (value != _durationMinutes)
                {
                    _durationMinutes = value;
                    OnPropertyChanged(nameof(DurationMinutes));
                }

            }
        }

        /// <summary>
        /// The list must exist before BindData, which adds the sound options to it. The picker
        /// starts hidden, so the first edit tap takes the seeding branch of TapOnEdit.
        /// </summary>
        public EditPrayerViewModel(Prayer selectedPrayer)
        {
            _selectedPrayer = selectedPrayer;
            EditCommand = new Command(TapOnEdit);
            DeleteCommand = new Command(TapOnDelete);

            ListData = new ObservableCollection<AdhansModel>();
            BindData();
            IsVisibleTimePicker = false;
        }

        /// <summary>
        /// Fills the header and the sound options, then reads the saved prayer list to choose the
        /// displayed minutes and the selected sound. Any exception is logged and leaves whatever
        /// was set up before it.
        /// </summary>
        private void BindData()
        {
            try
            {
                Title = _selectedPrayer.PrayerType;
                AdanTime = _selectedPrayer.PrayerTime;
                IsVisiblePrayer = false;
                // SoundId values "0" to "5" are what the stored SoundId is compared against below;
                // the silent option has no audio file.
                ListData.Add(new AdhansModel { Name =AppResources.LocalizationResources.silent, AudioFile = "", Icon = "soundclose.png",SoundId = "0" });
                ListData.Add(new AdhansModel { Name = AppResources.LocalizationResources.beep1, AudioFile = "beep.mp3", Icon ="sound.png" ,SoundId = "1"});
                ListData.Add(new AdhansModel { Name =AppResources.LocalizationResources.beep2, AudioFile = "beep.mp3", Icon ="sound.png" ,SoundId = "2"});
                ListData.Add(new AdhansModel { Name = AppResources.LocalizationResources.adhan, AudioFile = "azan.mp3", Icon = "sound.png" ,SoundId = "3"});
                ListData.Add(new AdhansModel { Name =AppResources.LocalizationResources.adhanAjman, AudioFile = "adhan_ajman.mp3", Icon ="sound.png" ,SoundId="4"});
                // The last option starts selected, so it remains the choice when no stored sound
                // applies.
                ListData.Add(new AdhansModel { Name = AppResources.LocalizationResources.adhanDubai, AudioFile = "adhan_dubai.mp3", Icon ="sound.png" ,SoundId="5",IsSelected = true});


                // Stays "--" when there is no saved list or no entry with this prayer's type name.
                PrayerTime = "--";
                if (Helpers.Settings.SelectedPrayerTime != null)
                {
                    var adanSoundId = string.Empty;
                    foreach (var prayer in Helpers.Settings.SelectedPrayerTime)
                    {
                        // Entries are matched here by the PrayerType text, while the sound lookup
                        // below matches by PrayerTypeId.
                        if (prayer.PrayerType.Equals(_selectedPrayer.PrayerType))
                        {
                            // A negative IkamaMinAfterPrayer means the delay is off. For a
                            // non-negative one, the shown value and the entry's SelectedPrayerTime
                            // become the fixed default for the type (Fajr 25; Dhuhr, Asr and Isha
                            // 20; Maghrib 5), not the stored number. For example, a stored Maghrib
                            // value of 7 still shows "5".
                            if (prayer.IkamaMinAfterPrayer >= 0)
                            {
                                switch (prayer.PrayerTypeId)
                                {
                                    case (int)PrayerEnums.Fajr:
                                        PrayerTime = "25";
                                        prayer.SelectedPrayerTime = "25";
                                        if (prayer.IkamaMinAfterPrayer >= 0)
                                        {
                                            prayer.IsIkamaEnable = true;
                                        }
                                        break;
                                    case (int)PrayerEnums.Dhuhr:
                                    case (int)PrayerEnums.Asr:
                                    case (int)PrayerEnums.Isha:
                                        PrayerTime = "20";
                                        prayer.SelectedPrayerTime = "20";
                                        if (prayer.IkamaMinAfterPrayer >= 0)
                                        {
                                            prayer.IsIkamaEnable = true;
                                        }
                                        break;
                                    case (int)PrayerEnums.Maghrib:
                                        PrayerTime = "5";
                                        prayer.SelectedPrayerTime = "5";
                                        if (prayer.IkamaMinAfterPrayer >= 0)
                                        {
                                            prayer.IsIkamaEnable = true;
                                        }
                                        break;
                                }
                            }
                            else
                            {
                                PrayerTime = "--";
                                prayer.SelectedPrayerTime = "--";
                            }                            
                            
                        }

                        // Runs for every entry with the same id, so the last match wins; a SoundId
                        // of "6" is skipped and never becomes the selection.
                        if (prayer.PrayerTypeId.Equals(_selectedPrayer.PrayerTypeId)&&!prayer.SoundId.Equals("6"))
                            adanSoundId = prayer.SoundId;
                    }

                    // Selection becomes exclusive: only options whose SoundId equals the stored
                    // one stay selected, so a stored id outside "0" to "5" leaves none selected.
                    if(!string.IsNullOrEmpty(adanSoundId)&&!adanSoundId.Equals("6"))
                    foreach (var opt in ListData)
                    {
                        opt.IsSelected = opt.SoundId.Equals(adanSoundId);
                    }
                           
                }

                // The prayer section is shown only when the type name equals one of the five
                // localized prayer names in the current language.
                if (_selectedPrayer.PrayerType.Equals(AppResources.LocalizationResources.fajr)|| _selectedPrayer.PrayerType.Equals(AppResources.LocalizationResources.duhr)|| _selectedPrayer.PrayerType.Equals(AppResources.LocalizationResources.asr)|| _selectedPrayer.PrayerType.Equals(AppResources.LocalizationResources.maghrib)|| _selectedPrayer.PrayerType.Equals(AppResources.LocalizationResources.isha))
                {
                    IsVisiblePrayer = true;
                }
            }
            catch (Exception ex)
            {
                ex.LogException();
            }
        }

        /// <summary>
        /// Clears the displayed value and the picker minutes first, then starts the removal, which
        /// is not awaited.
        /// </summary>
        private void TapOnDelete(object obj)
        {
            try
            {
                PrayerTime = "--";
                DurationMinutes = 0;
                RemoveIkamaPryerData();
            }
            catch (Exception ex)
            {
                ex.LogException();
            }

        }
        /// <summary>
        /// Toggle handler. With the picker hidden, it seeds DurationMinutes with the default for
        /// the prayer type and opens the picker. With the picker shown, it saves and closes it.
        /// </summary>
        private void TapOnEdit(object obj)
        {
            try
            {
                if (IsVisibleTimePicker)
                {

                    // UpdatePryerData is async void, so it returns at its first await and the
                    // picker is hidden while LocalNotification may still be running.
                    UpdatePryerData();
                }
                else
                {
                    // A null settings list throws here; the catch logs it and the picker is not
                    // toggled.
                    foreach (var prayer in Helpers.Settings.SelectedPrayerTime)
                    {
                        if (prayer.PrayerTypeId.Equals(_selectedPrayer.PrayerTypeId))
                        {
                            // Same defaults as BindData: Fajr 25, Maghrib 5, the other three 20. A
                            // type outside these five leaves DurationMinutes as it was.
                            switch (prayer.PrayerTypeId)
                            {
                                case (int)PrayerEnums.Fajr:
                                    DurationMinutes = 25;
                                    break;
                                case (int)PrayerEnums.Dhuhr:
                                case (int)PrayerEnums.Asr:
                                case (int)PrayerEnums.Isha:
                                    DurationMinutes = 20;
                                    break;
                                case (int)PrayerEnums.Maghrib:
                                    DurationMinutes = 5;
                                    break;
                            }
                        }
                    }
                }

                IsVisibleTimePicker = !IsVisibleTimePicker;
            }
            catch (Exception ex)
            {
                ex.LogException();
            }
        }

        /// <summary>
        /// async void: callers cannot await it; the loader is dismissed on success and in the
        /// catch, so a thrown exception does not leave the loading overlay shown.
        /// </summary>
        public async void RemoveIkamaPryerData()
        {
            try
            {
                var loader = DependencyService.Get<ICommonUtils>();
                loader.ShowLoading("");
                var selectedAdhanSound = ListData.FirstOrDefault(x => x.IsSelected);
                var listPrayerData = Helpers.Settings.SelectedPrayerTime;
                foreach (var prayer in listPrayerData)
                {
                    // Only the edited prayer is switched off: minutes set to -1, disabled, and no
                    // display text.
                    if (prayer.PrayerTypeId.Equals(_selectedPrayer.PrayerTypeId))
                    {
                        prayer.IkamaMinAfterPrayer = -1;
                        prayer.IsIkamaEnable = false;
                        prayer.IkamaMinAfterPrayer = prayer.IkamaMinAfterPrayer;
                        prayer.SelectedPrayerTime = null;
                    }
                    else
                    {
                        // Other prayers with a delay are reset to the type defaults (Fajr 25;
                        // Dhuhr, Asr and Isha 20; Maghrib 5). Unlike UpdatePryerData, Maghrib gets
                        // no Hijri-month check here.
                        if (prayer.IkamaMinAfterPrayer >= 0)
                        {
                            switch (prayer.PrayerTypeId)
                            {
                                case (int)PrayerEnums.Fajr:
                                    prayer.IkamaMinAfterPrayer = 25;
                                    break;
                                case (int)PrayerEnums.Dhuhr:
                                case (int)PrayerEnums.Asr:
                                case (int)PrayerEnums.Isha:
                                    prayer.IkamaMinAfterPrayer = 20;
                                    break;
                                case (int)PrayerEnums.Maghrib:
                                    prayer.IkamaMinAfterPrayer = 5;
                                    break;
                            }
                        }

                        // Every other prayer is marked enabled here, whether or not its minutes
                        // are negative.
                        prayer.IsIkamaEnable = true;
                    }
                }


                // The edited list is written back to the setting before LocalNotification is
                // awaited.
                Helpers.Settings.SelectedPrayerTime.Clear();
                Helpers.Settings.SelectedPrayerTime = listPrayerData;
                await Helpers.CommonUtils.LocalNotification();

                loader.DismissLoading();




            }
            catch (Exception ex)
            {
                DependencyService.Get<ICommonUtils>().DismissLoading();
                ex.LogException();
            }
        }

        /// <summary>
        /// Saves the picker minutes and the selected sound into the edited prayer, and restores
        /// type defaults for the others.
        /// </summary>
        public async void UpdatePryerData()
        {
            try
            {

                var loader = DependencyService.Get<ICommonUtils>();
                loader.ShowLoading("");
                // Null when no option is selected, which makes the next assignments throw; the
                // exception is logged and the loader dismissed.
                var selectedAdhanSound = ListData.FirstOrDefault(x => x.IsSelected);
                var listPrayerData = Helpers.Settings.SelectedPrayerTime;
                foreach(var prayer in listPrayerData)
                {
                    if (prayer.PrayerTypeId.Equals(_selectedPrayer.PrayerTypeId))
                    {
                        prayer.SelectedAdhanSound = selectedAdhanSound.Name;
                        prayer.SoundId = selectedAdhanSound.SoundId;
                        // For example, DurationMinutes 15 stores 15 and shows "15"; a negative
                        // value is stored as is but shown as "--".
                        prayer.IkamaMinAfterPrayer = _durationMinutes;
                        prayer.IsIkamaEnable = true;
                        PrayerTime = _durationMinutes < 0 ? "--" : prayer.IkamaMinAfterPrayer.ToString();
                        prayer.SelectedPrayerTime = PrayerTime;
                    }
                    else
                    {
                        // Prayers whose delay is off (negative) keep their minutes and enabled
                        // flag untouched.
                        if (prayer.IkamaMinAfterPrayer >= 0)
                        {
                            switch (prayer.PrayerTypeId)
                            {
                                case (int)PrayerEnums.Fajr:
                                    prayer.IkamaMinAfterPrayer = 25;
                                    break;
                                case (int)PrayerEnums.Dhuhr:
                                case (int)PrayerEnums.Asr:
                                case (int)PrayerEnums.Isha:
                                    prayer.IkamaMinAfterPrayer = 20;
                                    break;
                                case (int)PrayerEnums.Maghrib:

                                    // Maghrib defaults to 5 and becomes 10 when today's stored
                                    // Prayer record has a Hijri month part of 9.
                                    prayer.IkamaMinAfterPrayer = 5;
                                    try
                                    {
                                        DateTime datetime = new DateTime(DateTime.Now.Year, DateTime.Now.Month, DateTime.Now.Day);
                                        // Finds today's record by parsing each PGDate as
                                        // MM/dd/yyyy in the invariant culture and comparing it
                                        // with today at midnight. A single record that does not
                                        // parse throws, which lands in the 5-minute fallback.
                                        var PrayerByMonth = FormsEssentials.DataManager<Prayer>.Instance.GetAll().Where(x => DateTime.ParseExact(x.PGDate, "MM/dd/yyyy", System.Globalization.CultureInfo.InvariantCulture) == datetime).ToList();
                                        if (PrayerByMonth != null && PrayerByMonth.Count > 0)
                                        {
                                            // PHDate is split on '/' and its second part is read
                                            // as the month. With fewer than three parts, or a part
                                            // that does not parse to 9 (a failed parse gives 0),
                                            // the 5 stays.
                                            var dateParts = PrayerByMonth[0].PHDate.Split('/');
                                            if (dateParts.Length > 2)
                                            {
                                                var hijridate = 0;
                                                int.TryParse(dateParts[1], out hijridate);

                                                if (hijridate == 9)
                                                {
                                                    prayer.IkamaMinAfterPrayer = 10;
                                                }
                                            }

                                        }
                                    }
                                    catch (Exception)
                                    {
                                        prayer.IkamaMinAfterPrayer = 5;
                                    }
                                    break;
                            }

                            prayer.IsIkamaEnable = true;
                        }
                    }
                }
                // Written back before LocalNotification is awaited; the loader is dismissed only
                // after that await.
                Helpers.Settings.SelectedPrayerTime.Clear();
                Helpers.Settings.SelectedPrayerTime = listPrayerData;
                await Helpers.CommonUtils.LocalNotification();

                loader.DismissLoading();

            }
            catch (Exception ex)
            {
                DependencyService.Get<ICommonUtils>().DismissLoading();
                ex.LogException();
            }

        }
        public bool IsVisibleTimePicker
        {
            get => _isVisibleTimePicker;
            set
            {
                // EditImage is raised as well, because its icon and the delete button's visibility
                // both derive from this flag.
                _isVisibleTimePicker = value;
                OnPropertyChanged(nameof(IsVisibleTimePicker));
                OnPropertyChanged(nameof(EditImage));
            }
        }

        public bool IsVisibleDelete
        {
            get => _isVisibleDelete;
            set
            {
                _isVisibleDelete = value;
                OnPropertyChanged(nameof(IsVisibleDelete));
            }
        }
        /// <summary>
        /// Reading this also sets IsVisibleDelete: hidden while the picker is open, shown
        /// otherwise. The IsVisibleTimePicker setter raises a change for EditImage, so a bound view
        /// re-reads it and that update happens.
        /// </summary>
        public string EditImage
        {
            get
            {
                if (IsVisibleTimePicker)
                    IsVisibleDelete = false;

                else
                    IsVisibleDelete = true;

                return IsVisibleTimePicker ? "check.png" : "ic_edit";
            }
        }

        public string Title
        {
            get => _title;
            set
            {
                _title = value;
                OnPropertyChanged(nameof(Title));
            }
        }

        /// <summary>
        /// Setting a time also overwrites PrayerTime with the TimeSpan in "c" format. For example,
        /// 1 h 30 min gives "01:30:00", while the title shows "01:30".
        /// </summary>
        public TimeSpan SelectedPrayerTime
        {
            get { return _seletedPrayerTime; }
            set
            {
                _seletedPrayerTime = value;
                OnPropertyChanged(nameof(SelectedPrayerTime));
                PrayerTime = SelectedPrayerTime.ToString("c");
                OnPropertyChanged(nameof(SelectedPrayerTimeTitle));
            }
        }

        public string SelectedPrayerTimeTitle
        {
            get
            {
                return SelectedPrayerTime.ToString(@"hh\:mm");
            }
        }

        public ObservableCollection<AdhansModel> ListData
        {
            get => _listData;
            set
            {
                _listData = value;
                OnPropertyChanged(nameof(ListData));
            }
        }

        public string PrayerTime
        {
            get => _prayerTime;
            set
            {
                _prayerTime = value;
                OnPropertyChanged(nameof(PrayerTime));
            }
        }
        public string AdanTime
        {
            get => _adanTime;
            set
            {
                _adanTime = value;
                OnPropertyChanged(nameof(AdanTime));
            }
        }
        public bool IsVisiblePrayer
        {
            get => _isVisiblePrayer;
            set
            {
                _isVisiblePrayer = value;
                OnPropertyChanged(nameof(IsVisiblePrayer));
            }
        }
    }
    /// <summary>
    /// One sound option; IsSelected and IsPlayAudio raise change notifications so list rows update
    /// when selection or playback changes.
    /// </summary>
    public class AdhansModel : FormsEssentials.BaseViewModel
    {
        public string Name { get; set; }
        bool _isSelected;

        public bool IsSelected
        {
            get => _isSelected;
            set
            {
                _isSelected = value;
                OnPropertyChanged(nameof(IsSelected));
            }
        }

        bool _isPlayAudio;
        public bool IsPlayAudio
        {
            get => _isPlayAudio;
            set
            {
                // AudioIcon and AutomationAudioIcon are computed from IsPlayAudio, so their
                // changes are raised with it.
                _isPlayAudio = value;
                OnPropertyChanged(nameof(IsPlayAudio));
                OnPropertyChanged(nameof(AudioIcon));
                OnPropertyChanged(nameof(AutomationAudioIcon));
            }
        }

        public string Icon { get; set; }
        public string AudioIcon
        {
            get
            {
                // The silent option is recognised by its localized name and gets no play icon.
                if (!Name.Equals(AppResources.LocalizationResources.silent))
                    return IsPlayAudio ? "ic_stop.png" : "play.png";
                return "";

            }
        }
        public string AutomationAudioIcon
        {
            get
            {
                // The label is the option name followed by the localized stop text while playing,
                // or the play text otherwise; it is empty for the silent option.
                if (!Name.Equals(AppResources.LocalizationResources.silent))
                    return IsPlayAudio ? $"{Name} {AppResources.LocalizationResources.stop}" : $"{Name} {AppResources.LocalizationResources.play}";
                return "";

            }
        }
        public string AutomationSelectAdhan
        {
            get
            {
                return $"{Name} {AppResources.LocalizationResources.selected}";
            }
        }
        public string AudioFile { get; set; }
        public string SoundId { get; set; }
        public bool IsVisibleAudioIcon
        {
            get
            {
                // The same localized-name test as AudioIcon hides the audio icon only for the
                // silent option.
                if (!Name.Equals(AppResources.LocalizationResources.silent))
                    return true;
                else
                    return false;
            }
        }

        public string TimePickerPlaceHolder 
        {
            get 
            {
                // Any non-English language gets the fixed localized placeholder; English gets
                // "h:mm tt".
                if (Helpers.Settings.SelectedLanguage.Language != Models.AppLanguage.English)
                    return "س س: دد: ث ث";
                else
                    return "h:mm tt";
            }

        }
    }
}
