// Stands in for Xamarin.Essentials.Launcher: what it opens is recorded in OutsideApp ("launcher: <uri>").
using System.Threading.Tasks;

namespace Xamarin.Essentials
{
    public static class Launcher
    {
        public static Task OpenAsync(string uri)
        {
            OutsideApp.Record("launcher", uri);
            return Task.CompletedTask;
        }
    }
}
