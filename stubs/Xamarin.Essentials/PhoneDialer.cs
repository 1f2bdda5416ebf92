// Stands in for Xamarin.Essentials.PhoneDialer: the number dialled is recorded in OutsideApp ("dialer: <number>").
namespace Xamarin.Essentials
{
    public static class PhoneDialer
    {
        public static void Open(string number) => OutsideApp.Record("dialer", number);
    }
}
