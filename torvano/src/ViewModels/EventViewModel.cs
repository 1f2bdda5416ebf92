/*
 * Builds two event tabs, Gregorian then Hijri, labelled from localized resources, with the first
 * one selected. TabSelection only records the chosen name in SelectedTab and leaves each
 * TabModel's IsSelected as it is.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using FormsEssentials;
using Torreria;
using Torreria.Models;
using torvano.Models;
using Xamarin.Forms;

namespace torvano.ViewModels
{
    public class EventViewModel :FormsEssentials.BaseViewModel
    {
        /// <summary>
        /// Empty until the first TabSelection call; a repeat of the same name returns early.
        /// </summary>
        string SelectedTab = string.Empty;
        private ObservableCollection<TabModel> _tabList;
        public EventViewModel()
        {
            BindData();
        }

        public void BindData()
        {
            var tabs = new List<TabModel>();
            tabs.Add(new TabModel()
            {
                Name = AppResources.LocalizationResources.gregorianEvents,
                IsSelected = true
            });
            tabs.Add(new TabModel()
            {
                Name = AppResources.LocalizationResources.hijriEvents,
                IsSelected = false
            });

            // The list is replaced rather than edited, so the TabList setter raises its change.
            TabList = new ObservableCollection<TabModel>(tabs);
        }

        public void TabSelection(string tabName)
        {
            try
            {
                if (!string.IsNullOrEmpty(SelectedTab) && SelectedTab.Equals(tabName))
                { return; }

                SelectedTab = tabName;
            }
            catch (Exception ex)
            {
                ex.LogException();
            }
        }


        public ObservableCollection<TabModel> TabList
        {
            get { return _tabList; }
            set
            {
                _tabList = value;
                OnPropertyChanged(nameof(TabList));
            }
        }
    }
}
