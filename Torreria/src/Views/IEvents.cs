/*
 * Callbacks for the events request, giving a list of Events or a message.
 */
using System.Collections.Generic;
using Torreria.Models.Notification;

namespace Torreria.Views
{
    public interface IEvents
    {
        void onEventsSuccess(List<Events> eventsModel);

        void onEventsFailure(string message);
    }
}
