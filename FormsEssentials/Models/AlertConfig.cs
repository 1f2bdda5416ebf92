using FormsEssentials.Helper;
using Xamarin.Forms;

namespace FormsEssentials.Models
{
    /// <summary>How NavigationServices shows an alert; by default in the app's reading direction.</summary>
    public class AlertConfig
    {
        public FlowDirection FlowDirection { get; set; } = FormsConstants.AppFlowDirection;
    }
}
