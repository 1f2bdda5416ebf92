/*
 * Callbacks for calendar details, giving an IslamicCalendarModel on success or else a message.
 */
using Torreria.Models.IslamicCalendar;

namespace Torreria.Views
{
    public interface IIslamicCalendar
    {
        void calendarDetailApiSuccess(IslamicCalendarModel calendaeDetail);

        void calendarDetailApiFailure(string message);
    }
}
