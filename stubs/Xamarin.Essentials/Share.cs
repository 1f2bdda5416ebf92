// Stands in for Xamarin.Essentials.Share: the share sheet's content is recorded in OutsideApp ("share: <title> | <text> | <uri>").
using System.Linq;
using System.Threading.Tasks;

namespace Xamarin.Essentials
{
    public static class Share
    {
        public static Task RequestAsync(string text) => RequestAsync(new ShareTextRequest(text));

        public static Task RequestAsync(string text, string title) => RequestAsync(new ShareTextRequest(text, title));

        public static Task RequestAsync(ShareTextRequest request)
        {
            OutsideApp.Record("share", string.Join(" | ", new[] { request.Title, request.Subject, request.Text, request.Uri }.Where(s => !string.IsNullOrEmpty(s))));
            return Task.CompletedTask;
        }
    }

    public class ShareTextRequest
    {
        public ShareTextRequest()
        {
        }

        public ShareTextRequest(string text)
        {
            Text = text;
        }

        public ShareTextRequest(string text, string title)
        {
            Text = text;
            Title = title;
        }

        public string Title { get; set; }

        public string Subject { get; set; }

        public string Text { get; set; }

        public string Uri { get; set; }
    }
}
