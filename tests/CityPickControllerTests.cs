/*
 * Checks that CityPickControllerImpl, given a device id and a country number, calls back its
 * ICityPick view. On success the view gets the city list, and on failure it gets the server's
 * message. Each test starts the local portal, builds a fresh view and awaits whichever callback
 * comes first.
 */
using System.Collections.Generic;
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
        /// <summary>
        /// Turns the two view callbacks into one awaitable result. TrySetResult keeps only the
        /// first answer, so a second callback does nothing instead of throwing.
        /// </summary>
        class View : ICityPick
        {
            public readonly TaskCompletionSource<object> Done = new TaskCompletionSource<object>();
            public void onCityPickSuccess(List<CityPick> cityModel) => Done.TrySetResult(cityModel);
            public void onCityPickFailure(string message) => Done.TrySetResult(message);
        }

        static Task<object> Call(int country)
        {
            Portal.EnsureStarted();
            var view = new View();
            new CityPickControllerImpl(view).callCityPickAPI("device-1", country);
            return view.Done.Task;
        }

        [Fact]
        public async Task CitiesReachTheView()
        {
            var cities = Assert.IsType<List<CityPick>>(await Call(1));
            var dubai = Assert.Single(cities, c => c.CityName == "Dubai");
            Assert.Contains(dubai.SubCities, s => s.CityName == "Hatta");
        }

        [Fact]
        public async Task ServerMessageReachesTheViewOnFailure()
        {
            Assert.Equal("No cities for this country", await Call(9));
        }
    }
}
