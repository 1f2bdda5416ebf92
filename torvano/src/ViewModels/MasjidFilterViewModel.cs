/*
 * Backs a filter screen for a masjid search. It has five on/off options and a distance limit,
 * seeded from a FindMasjidFilter or from defaults. Each option flag's setter raises change
 * notifications for the flag and for its image, text colour and background colour, which are
 * recomputed on every read. Commands bound to the option tiles flip one flag and keep the All flag
 * consistent with the others. The Jummah and Time commands also recompute the numeric Jamatime
 * from both of those flags, and Maximum drives two label strings and a slider value.
 */
using FormsEssentials;
using Xamarin.Forms;
using System.Windows.Input;
using torvano.AppResources;

namespace torvano.ViewModels
{
        public class MasjidFilterViewModel : BaseViewModel
        {
            /// <summary>
            /// Plain public field with no change notification. It takes MosqueType from the filter
            /// and is later set to 0, 1 or 2 by the All, Jummah and Time commands. With a null
            /// filter it keeps the int default of 0.
            /// </summary>
            public int Jamatime;
            /// <summary>
            /// Values are assigned through the properties rather than the backing fields, so each
            /// setter and its notifications run. With a null filter every option is off and the
            /// limit is 10, which gives a slider value of 1.0.
            /// </summary>
            public MasjidFilterViewModel(FindMasjidFilter findMasjidFilter)
            {
                if (findMasjidFilter != null)
                {
                    AllViewSelected = findMasjidFilter.All;
                    SpecialNeedsViewSelected = findMasjidFilter.SpecialNeeds;
                    JummahViewSelected = findMasjidFilter.Jummah;
                    TimeViewSelected = findMasjidFilter.Time;
                    WomanViewSelected = findMasjidFilter.Woman;
                    // KM is copied as is, so a value of 1 or less still shows in MaximumKM while
                    // SliderValue falls back to 0.1.
                    Maximum = findMasjidFilter.KM;
                    Jamatime = findMasjidFilter.MosqueType;
                }
                else
                {
                    AllViewSelected = false;
                    SpecialNeedsViewSelected = false;
                    JummahViewSelected = false;
                    TimeViewSelected = false;
                    WomanViewSelected = false;
                    Maximum = 10;
                }
            }

            public string MinimumKM
            {
                // The lower bound label is fixed at 1, formatted into the localized km pattern.
                // MaximumKM formats the current Maximum into the same pattern.
                get => string.Format(LocalizationResources.km, "1");
            }

            public string MaximumKM
            {
                get => string.Format(LocalizationResources.km, Maximum);
            }


            public double SliderValue
            {
                // Maps the whole-number limit onto a scale of tenths: Maximum 25 gives 2.5, the
                // default 10 gives 1.0, and any value of 1 or less gives 0.1. This property has no
                // setter, so nothing here turns a slider position back into Maximum.
                get => Maximum > 1 ? (double)Maximum / 10 : 0.1;
            }

            int _maximum;
            public int Maximum
            {
                set
                {
                    _maximum = value;
                    // MaximumKM and SliderValue are computed from Maximum and have no setters of
                    // their own, so they must be notified here for bound labels and the slider to
                    // refresh.
                    OnPropertyChanged(nameof(Maximum));
                    OnPropertyChanged(nameof(MaximumKM));
                    OnPropertyChanged(nameof(SliderValue));
                }
                get => _maximum;
            }

            bool _allViewSelected;
            public bool AllViewSelected
            {
                get => _allViewSelected;
                set
                {
                    // Each of the five option flags follows the same pattern: store the value,
                    // then notify the flag and its three derived display properties.
                    _allViewSelected = value;
                    OnPropertyChanged(nameof(AllViewSelected));
                    OnPropertyChanged(nameof(AllImage));
                    OnPropertyChanged(nameof(AllColor));
                    OnPropertyChanged(nameof(AllBGColor));
                }
            }

