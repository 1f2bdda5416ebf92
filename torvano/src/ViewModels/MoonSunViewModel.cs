/*
 * Empty view model with only a constructor, adding nothing to BaseViewModel.
 */
namespace torvano.ViewModels
{
    public class MoonSunViewModel : FormsEssentials.BaseViewModel
    {
        public MoonSunViewModel()
        {
        }
    }
}
