// Stands in for the phone dialler: a call is recorded in OutsideApp as "dialer: <number>".
namespace Plugin.Messaging
{
    public class MessagingImplementation : IMessaging, IPhoneCallTask
    {
        public IPhoneCallTask PhoneDialer => this;

        public bool CanMakePhoneCall => true;

        public void MakePhoneCall(string number, string name = null) => Xamarin.Essentials.PhoneDialer.Open(number);
    }
}
