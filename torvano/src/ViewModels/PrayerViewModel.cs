/*
 * Builds the bound prayer list by merging incoming prayers with the list saved in
 * Settings.SelectedPrayerTime. Ikama settings are copied from saved entries onto incoming ones.
 * Prayer types not yet saved are added to the saved list, and saved entries take the PrayerTimeId
 * of matching incoming ones. The incoming list then gets an add-prayer entry and an AlJumuah entry
 * at 13:15 before being exposed as Prayers.
 */
using FormsEssentials;
using Torreria.Models.Home;
using torvano.Helpers;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;

namespace torvano.ViewModels
{
    public class PrayerViewModel : BaseViewModel
    {
        List<Prayer> prayersList;
        ObservableCollection<Prayer> _prayers;

        /// <summary>
        /// The caller's list is kept and changed in place: its items get ikama values, and two
        /// extra entries are appended to it.
        /// </summary>
        public PrayerViewModel(List<Prayer> prayersList)
        {
            if (Settings.SelectedPrayerTime != null)
            {
                try
                {
                    foreach(var itm in prayersList)
                    {
                        // Saved entries are matched to incoming ones by PrayerTypeId, and the
                        // ikama flag and minutes are copied over.
                        itm.IsIkamaEnable = Settings.SelectedPrayerTime.Where(x => x.PrayerTypeId == itm.PrayerTypeId).FirstOrDefault().IsIkamaEnable;
                        itm.IkamaMinAfterPrayer= Settings.SelectedPrayerTime.Where(x => x.PrayerTypeId == itm.PrayerTypeId).FirstOrDefault().IkamaMinAfterPrayer;
                        // For example, 15 minutes gives "15", while 0 gives null.
                        itm.SelectedPrayerTime = itm.IkamaMinAfterPrayer > 0 ? itm.IkamaMinAfterPrayer.ToString() : null;

                    }
                }
                catch (Exception)
                {

                }
                // Reached whether or not the copy loop finished; an error there leaves the items
                // processed so far updated and the rest unchanged.
                this.prayersList = prayersList;
            }
            else
            {
                this.prayersList = prayersList;
            }
            
            BindData();
        }

        private void BindData()
        {
            try
            {
                var setPrayers = Settings.SelectedPrayerTime;
                if (Settings.SelectedPrayerTime == null)
                {
                    Settings.SelectedPrayerTime = prayersList;
                }
                else
                {
                    // Only incoming prayer types not already saved are appended, matched by
                    // PrayerType. For example, saved A and B with incoming A, B and C append C.
                    foreach (var item in prayersList)
                    {
                        if (!Settings.SelectedPrayerTime.Any(x => x.PrayerType.Equals(item.PrayerType)))
                        {
                            setPrayers.Add(item);
                        }
                    }
                    Settings.SelectedPrayerTime = setPrayers;
                }

                var timeList = Settings.SelectedPrayerTime;

                // Each saved entry takes the PrayerTimeId of the incoming prayer with the same
                // type and id; entries with no match keep their old id.
                for (int i = 0; i < timeList.Count; i++)
                {
                    Prayer itemData = timeList[i];

                    Prayer datatime = prayersList.FirstOrDefault(x => x.PrayerType.Equals(itemData.PrayerType)
                    && x.PrayerTypeId == itemData.PrayerTypeId);
                    if (datatime != null)
                    {
                        itemData.PrayerTimeId = datatime.PrayerTimeId;
                    }
                }

                Settings.SelectedPrayerTime = timeList;
                // The add-prayer entry takes the date of the first incoming prayer, or an empty
                // string if there is none.
                prayersList.Add(new Prayer() { Image = "ic_plus" ,PGDate = prayersList != null && prayersList.Count > 0 ? prayersList[0].PGDate : string.Empty, PrayerType=AppResources.LocalizationResources.addprayer});
                
                if(prayersList != null)
                {
                    // The AlJumuah entry is dated on the day of the first incoming prayer, at a
                    // fixed 13:15.
                    Prayer jumuah = new Prayer();
                    jumuah.PrayerType = AppResources.LocalizationResources.AlJumuah;
                    jumuah.IsActive = true;
                    jumuah.Image = "ic_torreria";
                    jumuah.PrayerDateTime = new DateTime(prayersList[0].PrayerDateTime.Year, prayersList[0].PrayerDateTime.Month, prayersList[0].PrayerDateTime.Day, 13, 15, 0);
                    jumuah.PrayerTypeId = 77;
                    jumuah.PrayerTimeId = 922282;
                    jumuah.PrayerTime = "13:15";
                    prayersList.Add(jumuah);
                }

                // The bound order is the incoming prayers, then the add-prayer entry, then the
                // AlJumuah entry.
                Prayers = new ObservableCollection<Prayer>(prayersList);
            }
            catch (Exception ex)
            {
                ex.LogException();
            }
        }

        public ObservableCollection<Prayer> Prayers
        {
            get => _prayers;
            set
            {
                _prayers = value;
                OnPropertyChanged();
            }
        }
    }
}
