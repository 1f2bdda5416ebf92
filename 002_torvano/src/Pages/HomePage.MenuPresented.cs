using Xamarin.Forms;
using Plugin.Messaging;
using Xamarin.Forms.Xaml;
using FormsEssentials.Controls;
using Xamarin.Forms.Maps;
using Plugin.SimpleAudioPlayer;
using torvano.Views;
using Plugin.DeviceOrientation;
using Plugin.DeviceOrientation.Abstractions;
using Plugin.FirebasePushNotification;

namespace torvano.Pages
{
    public partial class HomePage : BaseMasterDetailPage
    {
        /// <summary>
        /// Handles the side menu's presented state changing; obj is not read, only args decides the
        /// corner shape.
        /// </summary>
        private void OnMenuPresentedChanged(string obj, bool args)
        {
            // Rounded 30 while the menu is open, square 0 once closed.
            mainPageContent.CornerRadius = args ? 30 : 0;
        }
    }
}
