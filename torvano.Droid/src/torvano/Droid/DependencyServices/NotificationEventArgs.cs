using System;

namespace torvano.Droid.DependencyServices
{
    /// <summary>
    /// What LocalNotificationService.NotificationReceived carries: the shown title and message.
    /// </summary>
    public class NotificationEventArgs : EventArgs
    {
        public string Title { get; set; }
        public string Message { get; set; }
    }
}
