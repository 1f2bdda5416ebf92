/*
 * Startup code for the Xamarin.Forms app. The constructor loads theme colors and scaled font sizes
 * into the application resources, applies the saved language's culture and flow direction, and
 * hooks the push token refresh. It then picks the first page and registers platform-specific font
 * paths. SetAppMainPage routes by whether a location has been saved: without one it opens
 * LanguagePage; with one it opens MainMasterPage and starts a version check, which can lead to a
 * store prompt or a rating popup. OnStart adds the push-notification topic and handlers, and
 * opening a notification routes through SetAppMainPage again.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using torvano.DependencyServices;
using torvano.Helpers;
using torvano.Models;
using Plugin.FirebasePushNotification;
using FormsEssentials;
using torvano.Pages;
using Torreria.Utils;
using FormsEssentials.Helper;
using torvano.AppResources;
using DLToolkit.Forms.Controls;
using torvano.Popups;
using Plugin.LatestVersion;

[assembly: XamlCompilation(XamlCompilationOptions.Compile)]
namespace torvano
{
    public partial class App : Application
    {
        public App()
        {
            InitializeComponent();
            // The instance is not kept, so it is created only for whatever its constructor does.
            new HttpClientHelper();
            FlowListView.Init();
            Essential.Init(this, false);
            Essential.InitDatabaseTables(CommonUtils.DataBaseTypes);
            // Must run before the Android status bar call below, which reads the "themeColor"
            // resource that UpdateTheme writes.
            SetAppThemeResourse();
            if (Settings.SelectedLanguage != null)
            {
                LocalizationResources.Culture = new CultureInfo(Settings.SelectedLanguage.Code);
                // English gives left-to-right; every other language, here only Arabic from
                // Languages(), gives right-to-left. This must be set before SetCustomFont, whose
                // font getters read AppFlowDirection.
                FormsConstants.AppFlowDirection = Settings.SelectedLanguage.Language == AppLanguage.English ? FlowDirection.LeftToRight : FlowDirection.RightToLeft;
            }
            if (Device.RuntimePlatform == "Android")
                DependencyService.Get<FormsEssentials.DependencyServices.ICommonUtils>().StatusbarColor(Color.FromHex(Current.Resources["themeColor"].ToString()));

            CrossFirebasePushNotification.Current.OnTokenRefresh += (s, p) =>
            {
                // Keeps the latest push token in Settings so other code can read it later.
                Settings.FCMToken = p.Token;
            };

            SetAppMainPage();

            SetCustomFont();
        }

        /// <summary>
        /// This is async void, so callers cannot await it. A null Location marks setup as not done:
        /// the flags are reset and the language page opens. A saved Location leads to the main
        /// master page.
        /// </summary>
        async void SetAppMainPage()
        {
            if(Settings.Location == null)
            {
                Settings.IsStartFirstTime = false;
                Settings.SelectedPrayerTime = null;
                await NavigationServices.SetMainPage(new LanguagePage(), "#ffffff");
            }
            else
            {
                // Runs once after a location is first saved: the selected prayer time is cleared a
                // single time and IsStartFirstTime is set so later launches skip this step.
                if(!Settings.IsStartFirstTime)
                {
                    Settings.SelectedPrayerTime = null;
                    Settings.IsStartFirstTime = true;
                }
                // This call is not awaited, so the version check and its dialogs run at the same
                // time as the main page is being set.
                CheckAppVersion();
                await NavigationServices.SetMainPage(new MainMasterPage(), "#ffffff");
            }
        }

        /// <summary>
        /// Compares the installed version with the store version using string inequality, so any
        /// difference counts as an update. If the user picks update, the store opens. If the user
        /// picks later, or the versions match, the rating popup opens unless the app is already
        /// rated. Any exception is logged, so a failed store lookup only skips the prompts.
        /// </summary>
        async void CheckAppVersion()
        {
            try
            {
                var AppLatestVersionNumber = CrossLatestVersion.Current.InstalledVersionNumber;
                var Store_version = await CrossLatestVersion.Current.GetLatestVersionNumber();
                if (Store_version != AppLatestVersionNumber){
                    if(await NavigationServices.DisplayAlert(LocalizationResources.appUpdate,LocalizationResources.appNewVersionAvailable,LocalizationResources.update,LocalizationResources.later,CommonUtils.CommonAlertConfig()))
                        await CrossLatestVersion.Current.OpenAppInStore();
                    else
                    {
                        if(!Settings.AppRated)
                        {
                            await NavigationServices.OpenPopupPage(new AppRatingPopup(),true);
                        }
                    }
                }
                else
                {
                    if(!Settings.AppRated)
                    {
                        await NavigationServices.OpenPopupPage(new AppRatingPopup(),true);
                    }
                }
            }
            catch (Exception ex)
            {
                ex.LogException();
            }

        }

        public void SetAppThemeResourse()
        {
            UpdateTheme();
            UpdateFontSize();
        }

        /// <summary>
        /// Each size is its nominal value divided by the device font scale, plus
        /// FormsConstants.FontSize. For example, a scale of 1.25 gives FontSize14 = 14 / 1.25 =
        /// 11.2 plus that offset. The result cancels system font scaling, leaving only the app's
        /// own offset. The scale arrives as a string from the platform service and is parsed as a
        /// float.
        /// </summary>
        public static void UpdateFontSize()
        {
            float fontScale = float.Parse(DependencyService.Get<IFontScaleService>().getFontScale());

            Current.Resources["FontSize8"] = (8 / fontScale) + FormsConstants.FontSize;
            Current.Resources["FontSize10"] = (10 / fontScale) + FormsConstants.FontSize;
            Current.Resources["FontSize12"] = (12 / fontScale) + FormsConstants.FontSize;
            Current.Resources["FontSize13"] = (13 / fontScale) + FormsConstants.FontSize;
            Current.Resources["FontSize14"] = (14 / fontScale) + FormsConstants.FontSize;
            Current.Resources["FontSize15"] = (15 / fontScale) + FormsConstants.FontSize;
            Current.Resources["FontSize16"] = (16 / fontScale) + FormsConstants.FontSize;
            Current.Resources["FontSize17"] = (17 / fontScale) + FormsConstants.FontSize;
            Current.Resources["FontSize18"] = (18 / fontScale) + FormsConstants.FontSize;
            Current.Resources["FontSize20"] = (20 / fontScale) + FormsConstants.FontSize;
            Current.Resources["FontSize22"] = (22 / fontScale) + FormsConstants.FontSize;
            Current.Resources["FontSize24"] = (24 / fontScale) + FormsConstants.FontSize;
            Current.Resources["FontSize26"] = (26 / fontScale) + FormsConstants.FontSize;
            Current.Resources["FontSize28"] = (28 / fontScale) + FormsConstants.FontSize;
            Current.Resources["FontSize29"] = (29 / fontScale) + FormsConstants.FontSize;
            Current.Resources["FontSize30"] = (30 / fontScale) + FormsConstants.FontSize;
            Current.Resources["FontSize32"] = (32 / fontScale) + FormsConstants.FontSize;
            Current.Resources["FontSize34"] = (34 / fontScale) + FormsConstants.FontSize;
            Current.Resources["FontSize36"] = (36 / fontScale) + FormsConstants.FontSize;
            Current.Resources["FontSize38"] = (38 / fontScale) + FormsConstants.FontSize;
            Current.Resources["FontSize40"] = (40 / fontScale) + FormsConstants.FontSize;
            Current.Resources["FontSize60"] = (60 / fontScale) + FormsConstants.FontSize;
        }

        public static void UpdateTheme()
        {
            // ThemeColor is cleared before the colors are applied. The common palette is written
            // first, and then the theme-specific keys are written on top.
            FormsConstants.ThemeColor = string.Empty;
            ApplyCommonColor();
            Current.Resources["themeColor"] = AppColorResources.themeColor;
            Current.Resources["themeDarkColor"] = AppColorResources.themeDarkColor;
            Current.Resources["primaryColor"] = AppColorResources.primaryColor;
            Current.Resources["lighBlack"] = AppColorResources.lighBlack;
        }

        /// <summary>
        /// Copies the shared palette into application resources under fixed keys, so XAML can
        /// reference these colors by name.
        /// </summary>
        static void ApplyCommonColor()
        {
            Current.Resources["white"] = AppColorResources.white;
            Current.Resources["black"] = AppColorResources.black;
            Current.Resources["grayColor"] = AppColorResources.grayColor;
            Current.Resources["lightGrayBg"] = AppColorResources.lightGrayBg;
            Current.Resources["lightGray"] = AppColorResources.lightGray;
            Current.Resources["grayTextColor"] = AppColorResources.grayTextColor;
            Current.Resources["darkGray"] = AppColorResources.darkGray;
            Current.Resources["teal"] = AppColorResources.teal;
            Current.Resources["tealTextColor"] = AppColorResources.tealTextColor;
            Current.Resources["darkGraytextColor"] = AppColorResources.darkGraytextColor;
            Current.Resources["sepatorGrayColor"] = AppColorResources.sepatorGrayColor;
			Current.Resources["skyBlue"] = AppColorResources.skyBlue;
			Current.Resources["lightGrayBorder"] = AppColorResources.lightGrayBorder;
            Current.Resources["silver"] = AppColorResources.silver;
            Current.Resources["themeGradientStart"] = AppColorResources.themeGradientStart;
            Current.Resources["themeGradientEnd"] = AppColorResources.themeGradientEnd;
            Current.Resources["borderColor"] = AppColorResources.borderColor;
            Current.Resources["blackOpacity20"] = AppColorResources.blackOpacity20;
            Current.Resources["lightNavyBlue"] = AppColorResources.lightNavyBlue;
        }

        protected override void OnStart()
        {
            // Subscribes this device to the "general" topic on every start.
            CrossFirebasePushNotification.Current.Subscribe("general");
            CrossFirebasePushNotification.Current.OnTokenRefresh += (s, p) =>
            {
                Settings.FCMToken = p.Token;
            };
            CrossFirebasePushNotification.Current.OnNotificationReceived += (s, p) =>
            {
                try
                {
                    if (p.Data.ContainsKey("body"))
                    {
                       
                    }
                }
                catch (Exception )
                {
                }
            };

            // Opening a notification re-runs the page routing, which replaces the main page
            // according to the saved location.
            CrossFirebasePushNotification.Current.OnNotificationOpened += async (s, p) =>
            {
                try{
                    SetAppMainPage();
                }
                catch(Exception){}
            };

            CrossFirebasePushNotification.Current.OnNotificationDeleted += (s, p) =>
            {

            };
        }

        /// <summary>
        /// A fresh list is built on each call. Code is used as the CultureInfo name in the
        /// constructor, and Language selects the flow direction.
        /// </summary>
        public static List<LanguageModel> Languages()
        {
            List<LanguageModel> languages = new List<LanguageModel>
            {
                new LanguageModel{Name=$"English",Language=AppLanguage.English,Code="en"},
                new LanguageModel{Name=$"عربي",Language=AppLanguage.Arabic,Code="ar"}
            };

            return languages;
        }

        /// <summary>
        /// iOS takes the bare family name. Other platforms take an asset path with a family suffix,
        /// for example "Fonts/Dubai-Bold.ttf#Dubai-Bold".
        /// </summary>
        public static void SetCustomFont()
        {
                Current.Resources["Heavy"] = Device.RuntimePlatform == Device.iOS ? HeavyFont : "Fonts/" + HeavyFont + ".ttf#" + HeavyFont;

                Current.Resources["Medium"] = Device.RuntimePlatform == Device.iOS ? MediumFont : "Fonts/" + MediumFont + ".ttf#" + MediumFont;
            
        }
        /// <summary>
        /// Both branches return the same name, so the bold font does not change with flow
        /// direction.
        /// </summary>
        static string HeavyFont
        {
            get
            {
                if(FormsConstants.AppFlowDirection == FlowDirection.RightToLeft)
                {
                    return "Dubai-Bold";
                }
                return "Dubai-Bold";
            }
        }

        /// <summary>
        /// Both branches return the same name, so the regular font does not change with flow
        /// direction.
        /// </summary>
        static string MediumFont
        {
            get
            {
                if(FormsConstants.AppFlowDirection == FlowDirection.RightToLeft)
                {
                    return "Dubai-Regular";
                }
                return "Dubai-Regular";
            }
        }
    }
}
