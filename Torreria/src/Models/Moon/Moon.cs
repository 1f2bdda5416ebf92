/*
 * One weekday entry whose selection flag is set by the constructor; image is assigned separately.
 */
namespace Torreria.Models.Moon
{
     public class Moon
    {
        public Moon(string weekday, bool isSelected)
        {
            this.weekday = weekday;
            this.isSelected = isSelected;
        }
        public string weekday { get; set; }
        public bool isSelected { get; set; }
        public string image { get; set; }
    }
}
