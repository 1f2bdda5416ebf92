/*
 * Adds AllCapital to Label. Its change callback sets TextTransform to Uppercase when true and back
 * to Default when false.
 */
using Xamarin.Forms;

namespace FormsEssentials.Controls
{
    public class Label : Xamarin.Forms.Label
    {
        /// <summary>
        /// A TextTransform set directly afterwards holds until AllCapital changes again.
        /// </summary>
        public static readonly BindableProperty AllCapitalProperty = BindableProperty.Create(nameof(AllCapital), typeof(bool), typeof(Label), false,
            propertyChanged: (bindable, oldValue, newValue) => ((Label)bindable).TextTransform = (bool)newValue ? TextTransform.Uppercase : TextTransform.Default);

        /// <summary>Shows the text in capitals without changing the bound text.</summary>
        public bool AllCapital
        {
            get { return (bool)GetValue(AllCapitalProperty); }
            set { SetValue(AllCapitalProperty, value); }
        }
    }
}
