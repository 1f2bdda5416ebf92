/*
 * Exposes one call that returns the font scale as a string rather than a number.
 */
namespace torvano.DependencyServices
{
    public interface IFontScaleService
    {
        string getFontScale();

    }
}
