/*
 * Plain data linking a notification Id to a PrayerTimeId.
 */
namespace torvano.Models
{
	public class LocalNotificationModel
	{
		public int Id { get; set; }

		public int PrayerTimeId { get; set; }

	}
}
