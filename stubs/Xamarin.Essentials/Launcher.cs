// Stands in for Xamarin.Essentials.Launcher: what it opens is recorded in OutsideApp ("launcher: <uri>", "file: <path>").
using System;
using System.Threading.Tasks;

namespace Xamarin.Essentials
{
    public static class Launcher
    {
        public static Task<bool> CanOpenAsync(string uri) => Task.FromResult(Uri.IsWellFormedUriString(uri, UriKind.Absolute));

        public static Task<bool> CanOpenAsync(Uri uri) => Task.FromResult(uri != null && uri.IsAbsoluteUri);

        public static Task OpenAsync(string uri) => OpenAsync(new Uri(uri));

        public static Task OpenAsync(Uri uri)
        {
            OutsideApp.Record("launcher", uri.OriginalString);
            return Task.CompletedTask;
        }

        public static Task OpenAsync(OpenFileRequest request)
        {
            OutsideApp.Record("file", request.File.FullPath);
            return Task.CompletedTask;
        }

        public static async Task<bool> TryOpenAsync(string uri)
        {
            if (!await CanOpenAsync(uri))
                return false;
            await OpenAsync(uri);
            return true;
        }
    }

    public class OpenFileRequest
    {
        public OpenFileRequest()
        {
        }

        public OpenFileRequest(string title, ReadOnlyFile file)
        {
            Title = title;
            File = file;
        }

        public string Title { get; set; }

        public ReadOnlyFile File { get; set; }
    }

    public class ReadOnlyFile
    {
        public ReadOnlyFile(string fullPath)
        {
            FullPath = fullPath;
        }

        public string FullPath { get; }
    }
}
