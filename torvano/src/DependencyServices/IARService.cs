/*
 * Declares two parameterless calls, each opening an AR view and returning nothing.
 */
namespace torvano.DependencyServices
{
    public interface IARService
    {
        void OpenAr();
        void OpenMoonAr();
    }
}
