/*
 * Holds a card's shape settings as bindable properties on a Grid: the corner radius and which
 * corners use it, the fill, border and shadow. Only MakeCircle acts in this class, by rewriting
 * RoundedCornerRadius whenever the grid gets a size. The other properties have no change callback
 * and only keep their values for whatever draws the card.
 */
using System;
using Xamarin.Forms;

namespace FormsEssentials.Controls
{
    /// <summary>
    /// A card: a grid drawn as a filled, rounded shape with an optional border and shadow. The
    /// platform renderer draws the shape from these properties.
    /// </summary>
    public class RoundedCornerView : Grid
    {
        /// <summary>
        /// In the same units as the view's size, since MakeCircle writes half the smaller side
        /// here. It starts at 0.
        /// </summary>
        public static readonly BindableProperty RoundedCornerRadiusProperty = BindableProperty.Create(nameof(RoundedCornerRadius), typeof(double), typeof(RoundedCornerView), 0d);

        /// <summary>
        /// A CornerRadiusSide flag set, so flags such as TopLeft | BottomRight combine into any
        /// mix. The default, All, selects every corner.
        /// </summary>
        public static readonly BindableProperty CornerSideProperty = BindableProperty.Create(nameof(CornerSide), typeof(CornerRadiusSide), typeof(RoundedCornerView), CornerRadiusSide.All);

        public static readonly BindableProperty MakeCircleProperty = BindableProperty.Create(nameof(MakeCircle), typeof(bool), typeof(RoundedCornerView), false);

        public static readonly BindableProperty FillColorProperty = BindableProperty.Create(nameof(FillColor), typeof(Color), typeof(RoundedCornerView), Color.Default);

        public static readonly BindableProperty BorderColorProperty = BindableProperty.Create(nameof(BorderColor), typeof(Color), typeof(RoundedCornerView), Color.Default);

        public static readonly BindableProperty BorderWidthProperty = BindableProperty.Create(nameof(BorderWidth), typeof(int), typeof(RoundedCornerView), 0);

        /// <summary>
        /// HasShadow and ShadowType are separate values, and neither is derived from the other
        /// here.
        /// </summary>
        public static readonly BindableProperty HasShadowProperty = BindableProperty.Create(nameof(HasShadow), typeof(bool), typeof(RoundedCornerView), false);

        public static readonly BindableProperty ShadowTypeProperty = BindableProperty.Create(nameof(ShadowType), typeof(ShadowType), typeof(RoundedCornerView), ShadowType.None);

        public static readonly BindableProperty ShadowColorProperty = BindableProperty.Create(nameof(ShadowColor), typeof(Color), typeof(RoundedCornerView), Color.Default);

        public static readonly BindableProperty ShadowRadiusProperty = BindableProperty.Create(nameof(ShadowRadius), typeof(float), typeof(RoundedCornerView), 0f);

        public static readonly BindableProperty ShadowOpacityProperty = BindableProperty.Create(nameof(ShadowOpacity), typeof(float), typeof(RoundedCornerView), 1f);

        public double RoundedCornerRadius
        {
            get { return (double)GetValue(RoundedCornerRadiusProperty); }
            set { SetValue(RoundedCornerRadiusProperty, value); }
        }

        public CornerRadiusSide CornerSide
        {
            get { return (CornerRadiusSide)GetValue(CornerSideProperty); }
            set { SetValue(CornerSideProperty, value); }
        }

        /// <summary>Rounds the view into a circle (or a pill) whatever size it gets.</summary>
        public bool MakeCircle
        {
            get { return (bool)GetValue(MakeCircleProperty); }
            set { SetValue(MakeCircleProperty, value); }
        }

        public Color FillColor
        {
            get { return (Color)GetValue(FillColorProperty); }
            set { SetValue(FillColorProperty, value); }
        }

        public Color BorderColor
        {
            get { return (Color)GetValue(BorderColorProperty); }
            set { SetValue(BorderColorProperty, value); }
        }

        public int BorderWidth
        {
            get { return (int)GetValue(BorderWidthProperty); }
            set { SetValue(BorderWidthProperty, value); }
        }

        public bool HasShadow
        {
            get { return (bool)GetValue(HasShadowProperty); }
            set { SetValue(HasShadowProperty, value); }
        }

        public ShadowType ShadowType
        {
            get { return (ShadowType)GetValue(ShadowTypeProperty); }
            set { SetValue(ShadowTypeProperty, value); }
        }

        public Color ShadowColor
        {
            get { return (Color)GetValue(ShadowColorProperty); }
            set { SetValue(ShadowColorProperty, value); }
        }

        public float ShadowRadius
        {
            get { return (float)GetValue(ShadowRadiusProperty); }
            set { SetValue(ShadowRadiusProperty, value); }
        }

        public float ShadowOpacity
        {
            get { return (float)GetValue(ShadowOpacityProperty); }
            set { SetValue(ShadowOpacityProperty, value); }
        }

        /// <summary>
        /// The base call keeps the grid's own layout of its children; the circle step only adds to
        /// it.
        /// </summary>
        protected override void OnSizeAllocated(double width, double height)
        {
            base.OnSizeAllocated(width, height);
            // The size checks skip unsized passes, where width or height is 0 or -1, because those
            // would give a zero or negative radius.
            if (MakeCircle && width > 0 && height > 0)
            {
                // Takes half the smaller side: a 100 by 40 view gets radius 20, a pill, and a 60
                // by 60 view gets radius 30, a circle. Because this runs on every size change, a
                // radius set by hand is overwritten while MakeCircle is true.
                RoundedCornerRadius = Math.Min(width, height) / 2;
            }
        }
    }
}
