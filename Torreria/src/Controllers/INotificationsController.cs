/*
 * Contract for requesting notifications; the method takes no parameters.
 */
namespace Torreria.Controllers
{
    public interface INotificationsController
    {
        void callNotificationsAPI();
    }
}
