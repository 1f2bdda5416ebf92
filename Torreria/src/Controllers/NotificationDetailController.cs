/*
 * Contract for fetching one notification, quote or event by its integer id.
 */
namespace Torreria.Controllers
{
    public interface NotificationDetailController
    {
        void callNotificationDetailAPI(int NotificationId);

        void callQuoteDetailAPI(int QuoteId);

        void callEventDetailAPI(int EventId);
    }
}
