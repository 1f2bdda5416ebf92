/*
 * Describes a selectable city row whose styling depends on isSubCity: sub-cities are indented and
 * use lighter fonts, while top-level cities sit flush and bold.
 */
using FormsEssentials;
using Xamarin.Forms;

namespace torvano.Models
{
	public class CityChoice : BaseViewModel
	{
		bool _isSelected;
		public int CityId { get; set; }
		public int EmirateId { get; set; }
		public string CityName { get; set; }
		public int CountryId { get; set; }
		public bool isSubCity { get; set; }

		public Thickness Margin
		{
			get
			{
				if (!isSubCity)
				{
					return new Thickness(0);
				}
				else
				{
					// Indents a sub-city by 20 units on the left side only, so it sits under its
					// parent city.
					return new Thickness(20, 0, 0, 0);

				}
			}
		}
		public string FontFamily
		{
			get
			{
				if (!isSubCity)
				{
					// Reads the named application resources through ToString, so the keys Heavy
					// and Medium must be defined there.
					return Application.Current.Resources["Heavy"].ToString();
				}
				else
				{
					return Application.Current.Resources["Medium"].ToString();

				}
			}
		}
		public FontAttributes FontAttributes
		{
			get
			{
				if (!isSubCity)
				{
					return FontAttributes.Bold;
				}
				else
				{
					return FontAttributes.None;

				}
			}
		}
		public bool IsSelected
		{
			get
			{
				return _isSelected;
			}
			set
			{
				_isSelected = value;
				// Only IsSelected notifies; the styling properties are computed on each read and
				// raise no notification, even if isSubCity changes later.
				OnPropertyChanged(nameof(IsSelected));
			}
		}
	}
}