            public string AllImage
            {
                // A selected tile uses the _select image with white text, and an unselected one
                // uses the plain image with black text.
                get => AllViewSelected ? "ic_all_select.png" : "ic_all.png";
            }
            public string AllColor
            {
                get => AllViewSelected ? "#FFFFFF" : "#000000";
            }
            public string AllBGColor
            {
                // Background colours are read from application-level resources by key on every
                // get. Application.Current and both keys must therefore exist whenever a binding
                // evaluates this. The same lookup repeats for the other four options.
                get => AllViewSelected ? Xamarin.Forms.Application.Current.Resources["themeDarkColor"].ToString() : Xamarin.Forms.Application.Current.Resources["lightGray"].ToString();
            }

            bool _specialNeedsViewSelected;
            public bool SpecialNeedsViewSelected
            {
                get => _specialNeedsViewSelected;
                set
                {
                    _specialNeedsViewSelected = value;
                    OnPropertyChanged(nameof(SpecialNeedsViewSelected));
                    OnPropertyChanged(nameof(SpecialNeedsImage));
                    OnPropertyChanged(nameof(SpecialNeedsColor));
                    OnPropertyChanged(nameof(SpecialNeedsBGColor));
                }
            }
            public string SpecialNeedsImage
            {
                get => SpecialNeedsViewSelected ? "ic_Disabled_select.png" : "ic_Disabled.png";
            }
            public string SpecialNeedsColor
            {
                get => SpecialNeedsViewSelected ? "#FFFFFF" : "#000000";
            }
            public string SpecialNeedsBGColor
            {
                get => SpecialNeedsViewSelected ? Xamarin.Forms.Application.Current.Resources["themeDarkColor"].ToString() : Xamarin.Forms.Application.Current.Resources["lightGray"].ToString();
            }


            bool _jummahViewSelected;
            public bool JummahViewSelected
            {
                get => _jummahViewSelected;
                set
                {
                    _jummahViewSelected = value;
                    OnPropertyChanged(nameof(JummahViewSelected));
                    OnPropertyChanged(nameof(JummahImage));
                    OnPropertyChanged(nameof(JummahColor));
                    OnPropertyChanged(nameof(JummahBGColor));
                }
            }
            public string JummahImage
            {
                get => JummahViewSelected ? "ic_mosque_select.png" : "ic_mosque_bg.png";
            }
            public string JummahColor
            {
                get => JummahViewSelected ? "#FFFFFF" : "#000000";
            }
            public string JummahBGColor
            {
                get => JummahViewSelected ? Xamarin.Forms.Application.Current.Resources["themeDarkColor"].ToString() : Xamarin.Forms.Application.Current.Resources["lightGray"].ToString();
            }

            bool _timeViewSelected;
            public bool TimeViewSelected
            {
                get => _timeViewSelected;
                set
                {
                    _timeViewSelected = value;
                    OnPropertyChanged(nameof(TimeViewSelected));
                    OnPropertyChanged(nameof(TimeImage));
                    OnPropertyChanged(nameof(TimeColor));
                    OnPropertyChanged(nameof(TimeBGColor));
                }
            }
            public string TimeImage
            {
                get => TimeViewSelected ? "ic_time_select.png" : "ic_time.png";
            }
            public string TimeColor
            {
                get => TimeViewSelected ? "#FFFFFF" : "#000000";
            }
            public string TimeBGColor
            {
                get => TimeViewSelected ? Xamarin.Forms.Application.Current.Resources["themeDarkColor"].ToString() : Xamarin.Forms.Application.Current.Resources["lightGray"].ToString();
            }

            bool _womanViewSelected;
            public bool WomanViewSelected
            {
                get => _womanViewSelected;
                set
                {
                    _womanViewSelected = value;
                    OnPropertyChanged(nameof(WomanViewSelected));
                    OnPropertyChanged(nameof(WomanImage));
                    OnPropertyChanged(nameof(WomanColor));
                    OnPropertyChanged(nameof(WomanBGColor));
                }
            }
            public string WomanImage
            {
                get => WomanViewSelected ? "ic_woman_select.png" : "ic_woman.png";
            }
            public string WomanColor
            {
                get => WomanViewSelected ? "#FFFFFF" : "#000000";
            }
            public string WomanBGColor
            {
                get => WomanViewSelected ? Xamarin.Forms.Application.Current.Resources["themeDarkColor"].ToString() : Xamarin.Forms.Application.Current.Resources["lightGray"].ToString();
            }

