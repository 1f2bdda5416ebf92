using System.Collections.Generic;
using System.IO;
using System.Net;
using System.Text;
using System.Threading.Tasks;
using Torreria.ControllerImpl;
using Torreria.Models.City;
using Torreria.Views;
using Xunit;

namespace Torreria.Tests
{
    /// <summary>The core's controllers post to the configured address and hand the parsed answer to their view.</summary>
    public class CityPickControllerTests
    {
        class View : ICityPick
        {
            public readonly TaskCompletionSource<object> Done = new TaskCompletionSource<object>();
            public void onCityPickSuccess(List<CityPick> cityModel) => Done.TrySetResult(cityModel);
            public void onCityPickFailure(string message) => Done.TrySetResult(message);
        }

        static async Task<(object result, string form)> Call(string answer)
        {
            using var listener = new HttpListener();
            listener.Prefixes.Add(TestSetup.Server + "api/City/");
            listener.Start();
            var view = new View();
            new CityPickControllerImpl(view).callCityPickAPI("device-1", 3);
            var context = await listener.GetContextAsync();
            var form = new StreamReader(context.Request.InputStream).ReadToEnd();
            var bytes = Encoding.UTF8.GetBytes(answer);
            context.Response.OutputStream.Write(bytes, 0, bytes.Length);
            context.Response.Close();
            return (await view.Done.Task, context.Request.Url.AbsolutePath + "?" + form);
        }

        [Fact]
        public async Task CitiesReachTheView()
        {
            var (result, form) = await Call("{\"code\":200,\"message\":\"ok\",\"data\":[{\"CityId\":7,\"CityName\":\"Doha\"}]}");
            Assert.Equal("/api/City/AllCities?device_id=device-1&country_id=3", form);
            var cities = Assert.IsType<List<CityPick>>(result);
            Assert.Equal("Doha", Assert.Single(cities).CityName);
        }

        [Fact]
        public async Task ServerMessageReachesTheViewOnFailure()
        {
            var (result, _) = await Call("{\"code\":404,\"message\":\"No cities\",\"data\":null}");
            Assert.Equal("No cities", result);
        }
    }
}
