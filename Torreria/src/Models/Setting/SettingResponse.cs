/*
 * Wraps a Settings object under the data key.
 */
namespace Torreria.Models.Setting
{
    public class SettingResponse
    {
        public Settings data { get; set; }
    }
}
