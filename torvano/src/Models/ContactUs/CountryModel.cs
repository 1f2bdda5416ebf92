/*
 * Plain data for a country with an id, a name and an optional OrgnId.
 */
namespace torvano.Models.ContactUs
{
	public class CountryModel
	{
		public int ID { get; set; }

		public string Name { get; set; }
		public int? OrgnId { get; set; }
		
	}
}
