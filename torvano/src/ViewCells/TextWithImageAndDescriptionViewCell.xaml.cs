/*
 * Code-behind for a view cell whose layout is declared in XAML, compiled at build time.
 */
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace torvano.ViewCells
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class TextWithImageAndDescriptionViewCell : FormsEssentials.Controls.CustomViewCell {

        public TextWithImageAndDescriptionViewCell()
        {
            // Builds the cell's XAML-declared child views.
            InitializeComponent();
        }
    }
}
