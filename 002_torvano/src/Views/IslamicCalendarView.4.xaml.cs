using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using Torreria.ViewModels;
using Torreria.Models;
using Torreria.Services;

namespace torvano.Views
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class IslamicCalendarView : ContentView
    {
    }
}
