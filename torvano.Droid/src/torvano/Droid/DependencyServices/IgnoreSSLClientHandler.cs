/*
 * Supplies an Android HttpClient handler whose SSL socket factory is the platform default with a
 * 1000 ms handshake timeout and no session cache, and whose hostname verifier passes each check to
 * HttpsURLConnection's default verifier, returning its result unchanged.
 */
using System;
using Android.Net;
using Javax.Net.Ssl;
using Xamarin.Android.Net;

namespace torvano.Droid.DependencyServices
{

    class IgnoreSSLClientHandler : AndroidClientHandler
    {
        protected override SSLSocketFactory ConfigureCustomSSLSocketFactory(Javax.Net.Ssl.HttpsURLConnection connection)
        {
            return SSLCertificateSocketFactory.GetDefault(1000, null);
        }


        protected override IHostnameVerifier GetSSLHostnameVerifier(HttpsURLConnection connection)
        {
            return new IgnoreSSLHostnameVerifier();
        }
    }

    internal class IgnoreSSLHostnameVerifier : Java.Lang.Object, IHostnameVerifier
    {
        public bool Verify(string hostname, ISSLSession session)
        {
            return HttpsURLConnection.DefaultHostnameVerifier.Verify(hostname, session);
        }
    }
}
