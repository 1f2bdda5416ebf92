/*
 * Wraps a single Location under the data key.
 */
namespace Torreria.Models.City
{
    public class LocationResponse
    {
        public Location data { get; set; }
    }
}
