/*
 * A StackLayout whose contents come from its compiled XAML markup, loaded when constructed.
 */
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace torvano.ViewCells
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class AddPrayerViewCell : StackLayout
    {
        public AddPrayerViewCell()
        {
            // Builds the child views declared in the XAML; without it the layout stays empty.
            InitializeComponent();
        }
    }
}
