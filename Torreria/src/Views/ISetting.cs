namespace Torreria.Views
{
    /// <summary>
    /// Receives settings as a Torreria.Models.Settings.
    /// </summary>
    public interface ISetting
    {
        void onUpdateSettingsSuccess(Torreria.Models.Settings updateSettings);

        void onUpdateSettingsFailure(string message);
    }
}
