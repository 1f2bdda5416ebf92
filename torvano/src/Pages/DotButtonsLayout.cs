using Xamarin.Forms;

namespace torvano.Pages
{
    /// <summary>
    /// The row of round dots under the tutorial's carousel, one per slide; the page restyles and
    /// wires the dots itself, so this only builds them.
    /// </summary>
    public class DotButtonsLayout : StackLayout
    {
        public DotButton[] dots;

        public DotButtonsLayout(int dotCount, Color selectedColor, Color unselectedColor, int dotSize)
        {
            Orientation = StackOrientation.Horizontal;
            Spacing = dotSize;

            dots = new DotButton[dotCount];
            for (int i = 0; i < dotCount; i++)
            {
                dots[i] = new DotButton
                {
                    index = i,
                    Padding = 0,
                    HeightRequest = dotSize,
                    WidthRequest = dotSize,
                    CornerRadius = dotSize / 2,
                    VerticalOptions = LayoutOptions.Center,
                    // The first slide is shown first.
                    BackgroundColor = i == 0 ? selectedColor : unselectedColor
                };
                Children.Add(dots[i]);
            }
        }
    }
}
