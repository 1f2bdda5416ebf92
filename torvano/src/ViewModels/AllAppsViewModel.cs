/*
 * Supplies the list of related store apps shown on an apps page, together with a localized,
 * upper-cased title. The constructor fills the list once through BindData, which builds three
 * entries with localized titles and fixed images and store addresses. On iOS each entry holds only
 * the store web address and IsAndroid false. On every other platform the same entries also carry
 * an Android package id and IsAndroid true.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using FormsEssentials;
using torvano.AppResources;
using torvano.Models;
using Xamarin.Essentials;
using Xamarin.Forms;

namespace torvano.ViewModels
{
    public class AllAppsViewModel : BaseViewModel
    {
        private ObservableCollection<AllAppsModel> _allAppsModelList;
        public AllAppsViewModel()
        {
            BindData();
        }

        public string NavigationTitle
        {
            // Read from resources on each access, so it follows the current language, but no
            // change notice is raised when that language changes.
            get { return LocalizationResources.torreRiaAppsDes.ToUpper(); }
        }

        public void BindData()
        {
            try
            {
                var tempList = new List<AllAppsModel>();
                // Any platform other than iOS takes the Android branch. Both branches list the
                // entries in the same order.
                if (Device.RuntimePlatform == Device.iOS)
                {
                    tempList.Add(new AllAppsModel { Title = LocalizationResources.iACADEServices, Image = "ic_logo.png", IOSAppUrl = "https://itunes.apple.com/ae/app/torreria/id986318300?mt=8", IsAndroid = false });
                    tempList.Add(new AllAppsModel { Title = LocalizationResources.eQuranMoshefAlSheikhMaktoum, Image = "ic_eQuranMoshef.png", IOSAppUrl = "https://itunes.apple.com/ae/app/equran-moshaf-alsheikh-maktoum/id1179812995?mt=8", IsAndroid = false });
                    tempList.Add(new AllAppsModel { Title = LocalizationResources.emiratesCharity, Image = "ic_emiratesCharity.png", IOSAppUrl = "https://itunes.apple.com/ae/app/emirates-charity/id898769076?mt=8", IsAndroid = false });
                    // A new collection is assigned rather than filled, so the setter's change
                    // notice rebinds the list. Calling BindData again replaces the entries instead
                    // of adding duplicates.
                    AllAppsModelList = new ObservableCollection<AllAppsModel>(tempList);
                }
                else
                {
                    tempList.Add(new AllAppsModel { Title = LocalizationResources.iACADEServices, Image = "ic_logo.png", IOSAppUrl = "https://itunes.apple.com/ae/app/torreria/id986318300?mt=8", AndroidAppUrl = "com.torreria.apps", IsAndroid = true });
                    tempList.Add(new AllAppsModel { Title = LocalizationResources.eQuranMoshefAlSheikhMaktoum, Image = "ic_eQuranMoshef.png", IOSAppUrl = "https://itunes.apple.com/ae/app/equran-moshaf-alsheikh-maktoum/id1179812995?mt=8", AndroidAppUrl = "com.proxym.torreria.equran", IsAndroid = true });
                    tempList.Add(new AllAppsModel { Title = LocalizationResources.emiratesCharity, Image = "ic_emiratesCharity.png", IOSAppUrl = "https://itunes.apple.com/ae/app/emirates-charity/id898769076?mt=8", AndroidAppUrl = "com.LinkDev.TORRERIA.app", IsAndroid = true });
                    AllAppsModelList = new ObservableCollection<AllAppsModel>(tempList);
                }
            }
            catch (Exception ex)
            {
                // On failure the previous collection stays bound; before the first successful call
                // this is null.
                ex.LogException();
            }
        }

        public ObservableCollection<AllAppsModel> AllAppsModelList
        {
            get { return _allAppsModelList; }
            set
            {
                _allAppsModelList = value;
                OnPropertyChanged(nameof(AllAppsModelList));
            }
        }
    }
}
