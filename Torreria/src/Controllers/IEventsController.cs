/*
 * Contract for requesting events, taking no parameters unlike EventsController.callEventsAPI.
 */
namespace Torreria.Controllers
{
    public interface IEventsController
    {
        void callEventsAPI();
    }
}
