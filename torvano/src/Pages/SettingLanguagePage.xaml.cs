/*
 * Lets the user switch the app between English and Arabic. The constructor highlights the option
 * that matches the saved language. Each tap handler highlights its option, saves the matching
 * entry from App.Languages() as Helpers.Settings.SelectedLanguage, and sets the resource culture
 * and app flow direction from that saved value. It then rebuilds the main page and broadcasts a
 * "ChangedLanguage" message.
 */
using System;
using System.Globalization;
using System.Linq;
using FormsEssentials;
using FormsEssentials.Pages;
using torvano.Models;
using torvano.ViewModels;
using Xamarin.Forms.Xaml;

namespace torvano.Pages
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class SettingLanguagePage : BaseContentPage
    {
        #region db
        SettingLanguageViewModel viewModel;
        #endregion db

        public SettingLanguagePage()
        {
            InitializeComponent();
            PageName = AppResources.LocalizationResources.userSettings;
            BindingContext = viewModel = new SettingLanguageViewModel();

            // Any saved language other than English lands in the Arabic branch.
            if (Helpers.Settings.SelectedLanguage.Language == AppLanguage.English)
            {
                ChangeSelection(englishRoundView, AppLanguage.English);
            }
            else
            {
                ChangeSelection(arabicRoundView, AppLanguage.Arabic);
            }
        }
        async void Handle_Tapped_English(object sender, EventArgs e){

            try{

                ChangeSelection(englishRoundView, AppLanguage.English);
                // The setting must be stored first, because the next two statements read it back
                // to pick the culture code and flow direction.
                Helpers.Settings.SelectedLanguage = App.Languages().FirstOrDefault(x => x.Language == AppLanguage.English);

                AppResources.LocalizationResources.Culture = new CultureInfo(Helpers.Settings.SelectedLanguage.Code);
				// English gives LeftToRight; every other language gives RightToLeft.
				FormsEssentials.Helper.FormsConstants.AppFlowDirection = Helpers.Settings.SelectedLanguage.Language == AppLanguage.English ? Xamarin.Forms.FlowDirection.LeftToRight : Xamarin.Forms.FlowDirection.RightToLeft;

                // The main page is replaced only after culture and direction are set, so the new
                // page is created under them.
                await FormsEssentials.NavigationServices.SetMainPage(new MainMasterPage(), "#ffffff");
                Xamarin.Forms.MessagingCenter.Send<string>("4", "ChangedLanguage");


            }catch(Exception ex){
                // Failures are logged and swallowed, so the highlight may already show English
                // even if the language did not change.
                ex.LogException();
            }
        }

        async void Handle_Tapped_Arabic(object sender, EventArgs e)
        {
            try{

                ChangeSelection(arabicRoundView, AppLanguage.Arabic);
                Helpers.Settings.SelectedLanguage = App.Languages().FirstOrDefault(x => x.Language == AppLanguage.Arabic);

                AppResources.LocalizationResources.Culture = new CultureInfo(Helpers.Settings.SelectedLanguage.Code);
				FormsEssentials.Helper.FormsConstants.AppFlowDirection = Helpers.Settings.SelectedLanguage.Language == AppLanguage.English ? Xamarin.Forms.FlowDirection.LeftToRight : Xamarin.Forms.FlowDirection.RightToLeft;

                await FormsEssentials.NavigationServices.SetMainPage(new MainMasterPage(), "#ffffff");
                Xamarin.Forms.MessagingCenter.Send<string>("4", "ChangedLanguage");


            }catch(Exception ex){
                ex.LogException();
            }
        }

        /// <summary>
        /// Highlights one view: both views are reset, then the given one gets a skyBlue fill and a
        /// border 5 wide.
        /// </summary>
        async void ChangeSelection(FormsEssentials.Controls.RoundedCornerView view, AppLanguage Selectedlanguage)
        {
            try{

                // Resetting both views first leaves only one highlighted, so tapping Arabic after
                // English clears English's fill and border.
                englishRoundView.FillColor = arabicRoundView.FillColor = Xamarin.Forms.Color.FromHex(Xamarin.Forms.Application.Current.Resources["lightGrayBg"].ToString());
                englishRoundView.BorderWidth = arabicRoundView.BorderWidth = 0;

                view.FillColor = Xamarin.Forms.Color.FromHex(Xamarin.Forms.Application.Current.Resources["skyBlue"].ToString());

                view.BorderColor = Xamarin.Forms.Color.FromHex(Xamarin.Forms.Application.Current.Resources["lightGrayBg"].ToString());
                view.BorderWidth = 5;

            }catch(Exception ex){
                ex.LogException();
            }
        }
    }
}
