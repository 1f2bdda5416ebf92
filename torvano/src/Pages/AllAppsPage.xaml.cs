/*
 * Shows the app list bound to an AllAppsViewModel; tapping a row clears the selection and asks the
 * platform's IOpenApp service to open that app's URL, with any exception logged rather than
 * thrown.
 */
using torvano.DependencyServices;
using torvano.Models;
using torvano.ViewModels;
using System;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using FormsEssentials;

namespace torvano.Pages
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class AllAppsPage : FormsEssentials.Pages.BaseContentPage
    {
        public AllAppsPage()
        {
            InitializeComponent();
            //Set the NavigationDetails
            PageName = AppResources.LocalizationResources.all;
            BindingContext = new AllAppsViewModel();
        }

        private void lstView_ItemTapped(object sender, ItemTappedEventArgs e)
        {
            try
            {
                if (e.Item == null)
                {
                    return;
                }
                //Deselect Item
                var view = (sender as ListView);
                if (view != null)
                {
                    // Clearing the selection lets the same row be tapped again and removes its
                    // highlight.
                    view.SelectedItem = null;
                }

                var app = (e.Item as AllAppsModel);
                // GlobalInstance reuses one shared service instance instead of creating one per
                // tap.
                DependencyService.Get<IOpenApp>(DependencyFetchTarget.GlobalInstance).OpenExternalApp(app.AppUrl);


            }
            catch (Exception ex)
            {
                ex.LogException();
            }
        }

    }
}
