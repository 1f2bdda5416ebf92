/*
 * Code-behind for a view cell whose whole layout comes from compiled XAML markup.
 */
using FormsEssentials.Controls;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace torvano.ViewCells
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class TextWithImageAndToggleViewCell : CustomViewCell
    {
        public TextWithImageAndToggleViewCell()
        {
            // Builds the markup's elements, so any code using them must run after this call.
            InitializeComponent();
        }
    }
}
