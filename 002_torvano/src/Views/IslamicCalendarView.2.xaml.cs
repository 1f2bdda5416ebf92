using DependencyService = Xamarin.Forms.DependencyService;
using Torreria;
using FormsEssentials.Controls;
using torvano.ViewModels;
using System.Collections.Generic;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using Xamarin.Plugin.Calendar.Controls;
using List = Xamarin.Plugin.Calendar.Controls.Calendar;
using torvano.ViewModels.CloudProxy;
using Xamarin.Plugin.Calendar.Models;
using Xamarin.Essentials;
using torvano.AppResources;
namespace torvano.Views
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    
    public partial class IslamicCalendarView : ContentView
    {
        /// <summary>
        /// The screen binds to an inherited BindingContext; no view model is set here, so bindings
        /// like PrayerData and DownloadCommand resolve only once a parent assigns one.
        /// </summary>
        public IslamicCalendarView()
        {
            // Must run first: it builds the XAML tree and sets the listView field, which is null
            // before this call.
            InitializeComponent();
        }
    }
}
