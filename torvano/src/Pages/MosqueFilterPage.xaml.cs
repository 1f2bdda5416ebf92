/*
 * Sets up a page named from localized resources and bound to a new view model.
 */
using torvano.ViewModels;
using FormsEssentials.Pages;

namespace torvano.Pages
{
	public partial class MosqueFilterPage : BaseContentPage
	{
		public MosqueFilterPage()
		{
			InitializeComponent();
			PageName = AppResources.LocalizationResources.mosques;
			// Each page instance gets its own view model.
			this.BindingContext = new MosqueFilterViewModel();
		}
	}
}
