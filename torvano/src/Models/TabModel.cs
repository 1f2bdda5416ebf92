/*
 * Describes a tab with a display name and a TabNameValue; only IsSelected raises a change
 * notification when it is set.
 */
using FormsEssentials;

namespace torvano.Models
{
	public class TabModel : BaseViewModel
	{
		bool _isSelected;
		public TabModel() { }
		public string Name { get; set; }
		public string TabNameValue { get; set; }
		public bool IsSelected
		{
			get
			{
				return _isSelected;
			}
			set
			{
				_isSelected = value;
				OnPropertyChanged(nameof(IsSelected));
			}
		}
	}
}
