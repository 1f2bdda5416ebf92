namespace FormsEssentials.Controls
{
    /// <summary>
    /// Adds nothing; it gives the Forms switch this namespace's name.
    /// </summary>
    public class Switch : Xamarin.Forms.Switch
    {
    }
}
