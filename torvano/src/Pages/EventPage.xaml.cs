/*
 * Shows Gregorian or Hijri events and switches between them when a tab is tapped. The tap handler
 * shows the matching view, marks the matching tab as selected in the view model, and then passes
 * the tab name on to the view model.
 */
using System;

using Xamarin.Forms;
using System.Linq;
using FormsEssentials;
using torvano.Models;
using torvano.ViewModels;

namespace torvano.Pages
{
    public partial class EventPage : FormsEssentials.Pages.BaseContentPage
    {
        EventViewModel viewModel;

        public EventPage()
        {
            InitializeComponent();
            PageName = AppResources.LocalizationResources._event;
            // One instance serves as both the binding source and the handler's field, so the tab
            // flags set in the handler are the ones the bindings display.
            BindingContext = viewModel = new EventViewModel();
        }

        void Tab_Handle_Tapped(object sender, EventArgs e)
        {
            try
            {
                var name = (sender as Views.TabUnderLineView).TabText;
                // Both views are hidden first, so a name that matches neither tab leaves no view
                // shown.
                gregorianEventsView.IsVisible = false;
                hijriEventsView.IsVisible = false;
                if (name.Equals(AppResources.LocalizationResources.gregorianEvents))
                {
                    gregorianEventsView.IsVisible = true;
                }
                else if (name.Equals(AppResources.LocalizationResources.hijriEvents))
                {
                    hijriEventsView.IsVisible = true;
                }

                // If no tab matches, the selection flags stay as they were, but TabSelection is
                // still called.
                TabModel tabHandle = viewModel.TabList.FirstOrDefault(x => x.Name.Equals(name));
                if (tabHandle != null)
                {
                    //Selected Tab
                    foreach (var tab in viewModel.TabList)
                    {
                        tab.IsSelected = tab == tabHandle;
                    }
                }
                viewModel.TabSelection(name);
            }
            catch (Exception ex)
            {
                // An exception is logged and not rethrown, so any steps already done stay in
                // effect.
                ex.LogException();
            }
        }


    }
}
