/*
 * Provides an attached Margin that writes the view's real Margin, swapping left and right when
 * FormsConstants.AppFlowDirection is right to left at the moment of setting.
 */
using FormsEssentials.Helper;
using Xamarin.Forms;

namespace FormsEssentials.Controls
{
    /// <summary>A margin given for left-to-right reading, mirrored when the app reads right to left.</summary>
    public static class BiDi
    {
        public static readonly BindableProperty MarginProperty = BindableProperty.CreateAttached("Margin", typeof(Thickness), typeof(BiDi), default(Thickness), propertyChanged: OnMarginChanged);

        public static Thickness GetMargin(BindableObject view)
        {
            return (Thickness)view.GetValue(MarginProperty);
        }

        public static void SetMargin(BindableObject view, Thickness value)
        {
            view.SetValue(MarginProperty, value);
        }

        static void OnMarginChanged(BindableObject bindable, object oldValue, object newValue)
        {
            // The direction is read only when the value changes, so margins already set keep their
            // sides if AppFlowDirection changes later. For example, (10,0,20,0) becomes
            // (20,0,10,0) in right to left.
            var margin = (Thickness)newValue;
            ((View)bindable).Margin = FormsConstants.AppFlowDirection == FlowDirection.RightToLeft
                ? new Thickness(margin.Right, margin.Top, margin.Left, margin.Bottom)
                : margin;
        }
    }
}
