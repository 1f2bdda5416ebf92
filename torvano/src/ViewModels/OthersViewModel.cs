/*
 * Builds a fixed list of four entries for a tab, each with a localized title and description and
 * an image name. It exposes them as a bindable collection.
 */
using torvano.AppResources;
using FormsEssentials;
using torvano.Models;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using Xamarin.Forms;

namespace torvano.ViewModels
{
    public class OthersViewModel : BaseViewModel
    {
        ObservableCollection<OtherTabModel> _otherTabModelList;

        public OthersViewModel()
        {
            BindData();
        }

        /// <summary>
        /// The list is filled in full before it is wrapped, so the view gets one property change
        /// rather than one per item. Calling this again replaces the collection with a fresh copy
        /// of the same four entries.
        /// </summary>
        public void BindData()
        {
            try
            {
                var otherTabList = new List<OtherTabModel>();
                otherTabList.Add(new OtherTabModel() { Title = LocalizationResources.religiousTitle, Description = LocalizationResources.religiousDes, Image = "ic_event_more.png" });
                otherTabList.Add(new OtherTabModel() { Title = LocalizationResources.quote, Description = LocalizationResources.quotesDes, Image = "ic_quote_more.png" });
                otherTabList.Add(new OtherTabModel() { Title = LocalizationResources.torreRia, Description = LocalizationResources.torreRiaDes, Image = "ic_about_more.png" });
                otherTabList.Add(new OtherTabModel() { Title = LocalizationResources.settings, Description = LocalizationResources.settingsDes, Image = "ic_settings_more.png" });

                OtherTabModelList = new ObservableCollection<OtherTabModel>(otherTabList);
            }
            catch (Exception ex)
            {
                // On an error the collection keeps its previous value, which is null if this is
                // the first build.
                ex.LogException();
            }
        }

        public ObservableCollection<OtherTabModel> OtherTabModelList
        {
            get => _otherTabModelList;
            set
            {
                _otherTabModelList = value;
                OnPropertyChanged();
            }
        }
    }


}
