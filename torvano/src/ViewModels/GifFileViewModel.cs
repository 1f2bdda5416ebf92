/*
 * Declares a view model with no state or behaviour beyond BaseViewModel.
 */
namespace torvano.ViewModels
{
    public class GifFileViewModel:FormsEssentials.BaseViewModel
    {
        public GifFileViewModel()
        {
        }
    }
}
