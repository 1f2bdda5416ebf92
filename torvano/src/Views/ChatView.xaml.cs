/*
 * Loads a chat widget page into the view's web view, choosing the page by the app's selected
 * language, then reports the chat screen to analytics.
 */
using torvano.AppResources;
using torvano.Helpers;
using torvano.Models;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace torvano.Views
{

    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class ChatView : ContentView
    {
        public ChatView()
        {
            // Must run first, because it creates the XAML-declared webView used below.
            InitializeComponent();
            // Any language other than Arabic gets the English widget.
            if (Settings.SelectedLanguage.Language == AppLanguage.Arabic)
            {
                webView.Source = "https://chat.example/overlay-widget?param=ARABIC_CHAT_WIDGET_ID,agent_online,notchat,,overlay";
            }
            else
            {
                webView.Source = "https://chat.example/overlay-widget?param=ENGLISH_CHAT_WIDGET_ID,agent_online,notchat,,overlay";
            }
            // Logs the screen under the localized chat title and the class name "ChatView".
            CommonUtils.AnalyticsSetCurrentScreen(LocalizationResources.chat, GetType().Name);
        }
    }
}
