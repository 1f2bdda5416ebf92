using Xamarin.Forms;

namespace FormsEssentials.Controls
{
    public class Button : Xamarin.Forms.Button
    {
        /// <summary>Shrinks the text to fit the button's width, for long translations.</summary>
        public static readonly BindableProperty FillTextProperty = BindableProperty.Create(nameof(FillText), typeof(bool), typeof(Button), false);

        public bool FillText
        {
            get { return (bool)GetValue(FillTextProperty); }
            set { SetValue(FillTextProperty, value); }
        }
    }
}
