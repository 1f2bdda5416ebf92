/*
 * Plain data for a social media entry: title, image and web link.
 */
namespace torvano.Models
{
	public class AllSocialMediaModel
	{
		public string Title { get; set; }
		public string Image { get; set; }
		public string WebUrl { get; set; }
	}
}
