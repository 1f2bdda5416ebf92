/*
 * Backs a page whose one action, BackCommand, closes the current page and logs any failure.
 */
using System;
using System.Windows.Input;
using FormsEssentials;
using Plugin.LatestVersion;
using Xamarin.Forms;

namespace torvano.ViewModels
{
    public class SettingLanguageViewModel: BaseViewModel
    {

        public ICommand BackCommand { get; private set; }
        public SettingLanguageViewModel()
        {
            BackCommand = new Command(TapOnBack);
        }

        /// <summary>
        /// async void because Command takes a plain action, so failures are caught and logged here.
        /// </summary>
        private async void TapOnBack(object obj)
        {
            try
            {
                await NavigationServices.ClosePage(true);
            }
            catch (Exception ex)
            {
                ex.LogException();
            }
        }

    }
}
