/*
 * Compiled XAML page that sets its page name and binds to a new GifFileViewModel.
 */
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

using torvano.ViewModels;
using FormsEssentials.Pages;
using torvano.Helpers;

namespace torvano.Pages
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class GifFilePage : BaseContentPage
    {
        public GifFilePage()
        {
            InitializeComponent();
            PageName = "Consultation New Muslim";
            // Each page instance gets its own view model.
            BindingContext = new GifFileViewModel();
        }
    }
}
