/*
 * Code-behind for a stack layout whose child views come from compiled XAML markup.
 */
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace torvano.ViewCells
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class PrayerViewCell : StackLayout
    {
        public PrayerViewCell()
        {
            // Named XAML elements stay null until this call builds them.
            InitializeComponent();
        }
    }
}
