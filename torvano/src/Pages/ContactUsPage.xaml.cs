/*
 * Lets the user pick a contact entry from the view model's list and shows only the contact options
 * that entry has. Tapping the branch selector opens a searchable popup of entry titles. The picked
 * title is matched back to an entry, which becomes the view model's selection. The email, call and
 * fax views are then shown only when the entry has that value, and the unified call-center view is
 * shown. Exceptions in both the tap handler and the pick callback are logged instead of
 * propagating.
 */
using FormsEssentials;
using FormsEssentials.Dialogue;
using FormsEssentials.Pages;
using torvano.ViewModels;
using Rg.Plugins.Popup.Extensions;
using System;
using System.Collections.Generic;
using System.Linq;
using Xamarin.Essentials;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace torvano.Pages
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class ContactUsPage : BaseContentPage
    {
        ContactUsViewModel viewModel;

        public ContactUsPage()
        {
            InitializeComponent();
            PageName = AppResources.LocalizationResources.ContactUs;

            // The same instance is kept in a field so the handlers read the list that the page's
            // bindings use.
            BindingContext = viewModel = new ContactUsViewModel();

        }

        public async void SelectBranch_Handle_Tapped_RequestType(object sender, EventArgs e)
        {
            try
            {
                // Titles are the picker items, and the pick is matched back by title, so with
                // duplicate titles the first entry wins.
                List<string> dataRecource = viewModel.ContactUsModelList.Select(x => x.Title).ToList();

                FormsEssentials.Dialogue.PickerDialogueSettings pickerDialogueSettings = new FormsEssentials.Dialogue.PickerDialogueSettings
                {
                    ListData = dataRecource,
                    TitleText = AppResources.LocalizationResources.location
                };
                // Runs with the chosen title once the user picks, not when the popup opens.
                pickerDialogueSettings.Search += (pickedTitle) =>
                {
                    try
                    {
                        // With no matching title the selection is null, so the Email check throws
                        // and the catch below logs it.
                        this.viewModel.SelectedContactUsModel = viewModel.ContactUsModelList.FirstOrDefault(x => x.Title.Equals(pickedTitle));

                        if (string.IsNullOrEmpty(viewModel.SelectedContactUsModel.Email))
                        {
                            viewEmail.IsVisible = false;
                        }
                        else
                        {
                            viewEmail.IsVisible = true;
                        }
                        if (string.IsNullOrEmpty(viewModel.SelectedContactUsModel.PhoneNumer))
                        {
                            viewCall.IsVisible = false;
                        }
                        else
                        {
                            viewCall.IsVisible = true;
                        }
                        if (string.IsNullOrEmpty(viewModel.SelectedContactUsModel.FaxNumber))
                        {
                            viewFax.IsVisible = false;
                        }
                        else
                        {
                            viewFax.IsVisible = true;
                        }

                        viewUnifiedCallCenterNo.IsVisible = true;
                    }
                    catch (Exception ex)
                    {
                        ex.LogException();
                    }
                };
                PickerSearchDialogue pickerSearchDialogue= new PickerSearchDialogue(pickerDialogueSettings);

                       // The selection comes back through the Search callback, not from this call.
                       await Navigation.PushPopupAsync(pickerSearchDialogue);
            }
            catch (Exception ex)
            {
                ex.LogException();
            }
        }
    }
}
