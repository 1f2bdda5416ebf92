/*
 * Describes one prayer notification entry with English and Arabic names and an IsTrue flag.
 */
using torvano.Helpers;
namespace torvano.Models
{
    public class PrayerNotificationModel
    {
        public int Id { get; set; }
        public string NameEn { get; set; }
        public string NameAr { get; set; }
        public string Name { 
            get {
                // Any selected language other than English yields NameAr, not Arabic alone, and
                // the name is recomputed on each read.
                if (Settings.SelectedLanguage.Language != AppLanguage.English)
                    return NameAr;
                else
                    return NameEn;

        }
        }
        public bool IsTrue { get; set; }
    }
}
