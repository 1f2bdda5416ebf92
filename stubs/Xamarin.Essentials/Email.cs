// Stands in for Xamarin.Essentials.Email: the message composed is recorded in OutsideApp ("email: <to> | <subject> | <body>").
using System.Collections.Generic;
using System.Threading.Tasks;

namespace Xamarin.Essentials
{
    public static class Email
    {
        public static Task ComposeAsync(string subject, string body, params string[] to) =>
            ComposeAsync(new EmailMessage { Subject = subject, Body = body, To = new List<string>(to ?? new string[0]) });

        public static Task ComposeAsync(EmailMessage message)
        {
            OutsideApp.Record("email", string.Join(", ", message.To ?? new List<string>()) + " | " + message.Subject + " | " + message.Body);
            return Task.CompletedTask;
        }
    }

    public class EmailMessage
    {
        public string Subject { get; set; }

        public string Body { get; set; }

        public List<string> To { get; set; } = new List<string>();
    }
}
