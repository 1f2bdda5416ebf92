/*
 * Builds a compiled XAML page, titles it with a localized string, and binds its markup to a new
 * social media view model.
 */
using torvano.AppResources;
using torvano.ViewModels;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;


namespace torvano.Pages
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class AllSocialMediaPage : FormsEssentials.Pages.BaseContentPage
    {
        public AllSocialMediaPage()
        {
            InitializeComponent();
            PageName = LocalizationResources.all;
            // Each page instance creates its own view model.
            BindingContext = new AllSocialMediaViewModel();
        }
    }
}
