/*
 * Content view whose layout comes wholly from its XAML markup.
 */
using Xamarin.Forms;

namespace torvano.Views {
    public partial class LoaderView : ContentView {
        public LoaderView() {
            InitializeComponent();
        }
    }
}
