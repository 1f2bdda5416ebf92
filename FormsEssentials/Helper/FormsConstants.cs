using Xamarin.Forms;

namespace FormsEssentials.Helper
{
    /// <summary>App-wide display choices, set by the app and read by its pages and by this library.</summary>
    public static class FormsConstants
    {
        /// <summary>Right to left for Arabic; new pages, popups and alerts take it.</summary>
        public static FlowDirection AppFlowDirection { get; set; } = FlowDirection.LeftToRight;

        /// <summary>Added to every font size the app computes, so text can be made larger as a whole.</summary>
        public static double FontSize { get; set; }

        public static string ThemeColor { get; set; }
    }
}
