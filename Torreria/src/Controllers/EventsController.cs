/*
 * Contract for requesting a page of events for a device and date type.
 */
namespace Torreria.Controllers
{
    public interface EventsController
    {
        void callEventsAPI(int Page, string device_id, string date_type);
    }
}
