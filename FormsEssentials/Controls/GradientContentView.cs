/*
 * Paints its Background with a two-stop LinearGradientBrush built from StartColor, EndColor and
 * Orientation. All three properties call the same Repaint on change, and it reads their current
 * values and replaces the whole brush.
 */
using Xamarin.Forms;

namespace FormsEssentials.Controls
{
    /// <summary>A content view painted with a two-colour gradient, the app's page background.</summary>
    public class GradientContentView : ContentView
    {
        public static readonly BindableProperty StartColorProperty = BindableProperty.Create(nameof(StartColor), typeof(Color), typeof(GradientContentView), Color.Default, propertyChanged: Repaint);

        public static readonly BindableProperty EndColorProperty = BindableProperty.Create(nameof(EndColor), typeof(Color), typeof(GradientContentView), Color.Default, propertyChanged: Repaint);

        public static readonly BindableProperty OrientationProperty = BindableProperty.Create(nameof(Orientation), typeof(GradientOrientation), typeof(GradientContentView), GradientOrientation.Vertical, propertyChanged: Repaint);

        public Color StartColor
        {
            get { return (Color)GetValue(StartColorProperty); }
            set { SetValue(StartColorProperty, value); }
        }

        public Color EndColor
        {
            get { return (Color)GetValue(EndColorProperty); }
            set { SetValue(EndColorProperty, value); }
        }

        public GradientOrientation Orientation
        {
            get { return (GradientOrientation)GetValue(OrientationProperty); }
            set { SetValue(OrientationProperty, value); }
        }

        /// <summary>
        /// Runs only on a change, so a view whose three properties all keep their defaults never
        /// gets a brush and keeps its own Background.
        /// </summary>
        static void Repaint(BindableObject bindable, object oldValue, object newValue)
        {
            var view = (GradientContentView)bindable;
            // Start is always the top-left corner (0,0) in relative coordinates. Vertical ends at
            // (0,1), top to bottom; Horizontal ends at (1,0), left to right; any other value, such
            // as Diagonal, ends at (1,1).
            var end = view.Orientation == GradientOrientation.Vertical ? new Point(0, 1)
                : view.Orientation == GradientOrientation.Horizontal ? new Point(1, 0) : new Point(1, 1);
            view.Background = new LinearGradientBrush(new GradientStopCollection
            {
                new GradientStop(view.StartColor, 0),
                new GradientStop(view.EndColor, 1)
            }, new Point(0, 0), end);
        }
    }
}
