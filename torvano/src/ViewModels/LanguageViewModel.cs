/*
 * Holds the language picked on screen. On Done, it stores the matching entry from App.Languages()
 * in Settings, switches the resource culture and layout direction, then replaces the main page
 * with the tutorial page.
 */
using System;
using System.Globalization;
using System.Linq;
using System.Windows.Input;
using FormsEssentials;
using FormsEssentials.Helper;
using torvano.AppResources;
using torvano.Helpers;
using torvano.Models;
using torvano.Pages;
using Xamarin.Forms;

namespace torvano.ViewModels
{
    public class LanguageViewModel : BaseViewModel
    {
        #region Fields

        private AppLanguage _selectedLanguage;

        #endregion

        #region Constructor

        public LanguageViewModel()
        {
            DoneCommand = new Command(TapOnDone);
        }

        #endregion

        #region Commands

        public ICommand DoneCommand { private set; get; }

        #endregion

        #region Command Event Handlers

        /// <summary>
        /// If no entry in App.Languages() matches, FirstOrDefault yields null. The next step then
        /// throws, and the exception is logged with no language change or navigation.
        /// </summary>
        private async void TapOnDone(object obj)
        {
            try
            {
                // Finding the language code from the constant list
                Settings.SelectedLanguage = App.Languages().FirstOrDefault(x => x.Language == SelectedLanguage);

                // Assigning the localization resources instance for the app
                LocalizationResources.Culture = new CultureInfo(Settings.SelectedLanguage.Code);

                // English gives left-to-right; every other language gives right-to-left.
                FormsConstants.AppFlowDirection = Settings.SelectedLanguage.Language == AppLanguage.English ? FlowDirection.LeftToRight : FlowDirection.RightToLeft;
                // This runs after the culture and flow direction are set, so the new page is
                // created with both already in place.
                await NavigationServices.SetMainPage(new TutorialPage(false, false), "#ffffff");
            }
            catch (Exception ex)
            {
                ex.LogException();
            }
        }
        #endregion

        #region Public Properties

        public AppLanguage SelectedLanguage
        {
            get { return _selectedLanguage; }
            set
            {
                _selectedLanguage = value;
                OnPropertyChanged("SelectedLanguage");
            }
        }
        #endregion
    }
}
