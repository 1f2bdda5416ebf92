/*
 * Supplies the contact screen with a fixed list of contact entries, built once with localized
 * titles, and with the actions that use them. The constructor wires every command, builds the list
 * and then selects its first entry, and that order matters. Selecting an entry recalculates
 * WebsiteVisible inside the setter. The email and call commands read whichever entry is selected
 * when they are clicked. The website and social commands open fixed links through
 * CommonUtils.OpenURLAsync and log any exception. The image-name properties join the localized
 * ContactUs text with a fixed suffix.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Windows.Input;
using FormsEssentials;
using Xamarin.Forms;
using Torreria;
using Torreria.Controllers;
using Torreria.Views;
using Torreria.Models;
using torvano.Helpers;
using torvano.AppResources;
using torvano.Models;
using torvano.Models.ContactUs;
using Plugin.Messaging;

namespace torvano.ViewModels
{
	/// <summary>
	/// View model for the contact screen; it holds a fixed list of branches and the actions that
	/// use the selected one.
	/// </summary>
	public class ContactUsViewModel:BaseViewModel
	{
        /// <summary>
        /// Backing field for ContactUsModelList. The collection is replaced as a whole, never
        /// edited in place, so the binding learns of a new list through the property's change
        /// notification.
        /// </summary>
        ObservableCollection<ContactUsModelView> _contactUsModelList;

        /// <summary>
        /// The entry the email and dial handlers read when they run. The constructor sets it, and
        /// after that only the view does.
        /// </summary>
        ContactUsModelView _selectedContactUsModel;

        /// <summary>
        /// Not set on its own anywhere in this class. Its value always comes from the
        /// SelectedContactUsModel setter.
        /// </summary>
        bool _websiteVisible;

        #region Command
        /// <summary>
        /// The commands have private setters that raise no change notification. They are assigned
        /// once in the constructor, so a binding already finds them when it first reads them.
        /// </summary>
        public ICommand EmailCommand { get; private set; }

        public ICommand ContactCommand { get; private set; }

        public ICommand WebsiteCommand { get; private set; }

        public ICommand ViewInMapCommand { get; private set; }

        public ICommand UnifiedCallCenterNoCommand { get; private set; }

        public ICommand FacebookCommand { get; private set; }

        public ICommand TwitterCommand { get; private set; }

        public ICommand InstagramCommand { get; private set; }

        public ICommand YoutubeCommand { get; private set; }


        #endregion

        public ContactUsViewModel()
        {
            // Each Command wraps an Action<object>. Every handler accepts the command parameter as
            // arg and ignores it.
            EmailCommand = new Command(EmailBtnClick);
            ContactCommand = new Command(ContactBtnClick);
            WebsiteCommand = new Command(WebsiteBtnClick);
            ViewInMapCommand = new Command(ViewInMapBtnClick);
            UnifiedCallCenterNoCommand = new Command(UnifiedCallCenterNoBtnClick);

            FacebookCommand = new Command(FacebookLinkClick);
            TwitterCommand = new Command(TwitterLinkClick);
            InstagramCommand = new Command(InstagramLinkClick);
            YoutubeCommand = new Command(YoutubeLinkClick);

            // This must run after the commands are assigned and before the selection below,
            // because the selection indexes into the list this call builds.
            SetData();

            // Selects the first entry, the general one with no branch chosen. If SetData failed
            // and left the list null, this line throws in the constructor.
            SelectedContactUsModel = ContactUsModelList[0];
        }

        public ObservableCollection<ContactUsModelView> ContactUsModelList
        {
            get
            {
                return _contactUsModelList;
            }
            set
            {
                _contactUsModelList = value;
                OnPropertyChanged("ContactUsModelList");
            }
        }

        public ContactUsModelView SelectedContactUsModel
        {
            get
            {
                return _selectedContactUsModel;
            }
            set
            {
                // The entry is recognised by its text, not its position. Its Title is compared
                // with the current value of the same resource string it was built from.
                _selectedContactUsModel = value;

                // The website link is shown only for the general entry. Setting null here throws,
                // because Title is read without a check.
                if (_selectedContactUsModel.Title == LocalizationResources.noBranchesSelected)
                {
                    WebsiteVisible = true;
                }
                else
                    WebsiteVisible = false;
                // WebsiteVisible raises its own notification before this one, so a view listening
                // to both sees the visibility change first.
                OnPropertyChanged("SelectedContactUsModel");
            }
        }

        public bool WebsiteVisible
        {
            get
            {
                return _websiteVisible;
            }
            set
            {
                _websiteVisible = value;
                OnPropertyChanged("WebsiteVisible");
            }
        }

        #region Private Methods
        /// <summary>
        /// Builds seven entries in a fixed order. Titles are read from the resources at build time,
        /// so they stay in the language that was current when this view model was created.
        /// </summary>
        private void SetData()
        {
            try
            {
                // The entries go into a plain list first and are wrapped in one collection at the
                // end, so ContactUsModelList raises a single change notification.
                List<ContactUsModelView> listMembers = new List<ContactUsModelView>();
                // This entry must stay first: the constructor selects index 0, and WebsiteVisible
                // depends on its Title.
                listMembers.Add(new ContactUsModelView
                {
                    Title = LocalizationResources.noBranchesSelected,
                    Email = "info@contact.example",
                    FaxNumber = "040000001",
                    PhoneNumer = "+97140000002",
                    UnifiedCallCenterNo = "800000",
                    

                });

                // This entry repeats the general entry's email, fax, phone and unified number;
                // only its Title differs.
                listMembers.Add(new ContactUsModelView
                {
                    Title = LocalizationResources.SuggestionSection,
                    Email = "info@contact.example",
                    FaxNumber = "040000001",
                    PhoneNumer = "+97140000002",
                    UnifiedCallCenterNo = "800000",
                   

                });

                // This is the only entry with EmergencyNumer set. Every other entry leaves it
                // unassigned.
                listMembers.Add(new ContactUsModelView
                {
                    Title = LocalizationResources.EngineeringAndService,
                    Email = "engineering@contact.example",
                    FaxNumber = "+97140000003",
                   
                    PhoneNumer = "+97140000002",
                    EmergencyNumer = "+97140000004",
                    UnifiedCallCenterNo = "800000",
                    

                });

                // This entry has no Email; with it selected, the mail link would be built with an
                // empty address.
                listMembers.Add(new ContactUsModelView
                {
                    Title = LocalizationResources.MasjidsMaintenance,
                    PhoneNumer = "800000",
                    UnifiedCallCenterNo = "800000",

                });

                listMembers.Add(new ContactUsModelView
                {
                    Title = LocalizationResources.PrincessHayaAlMamzar,
                    Email = "center1@contact.example",
                     FaxNumber = "+97140000005",
                    PhoneNumer = "+97140000006",
                    UnifiedCallCenterNo = "800000",

                });

                listMembers.Add(new ContactUsModelView
                {
                    Title = LocalizationResources.PrincessHayaCenterAmAlShief,
                    Email = "center2@contact.example",
                    FaxNumber = "+97140000007",
                    PhoneNumer = "+97140000008",
                    UnifiedCallCenterNo = "800000",
                    
                });
                listMembers.Add(new ContactUsModelView
                {
                    Title = LocalizationResources.HattaOffice,
                    Email = "office3@contact.example",
                    FaxNumber = "+97140000009",
                    PhoneNumer = "+97140000010",
                    UnifiedCallCenterNo = "800000",

                });

                // Wrapping the list in an ObservableCollection lets later item changes reach the
                // view. The assignment here fires the property notification once.
                ContactUsModelList = new ObservableCollection<ContactUsModelView>(listMembers);
            }
            catch (Exception exception)
            {
                exception.LogException();
            }
        }

        #endregion

        #region COMMON
        void EmailBtnClick(object arg)
        {
            // Device.OpenUri takes the link as it is; the subject and body placeholders are empty
            // strings.
            Device.OpenUri(new Uri($"mailto:{SelectedContactUsModel.Email}?subject={""}&body={""}"));
        }

        /// <summary>
        /// The dialer is fetched on each click. The number is the PhoneNumer of whichever entry is
        /// selected.
        /// </summary>
        void ContactBtnClick(object arg)
        {
            var phoneDialer = CrossMessaging.Current.PhoneDialer;
            // Does nothing when the device cannot place calls, such as a tablet or a simulator;
            // the user gets no message.
            if (phoneDialer.CanMakePhoneCall)
                phoneDialer.MakePhoneCall(SelectedContactUsModel.PhoneNumer);
        }

        /// <summary>
        /// Follows the same steps as ContactBtnClick but dials UnifiedCallCenterNo. That number is
        /// "800000" in every entry, so the result is the same whichever entry is selected.
        /// </summary>
        void UnifiedCallCenterNoBtnClick(object arg)
        {
            var phoneDialer = CrossMessaging.Current.PhoneDialer;
            if (phoneDialer.CanMakePhoneCall)
                phoneDialer.MakePhoneCall(SelectedContactUsModel.UnifiedCallCenterNo);
        }

        /// <summary>
        /// Declared async void to fit the Command delegate. Nothing awaits it, so the catch below
        /// is the only place an error from opening the link is handled.
        /// </summary>
        async void WebsiteBtnClick(object arg)
        {
            try
            {
                // Only English gets the English site; every other language opens the Arabic one.
                if(Helpers.Settings.SelectedLanguage.Language==AppLanguage.English)
                    await CommonUtils.OpenURLAsync("https://www.portal.example/en/Pages/default.aspx");
                else
                    await CommonUtils.OpenURLAsync("https://www.portal.example/ar/Pages/default.aspx");
            }
            catch (Exception exception)
            {
                exception.LogException();
            }
        }
        #endregion

        /// <summary>
        /// Opens a fixed profile link. Like the other three social handlers, it ignores the
        /// selected entry and arg.
        /// </summary>
        async void FacebookLinkClick(object arg)
        {

            try
            {
                await CommonUtils.OpenURLAsync("https://www.facebook.com/ExampleAffairs");
            }
            catch (Exception exception)
            {
                exception.LogException();
            }
        }

        async void TwitterLinkClick(object arg)
        {


            try
            {
                await CommonUtils.OpenURLAsync("https://twitter.com/ExampleAffairs");
            }
            catch (Exception exception)
            {
                exception.LogException();
            }
        }

        /// <summary>
        /// Opens the fixed video channel link. A failure is logged and the user sees nothing.
        /// </summary>
        async void YoutubeLinkClick(object arg)
        {


            try
            {
                await CommonUtils.OpenURLAsync("https://www.youtube.com/user/ExampleAffairs");
            }
            catch (Exception exception)
            {
                exception.LogException();
            }
        }

        async void InstagramLinkClick(object arg)
        {
            try
            {
                await CommonUtils.OpenURLAsync("https://www.instagram.com/exampleaffairs/");
            }
            catch (Exception exception)
            {
                exception.LogException();
            }
        }


        async void ViewInMapBtnClick(object arg)
        {
           
        }

        #region GENERAL PROPERTIES

        /// <summary>
        /// The image name is rebuilt on every get, so it follows the language that is current when
        /// the view reads it.
        /// </summary>
        public string ImageNameAreaHint
        {
            get
            {
               
                    // Builds an image name from the localized ContactUs text plus a suffix, so the
                    // name changes with the language.
                    return LocalizationResources.ContactUs + " areaHint";
                
            }
        }

        /// <summary>
        /// The space before each suffix is part of the literal. For example, a ContactUs text of
        /// "Contact" gives "Contact sendUsEmail".
        /// </summary>
        public string ImageNameSendUsEmail
        {
            get
            {
               
                    return LocalizationResources.ContactUs + " sendUsEmail";
                
            }
        }

        public string ImageNameCallUs
        {
            get
            {
                
                    return LocalizationResources.ContactUs + " Phone";
               
            }
        }
        /// <summary>
        /// Follows the same pattern with the suffix " UnifiedCallCenterNo". Its letter case must
        /// match the image asset's name exactly wherever asset lookup is case-sensitive.
        /// </summary>
        public string ImageNameUnifiedCallCenterNo
        {
            get
            {
               
                    return LocalizationResources.ContactUs + " UnifiedCallCenterNo";
               
            }
        }

        public string ImageNameWebsite
        {
            get
            {
                
                    return LocalizationResources.ContactUs + " website";
                
            }
        }

        /// <summary>
        /// Uses the same pattern as the other image names, with the suffix " faxAndOther".
        /// </summary>
        public string ImageNameFaxAndOther
        {
            get
            {

                return LocalizationResources.ContactUs + " faxAndOther";

            }
        }
        #endregion
    }
}
