using Xamarin.Forms;

namespace FormsEssentials.DependencyServices
{
    /// <summary>What only the platform can do; each platform registers its implementation.</summary>
    public interface ICommonUtils
    {
        /// <summary>A blocking progress overlay until DismissLoading.</summary>
        void ShowLoading(string title = "", string message = "");

        void DismissLoading();

        void StatusbarColor(Color color);

        /// <summary>Opens a downloaded file in the device's viewer for its type.</summary>
        void OpenDocument(string path);

        /// <summary>Android: asks to exempt the app from battery optimisation, so alarms fire on time.</summary>
        void OpenBATTERY_OPTIMIZATIONS();
    }
}
