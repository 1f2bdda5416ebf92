namespace FormsEssentials.Controls
{
    /// <summary>An entry drawn without the platform's underline, so a style gives it its frame.</summary>
    public class CommanEntry : Xamarin.Forms.Entry
    {
    }
}
