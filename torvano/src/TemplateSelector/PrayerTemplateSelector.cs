/*
 * Chooses the row for each Prayer. One with a non-empty PrayerTime shows as a normal prayer cell,
 * while a null or empty time gets the add-prayer cell. Items that are not a Prayer throw on the
 * cast.
 */
using System;
using Torreria.Models.Home;
using torvano.ViewCells;
using Xamarin.Forms;

namespace torvano.TemplateSelector
{
    public class PrayerTemplateSelector : DataTemplateSelector
    {
        public DataTemplate PrayerViewCell { get; set; }
        public DataTemplate AddPrayerViewCell { get; set; }

        public PrayerTemplateSelector()
        {
            PrayerViewCell = new DataTemplate(typeof(PrayerViewCell));
            AddPrayerViewCell = new DataTemplate(typeof(AddPrayerViewCell));
        }

        protected override DataTemplate OnSelectTemplate(object item, BindableObject container)
        {
            if (!String.IsNullOrEmpty(((Prayer)item).PrayerTime))
                return PrayerViewCell;
            else
                return AddPrayerViewCell;
        }
    }
}
