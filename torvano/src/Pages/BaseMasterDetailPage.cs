/*
 * Sets the page's layout direction from the selected app language when it is constructed, and
 * reports the screen to Firebase Analytics each time it appears. Subclasses supply PageName in
 * their constructors, before the page first appears.
 */
using FormsEssentials;
using torvano.AppResources;
using Xamarin.Forms;
using torvano.Helpers;
using torvano.Models;

namespace torvano.Pages
{
    public class BaseMasterDetailPage : ContentPage
    {      
        /// <summary>
        /// Read by OnAppearing as the analytics screen name.
        /// </summary>
        public string PageName;

        public MainMasterPage MasterPage { get; set; }


        public BaseMasterDetailPage()
        {
            try
            {
                // Arabic gives right-to-left layout, and every other language left-to-right; if
                // reading the setting throws, the exception is logged and FlowDirection keeps its
                // prior value.
                if (Settings.SelectedLanguage.Language == AppLanguage.Arabic)
                {
                    FlowDirection = FlowDirection.RightToLeft;
                }
                else
                {
                    FlowDirection = FlowDirection.LeftToRight;
                }
            }
            catch (System.Exception ex)
            {
                ex.LogException();
            }
        }

        protected override void OnAppearing()
        {
            base.OnAppearing();
            // The runtime type name is sent as the screen class, so each subclass reports under
            // its own class name.
            Plugin.FirebaseAnalytics.CrossFirebaseAnalytics.Current.SetCurrentScreen(PageName, GetType().Name);
        }

        protected override void OnDisappearing()
        {
            base.OnDisappearing();
        }

        protected override bool OnBackButtonPressed()
        {
            try
            {
                return base.OnBackButtonPressed();
            }
            catch (System.Exception)
            {
                return base.OnBackButtonPressed();
            }
        }
    }
}
