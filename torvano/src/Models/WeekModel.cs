/*
 * Describes an entry with a name, image and MoonValue; TextColor is a fixed hex color when
 * selected and otherwise the white resource's string.
 */
using Xamarin.Forms;

namespace torvano.Models
{
	public class WeekModel
	{
		public string Name { get; set; }
		public string Image { get; set; }

		public string TextColor => IsSelected? "#0096AD": Application.Current.Resources["white"].ToString();
		public int MoonValue { get; set; }

		public bool IsSelected { get; set; }


	}
}
