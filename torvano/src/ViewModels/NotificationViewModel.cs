/*
 * Holds a notification on/off flag, taken from Settings.IsNotificationEnable when built, and a
 * thumb colour derived from it. Setting the flag also raises ThumbColor so bindings refresh. The
 * flag is not written back to Settings here.
 */
using FormsEssentials;
using torvano.Helpers;

namespace torvano.ViewModels
{
    public class NotificationViewModel : BaseViewModel
    {
        bool _isNotificationOn;

        public NotificationViewModel()
        {
            IsNotificationOn = Settings.IsNotificationEnable;
        }

        public bool IsNotificationOn {
            set
            {
                _isNotificationOn = value;
                OnPropertyChanged();
                OnPropertyChanged("ThumbColor");
            }
            get => _isNotificationOn;
        }

        public string ThumbColor
        {
            get
            {
                if (!IsNotificationOn) //Off
                    return "#8c8d8d";
                else //On
                    return "#b8b8b8";
            }
        }
    }
}
