using System.Net.Http;

namespace Torreria.DependencyServices
{
    public interface IHTTPClientHandlerCreationService
    {
        //  return an HttpClienthandler that will accept all SSL Cert
        HttpClientHandler GetInsecureHandler();
    }
}
