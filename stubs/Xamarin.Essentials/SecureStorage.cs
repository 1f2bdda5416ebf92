// Stands in for Xamarin.Essentials.SecureStorage: kept in securestorage.txt under FileSystem.AppDataDirectory (no keystore here).
using System.Threading.Tasks;

namespace Xamarin.Essentials
{
    public static class SecureStorage
    {
        static readonly KeyValueFile store = new KeyValueFile("securestorage.txt");

        public static Task<string> GetAsync(string key) => Task.FromResult(store.Get(key));

        public static Task SetAsync(string key, string value)
        {
            store.Set(key, value);
            return Task.CompletedTask;
        }
    }
}
