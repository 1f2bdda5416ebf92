/*
 * Shows a list of quotes and lets the user share one by tapping it. Tapping clears the row's
 * selection, asks whether to share, and on yes shares the quote's date, title, description and
 * author as newline-separated text. Errors are logged instead of thrown, because an exception
 * escaping an async void handler would go unhandled.
 */
using System;
using torvano.AppResources;
using FormsEssentials;
using torvano.Helpers;
using torvano.Models;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace torvano.Views
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class QuotesView : ContentView
    {
        public QuotesView()
        {
            InitializeComponent();
            // Records this screen for analytics under the localized quotes title and the class
            // name.
            CommonUtils.AnalyticsSetCurrentScreen(LocalizationResources.quotes , this.GetType().Name);
        }
        private async void lstView_ItemTapped(object sender, ItemTappedEventArgs e)
        {
            try
            {
                if (e.Item == null)
                    return;

                if (sender is ListView)
                {
                    ListView src = (ListView)sender;
                    // Clearing the selection keeps the tapped row from staying highlighted.
                    src.SelectedItem = null;
                }
                Torreria.Models.Notification.Quotes objQuote = e.Item as Torreria.Models.Notification.Quotes;

                if (await NavigationServices.DisplayAlert(string.Empty, LocalizationResources.shareMessage, LocalizationResources.yes, LocalizationResources.no, CommonUtils.CommonAlertConfig()))
                {
                    var textMessage = $"{objQuote.HijriDate}{Environment.NewLine}{objQuote.Title}{Environment.NewLine}{objQuote.Description}{Environment.NewLine}{objQuote.Author}";
                    await CommonUtils.ShareURLAsync("http://link.example/quotes" , textMessage);
                }
            }
            catch(Exception ex)
            {
                ex.LogException();
            }
        }
    }

  
}
