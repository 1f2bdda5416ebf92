using System;
using System.Globalization;
using FormsEssentials;
using torvano.AppResources;
using torvano.Helpers;
using Xamarin.Essentials;

namespace torvano.ViewModels
{
    /// <summary>
    /// View model of the About page: the app's version, the date of its last prayer download and
    /// what the app offers, all in the chosen language.
    /// </summary>
    public class AboutViewModel : BaseViewModel
    {
        public AboutViewModel()
        {
        }

        public string NavigationTitle
        {
            get { return LocalizationResources.about; }
        }

        public string VersionText
        {
            get { return AppInfo.VersionString; }
        }

        /// <summary>
        /// Empty until Home has downloaded the prayer times once.
        /// </summary>
        public string LastUpdatedText
        {
            get
            {
                try
                {
                    var moonData = Settings.MoonData;
                    if (moonData != null)
                    {
                        return CommonUtils.ToGetDateFormat(moonData.MoonGDate, "MM/dd/yyyy").ToString("dd MMMM yyyy", GlobalSettings.Language == Models.AppLanguage.English ? CultureInfo.CurrentCulture : new CultureInfo("ar-AE"));
                    }
                }
                catch (Exception ex)
                {
                    ex.LogException();
                }
                return string.Empty;
            }
        }

        /// <summary>
        /// HTML for the page's HTMLLabel: the organisation's name and the app's features, made of
        /// the same localized names the menus show.
        /// </summary>
        public string AboutDetailsText
        {
            get
            {
                return string.Format("<p><b>{0}</b></p><ul><li>{1}</li><li>{2}</li><li>{3}</li><li>{4}</li><li>{5}</li><li>{6}</li><li>{7}</li></ul>",
                    LocalizationResources.torreRia,
                    LocalizationResources.prayersoftheday,
                    LocalizationResources.qibla,
                    LocalizationResources.nearstMasjed,
                    LocalizationResources.islamiccalendar,
                    LocalizationResources.religiousHolidaysEvents,
                    LocalizationResources.quotes,
                    LocalizationResources.moonPhases);
            }
        }
    }
}
