/*
 * Holds one prayer type as returned by the prayer-type request, with every field kept as a string.
 */
namespace Torreria.Models.AddPrayer
{
    public class PrayerType
    {

		public string PrayerTypeId  {get;set;}
		public string PrayerTypeName  {get;set;}
		public string StartTime  {get;set;}
		public string EndTime  {get;set;}
		public string PrayerDescription  {get;set;}

       
    }
}
