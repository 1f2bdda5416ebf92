using FormsEssentials.Models;

namespace torvano.Helpers
{
    /// <summary>
    /// The style of the app's alerts, one shared instance in GlobalSettings; CommonUtils hands it
    /// to every NavigationServices.DisplayAlert.
    /// </summary>
    public class DialogSettings : AlertConfig
    {
    }
}
