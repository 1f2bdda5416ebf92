using torvano.AppResources;
using torvano.DbProvider;
using torvano.ViewModels;
using torvano.Views;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace torvano.Pages {
	public partial class ReligiousHolidaysEventsPage : BaseMasterDetailPage {
		void OnMenuToggled(string sender, bool isPresented) {
			// Corners are rounded to 30 only while the side menu is presented and reset to 0 when
			// it closes.
			mainPageContent.CornerRadius = isPresented ? 30 : 0;
		}

		DataTemplate CreateLoadingTemplate() {
			return new DataTemplate(() => {
				var activityIndicator = new ActivityIndicator {
					StyleId = "activityIndicator",
					IsRunning = true,
					VerticalOptions = LayoutOptions.CenterAndExpand,
					HorizontalOptions = LayoutOptions.CenterAndExpand
				};
				// A dynamic resource, so the spinner follows later changes to themeDarkColor.
				activityIndicator.SetDynamicResource(ActivityIndicator.ColorProperty, "themeDarkColor");

				var layout = new StackLayout();
				// Bound to the item's IsBusy, so the spinner shows only while that flag is true.
				layout.SetBinding(VisualElement.IsVisibleProperty, "IsBusy");
				layout.Children.Add(activityIndicator);
				return layout;
			});
		}

		void InitializeComponent() {
			global::Xamarin.Forms.Xaml.Extensions.LoadFromXaml(this, typeof(global::torvano.Pages.ReligiousHolidaysEventsPage));
			mainPageContent = global::Xamarin.Forms.NameScopeExtensions.FindByName<global::Xamarin.Forms.Frame>(this, "mainPageContent");
			navigationDetailsView = global::Xamarin.Forms.NameScopeExtensions.FindByName<global::torvano.Views.NavigationDetailsView>(this, "navigationDetailsView");
			hijariView = global::Xamarin.Forms.NameScopeExtensions.FindByName<global::FormsEssentials.Controls.RoundedCornerView>(this, "hijariView");
			lblHijari = global::Xamarin.Forms.NameScopeExtensions.FindByName<global::FormsEssentials.Controls.Label>(this, "lblHijari");
			gregorianView = global::Xamarin.Forms.NameScopeExtensions.FindByName<global::FormsEssentials.Controls.RoundedCornerView>(this, "gregorianView");
			lblGregorian = global::Xamarin.Forms.NameScopeExtensions.FindByName<global::FormsEssentials.Controls.Label>(this, "lblGregorian");
			listView = global::Xamarin.Forms.NameScopeExtensions.FindByName<global::DLToolkit.Forms.Controls.FlowListView>(this, "listView");
		}
	}
}
