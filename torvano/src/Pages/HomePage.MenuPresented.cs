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
        /// Handles the side menu's presented state changing; sender is not read, only isPresented
        /// decides the corner shape.
        /// </summary>
        private void OnMenuPresentedChanged(string sender, bool isPresented)
        {
            // Rounded 30 while the menu is open, square 0 once closed.
            mainPageContent.CornerRadius = isPresented ? 30 : 0;
        }
    }
}
