/*
 * Describes a row with a title, description, image and an IsToggleView flag; only isOn raises a
 * change notification when it is set.
 */
using FormsEssentials;

namespace torvano.Models
{
	public class OtherTabModel : BaseViewModel
	{
		public string Title { get; set; }
		public string Description { get; set; }
		public string Image { get; set; }
		public bool IsToggleView { get; set; }
		bool _isOn;
		public bool isOn
		{
			get
			{
				return _isOn;
			}
			set
			{
				_isOn = value;
				OnPropertyChanged(nameof(isOn));
			}
		}
	}
}
