/*
 * Reports the system-wide font scale as a culture-formatted string, registered as a Xamarin.Forms
 * dependency so shared code can resolve it.
 */
using Android.App;
using Android.Content.Res;
using torvano;

[assembly: Xamarin.Forms.Dependency(typeof(torvano.Droid.DependencyServices.FontScaleService))]
namespace torvano.Droid.DependencyServices
{
	public class FontScaleService : torvano.DependencyServices.IFontScaleService
	{
		public string getFontScale() {
			return Resources.System.Configuration.FontScale.ToString();
		}
	}
}
