/*
 * One item of a miscellaneous list: an icon id, a title and a description.
 */
namespace Torreria.Models.Others
{
    public class Other
    {
        public int OtherIconId { get; set; }
        public string OtherTitle { get; set; }
        public string OtherDescription { get; set; }
    }
}
