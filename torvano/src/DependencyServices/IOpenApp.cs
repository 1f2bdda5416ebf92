/*
 * Declares one call that opens another app chosen by a name string.
 */
namespace torvano.DependencyServices
{
    public interface IOpenApp
    {
        void OpenExternalApp(string appname);
    }
}
