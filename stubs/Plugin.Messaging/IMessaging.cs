// Stands in for Plugin.Messaging.IMessaging and IPhoneCallTask.
namespace Plugin.Messaging
{
    /// <summary>
    /// Unlike the plug-in's interface, this stub offers only the phone dialler, with no SMS or
    /// email messenger.
    /// </summary>
    public interface IMessaging
    {
        IPhoneCallTask PhoneDialer { get; }
    }

    public interface IPhoneCallTask
    {
        bool CanMakePhoneCall { get; }

        void MakePhoneCall(string number, string name = null);
    }
}
