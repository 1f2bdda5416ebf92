/*
 * Contract for requesting a page of quotes for a device.
 */
namespace Torreria.Controllers
{
    public interface QuotesController
    {
        void callQuotesAPI(string device_id, int Page);
    }
}
