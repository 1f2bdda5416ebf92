/*
 * Holds three tutorial slides and handles leaving the tutorial. The constructor builds the slide
 * list with English and Arabic image names, localized text and a color, then selects the first
 * slide. On Android with right-to-left flow it sets RotationY to 180. Skip and Done leave the same
 * way: the page closes when the tutorial was opened from settings, and otherwise the main page is
 * set to CityChoicePage.
 */
using System;
using System.Collections.ObjectModel;
using System.Windows.Input;
using FormsEssentials;
using FormsEssentials.Helper;
using torvano.DependencyServices;
using torvano.Models;
using torvano.Pages;
using Xamarin.Forms;
using torvano.AppResources;
using torvano.Helpers;

namespace torvano.ViewModels
{
    public class TutorialViewModel : BaseViewModel
    { 
        public ICommand SkipCommand { get; private set; }
        public ICommand DoneCommand { get; private set; }

		private bool _isMainPage;

        /// <summary>
        /// Decides whether leaving the tutorial closes the page or moves on to city choice.
        /// </summary>
        private bool _isFromSettings;

        private TutorialModel _tutorialModel;
        public TutorialModel TutorialModel
        {
            get
            {
                return _tutorialModel;
            }
            set
            {
                _tutorialModel = value;
                OnPropertyChanged(nameof(TutorialModel));
            }
        }

        private ObservableCollection<TutorialModel> _tutorialModelList;
        public ObservableCollection<TutorialModel> TutorialModelList
        {
            get
            {
                return _tutorialModelList;
            }
            set
            {
                _tutorialModelList = value;
                OnPropertyChanged(nameof(TutorialModelList));
            }
        }

        /// <summary>
        /// 180 on Android with right-to-left flow, where a turn about the Y axis mirrors the bound
        /// view; 0 everywhere else.
        /// </summary>
        private int _rotationY;
        public int RotationY
        {
            get
            {
                return _rotationY;
            }
            set
            {
                _rotationY = value;
                OnPropertyChanged(nameof(RotationY));
            }
        }

        public TutorialViewModel(bool isMainPage, bool isFromSettings)
        {
            if (Device.RuntimePlatform.Equals(Device.Android) && FormsConstants.AppFlowDirection == FlowDirection.RightToLeft)
            {
                RotationY = 180;
            }
            _isMainPage = isMainPage;
            _isFromSettings = isFromSettings;
             
            SkipCommand = new Command(SkipClick);
            DoneCommand = new Command(DoneClick);

            TutorialModelList = new ObservableCollection<TutorialModel>
            {
                new TutorialModel() { ImageEN = "tutorialone.png",ImageAR = "tutorial1_ar.png",
                    Title = LocalizationResources.tutorial1Title, 
                    Description = LocalizationResources.tutorial1Desc, BackgroundColor= Color.Blue },
                new TutorialModel() { ImageEN = "tutorialtwo.png",ImageAR = "tutorial2_ar.png",
                    Title = LocalizationResources.tutorial2Title,
                    Description = LocalizationResources.tutorial2Desc, BackgroundColor= Color.Green },
                new TutorialModel() { ImageEN = "tutorialthree.png",ImageAR = "tutorial3_ar.png",
                    Title = LocalizationResources.tutorial3Title,
                    Description = LocalizationResources.tutorial3Desc, BackgroundColor= Color.Red }
            };

            // The list always holds three slides, so index 0 exists.
            TutorialModel = TutorialModelList[0];
        }

        /// <summary>
        /// Closing returns before SetMainPage, so a tutorial opened from settings never sets the
        /// main page.
        /// </summary>
        private async void SkipClick(object obj)
        {
            try
            {
                if (_isFromSettings)
                {
                    await NavigationServices.ClosePage(true);
                    return;
                }
                await NavigationServices.SetMainPage(new CityChoicePage(), "#ffffff");
            }
            catch(Exception ex)
            {
                ex.LogException();
            }
        }
        /// <summary>
        /// Calls SkipClick without awaiting it. SkipClick catches its own exceptions, so Done
        /// behaves exactly like Skip.
        /// </summary>
        private async void DoneClick(object obj)
        {
            SkipClick(obj);
        }
    }
}
