/*
 * Registers this class with Xamarin.Forms DependencyService through the assembly attribute, so
 * shared code that resolves the handler-creation interface on Android gets this implementation.
 */
using System.Net.Http;
using Android.Util;
using Torreria.DependencyServices;
using Javax.Net.Ssl;
using Xamarin.Android.Net;

using Android.Net;
using Android.Runtime;
using Android.Views;
using Android.Widget;
using Android.OS;
using Android.Content;

[assembly: Xamarin.Forms.Dependency(typeof(torvano.Droid.DependencyServices.HTTPClientHandlerCreationService_Android))]
namespace torvano.Droid.DependencyServices
{
    /// <summary>
    /// Returned handler uses the hostname and socket setup defined in IgnoreSSLClientHandler.
    /// </summary>
    public class HTTPClientHandlerCreationService_Android : IHTTPClientHandlerCreationService
    {
        public HttpClientHandler GetInsecureHandler()
        {
            // A new handler is built on every call and nothing is cached here, so each caller gets
            // its own instance and owns its disposal.
            return new IgnoreSSLClientHandler();
        }
    }
}
