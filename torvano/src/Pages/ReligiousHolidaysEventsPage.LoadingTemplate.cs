/*
 * Supplies the page's loading view, shown only while bound data is busy, and rounds the main
 * content's corners while the side menu is open.
 */
using torvano.AppResources;
using torvano.ViewModels;
using torvano.Views;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace torvano.Pages {
	public partial class ReligiousHolidaysEventsPage : BaseMasterDetailPage {
		void OnMenuToggled(string sender, bool isPresented) {
			// The corners are 30 while the menu is shown and square when it is hidden.
			mainPageContent.CornerRadius = isPresented ? 30 : 0;
		}

		DataTemplate CreateLoadingTemplate() {
			// The factory runs on each instantiation, so every use gets its own indicator.
			return new DataTemplate(() => {
				var activityIndicator = new ActivityIndicator {
					StyleId = "activityIndicator",
					IsRunning = true,
					VerticalOptions = LayoutOptions.CenterAndExpand,
					HorizontalOptions = LayoutOptions.CenterAndExpand
				};
				activityIndicator.SetDynamicResource(ActivityIndicator.ColorProperty, "themeDarkColor");

				var layout = new StackLayout();
				// "IsBusy" resolves against the layout's inherited BindingContext.
				layout.SetBinding(VisualElement.IsVisibleProperty, "IsBusy");
				layout.Children.Add(activityIndicator);
				return layout;
			});
		}
	}
}
