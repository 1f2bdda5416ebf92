/*
 * Code-behind for a view that lists extra app sections. The constructor reports the screen to
 * analytics and binds a new view model. Tapping a row clears its selection and opens one of four
 * pages, chosen by the row's title.
 */
using System;
using FormsEssentials;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using torvano.AppResources;
using torvano.Helpers;
using torvano.Models;
using torvano.ViewModels;
using torvano.Pages;
using FormsEssentials.Controls;
using System.Runtime.CompilerServices;

namespace torvano.Views
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class OthersView : ContentView
    {
        /// <summary>
        /// Holds the same instance that is assigned to BindingContext.
        /// </summary>
        OthersViewModel viewModel;
        public OthersView()
        {
            InitializeComponent();

            CommonUtils.AnalyticsSetCurrentScreen(LocalizationResources.others, this.GetType().Name);
            BindingContext = viewModel = new OthersViewModel();
        }

        /// <summary>
        /// Being async void, nothing awaits this handler, so it catches its own errors.
        /// </summary>
        async void lstView_ItemTapped(object sender, ItemTappedEventArgs e)
        {
            try
            {
                if (e.Item == null)
                    return;
                //deselect row
                if (sender is ListView lstView)
                    lstView.SelectedItem = null;
                var model = e.Item as OtherTabModel;
                // Titles are compared with localized strings, so matching follows the current
                // language resources. A title that matches none of them opens nothing.
                if (model.Title == LocalizationResources.religiousTitle)
                {
                    await NavigationServices.OpenPage(new Pages.EventPage(), true);
                }
                else if (model.Title == LocalizationResources.quote)
                {
                    await NavigationServices.OpenPage(new Pages.QuotesPage(), true);
                }
                else if (model.Title == LocalizationResources.torreRia)
                {
                    await NavigationServices.OpenPage(new Pages.InfoPage(), true);
                }
                else if (model.Title == LocalizationResources.settings)
                {
                    await NavigationServices.OpenPage(new Pages.SettingsPage(), true);
                }
            }
            catch(Exception ex)
            {
                // Navigation failures are logged and not rethrown, so the view stays usable.
                ex.LogException();
            }
        }
    }
}
