/*
 * Empty view model that defines nothing beyond its constructor and BaseViewModel.
 */
namespace torvano.ViewModels
{
    public class MosqueFilterViewModel : FormsEssentials.BaseViewModel
    {
        public MosqueFilterViewModel()
        {
        }
    }
}
