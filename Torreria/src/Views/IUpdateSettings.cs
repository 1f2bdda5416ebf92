/*
 * Callbacks for the settings update, giving an UpdateSettings model or a failure message.
 */
using Torreria.Models.Others;

namespace Torreria.Views
{
    public interface IUpdateSettings
    {
        void onUpdateSettingsSuccess(UpdateSettings updateSettings);

        void onUpdateSettingsFailure(string message);
    }
}
