/*
 * Defines theme and language choices, with each member pinned to an explicit int value.
 */
namespace torvano.Models
{
    public enum AppTheme
    {
        Default = 0,
        Red = 1,
        Green = 2,
        Black = 3
    }

    public enum AppLanguage
    {
        English = 0,
        Arabic = 1
    }

}
