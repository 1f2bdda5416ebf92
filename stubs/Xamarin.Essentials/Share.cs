// Stands in for Xamarin.Essentials.Share: the share sheet's content is recorded in OutsideApp ("share: <title> | <text> | <uri>").
using System.Linq;
using System.Threading.Tasks;

namespace Xamarin.Essentials
{
    public static class Share
    {
        public static Task RequestAsync(ShareTextRequest request)
        {
            OutsideApp.Record("share", string.Join(" | ", new[] { request.Title, request.Text, request.Uri }.Where(s => !string.IsNullOrEmpty(s))));
            return Task.CompletedTask;
        }
    }

    public class ShareTextRequest
    {
        public string Title { get; set; }

        public string Text { get; set; }

        public string Uri { get; set; }
    }
}
