/*
 * Gives the chat page its widget address, chosen by the app language, and marks the model busy
 * from construction.
 */
using Xamarin.Forms;
using Torreria;
using Torreria.Controllers;
using Torreria.Views;
 
using Torreria.Models;
using torvano.Models;
using FormsEssentials;
using torvano.Helpers;


namespace torvano.ViewModels
{
    public class ChatViewModel : BaseViewModel
    {
        public ChatViewModel()
        {
            IsBusy = true;
        }

        public string ChatUrl
        {
            get
            {
                // Only Arabic gets the Arabic widget key; every other language value gets the
                // English one.
                if (GlobalSettings.Language != AppLanguage.Arabic)
                    return "https://chat.portal.example/overlay-widget?param=YOUR_CHAT_WIDGET_KEY_EN,agent_online,notchat,,overlay";
                else
                    return "https://chat.portal.example/overlay-widget?param=YOUR_CHAT_WIDGET_KEY_AR,agent_online,notchat,,overlay";
            
            }
        }
    }
    
}
