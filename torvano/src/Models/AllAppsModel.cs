/*
 * Holds one app entry with a title, an image and a store link for each platform.
 */
using Xamarin.Forms;

namespace torvano.Models
{
	public class AllAppsModel
	{
		public string Title { get; set; }
		public string Image { get; set; }
		public string IOSAppUrl { get; set; }
		public string AndroidAppUrl { get; set; }
		public bool IsAndroid { get; set; }

		/// <summary>
		/// Android gets AndroidAppUrl; every other platform, iOS included, gets IOSAppUrl.
		/// </summary>
		public string AppUrl => Device.RuntimePlatform.Equals("Android") ? AndroidAppUrl : IOSAppUrl;
	}
}
