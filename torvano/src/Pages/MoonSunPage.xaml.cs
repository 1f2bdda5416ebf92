/*
 * Builds the compiled-XAML moon and sun page, sets its PageName from a localized resource and
 * binds it to a new MoonSunViewModel.
 */
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

using FormsEssentials.Pages;
using FormsEssentials;

using torvano.ViewModels;
using torvano.Views;
using torvano.AppResources;
using torvano.Models;

namespace torvano.Pages
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class MoonSunPage : BaseContentPage
    {
        public MoonSunPage()
        {
            InitializeComponent();
            PageName = LocalizationResources.moonPhases;
            // Each page instance creates its own view model, so no state is shared between pages.
            BindingContext = new MoonSunViewModel();
        }
    }
}
