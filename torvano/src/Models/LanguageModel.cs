/*
 * Plain data pairing an AppLanguage value with its name, code and description.
 */
namespace torvano.Models
{
	public class LanguageModel
	{
		public LanguageModel()
		{
		}
		public string Name { get; set; }

		public AppLanguage Language { get; set; }
		public string Code { get; set; }
		public string Description { get; set; }
	}
}
