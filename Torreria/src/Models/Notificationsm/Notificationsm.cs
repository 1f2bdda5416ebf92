/*
 * A simple notification item: title, description, date, image name and type, all strings.
 */
namespace Torreria.Models.Notificationsm
{
     public class Notificationsm
    {
        public string title { get; set; }
        public string desc { get; set; }
        public string date { get; set; }
        public string imgName { get; set; }
        public string type { get; set; }
    }
}