            /// <summary>
            /// Each read of a command property builds a new Command instance around the lambda.
            /// </summary>
            public ICommand AllCommand
            {
                get
                {
                    return new Command(() =>
                    {
                        // All is flipped first and its new value is then copied into the four
                        // other flags, so one tap selects or clears every option together.
                        // Jamatime returns to 0 in both directions.
                        AllViewSelected = !AllViewSelected;
                        SpecialNeedsViewSelected = AllViewSelected;
                        JummahViewSelected = AllViewSelected;
                        TimeViewSelected = AllViewSelected;
                        WomanViewSelected = AllViewSelected;
                        Jamatime = 0;
                    });
                }
            }

            public ICommand SpecialNeedCommand
            {
                get
                {
                    return new Command(() =>
                    {
                        // Clearing an option also clears All, since not every option is on any
                        // more. Selecting one leaves All as it is, even when all four options end
                        // up on.
                        SpecialNeedsViewSelected = !SpecialNeedsViewSelected;
                        if (!SpecialNeedsViewSelected)
                            AllViewSelected = false;
                    });
                }
            }
            public ICommand JummahCommand
            {
                get
                {
                    return new Command(() =>
                    {
                        JummahViewSelected = !JummahViewSelected;
                        // After the flip, Jamatime depends on both the Jummah and Time flags: both
                        // off gives 2, both on gives 1, and exactly one on gives 0. For example,
                        // with Time on, turning Jummah off first sets 2 and then overrides it to
                        // 0.
                        if (!JummahViewSelected)
                        {
                            AllViewSelected = false;
                            Jamatime = 2;

                            if (TimeViewSelected)
                            {
                                Jamatime = 0;

                            }
                        }
                        else
                        {
                            // Turning Jummah on starts from 1 and then drops to 0 unless Time is
                            // also on.
                            Jamatime = 1;

                            if (!TimeViewSelected)
                            {
                                Jamatime = 0;
                            }
                        }

                    });
                }
            }
            public ICommand TimeCommand
            {
                get
                {
                    return new Command(() =>
                    {
                        // Each toggle re-derives Jamatime from both flags: Time off with Jummah on
                        // gives 0, both off gives 2, Time on with Jummah on gives 1, as Jummah's
                        // command does, Time on with Jummah off gives 0.
                        TimeViewSelected = !TimeViewSelected;
                        if (!TimeViewSelected)
                        {
                            AllViewSelected = false;
                            Jamatime = 2;

                            if (JummahViewSelected)
                            {
                                Jamatime = 0;
                            }
                        }
                        else
                        {
                            Jamatime = 1;


                            if (!JummahViewSelected)
                            {
                                Jamatime = 0;
                            }
                        }
                    });
                }
            }
            public ICommand WomanCommand
            {
                get
                {
                    return new Command(() =>
                    {
                        // This follows the same toggle rule as the special needs command: clearing
                        // the option clears All.
                        WomanViewSelected = !WomanViewSelected;
                        if (!WomanViewSelected)
                            AllViewSelected = false;
                    });
                }
            }
        }

        /// <summary>
        /// Carries a filter's settings into the view model's constructor. KM becomes Maximum,
        /// MosqueType becomes Jamatime, and each flag sets the matching ViewSelected property.
        /// </summary>
        public class FindMasjidFilter
        {
            /// <summary>
            /// Whole kilometres; SliderValue divides this by ten once it has been copied into
            /// Maximum.
            /// </summary>
            public int KM { get; set; }
            public bool All { get; set; }
            public bool SpecialNeeds { get; set; }
            public bool Jummah { get; set; }
            public bool Time { get; set; }
            public bool Woman { get; set; }
            public int MosqueType { get; set; }
        }
}
