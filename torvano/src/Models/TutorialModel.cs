/*
 * Describes one tutorial page whose Image follows the selected language and which mirrors itself
 * on right-to-left Android.
 */
using FormsEssentials;
using FormsEssentials.Helper;
using Xamarin.Forms;

namespace torvano.Models
{
	public class TutorialModel : BaseViewModel
	{
		public TutorialModel()
		{
			// This is checked only at construction, so a later flow direction change leaves
			// RotationY as it was; a 180 degree Y rotation flips the page horizontally.
			if (Device.RuntimePlatform == "Android" && FormsConstants.AppFlowDirection == FlowDirection.RightToLeft)
			{
				RotationY = 180;
			}
		}
		public string ImageEN { get; set; }
		public string ImageAR { get; set; }
		public string Title { get; set; }
		public string Description { get; set; }
		public Color BackgroundColor { get; set; }

		public string Image => Helpers.Settings.SelectedLanguage.Language != AppLanguage.English ? ImageAR : ImageEN;
		/// <summary>
		/// Joins Title and Description with a space, and a null part becomes empty text.
		/// </summary>
		public string AutomationPropertyNameMain => Title + " " + Description;
		int _rotationY;
		public int RotationY
		{
			get
			{
				return _rotationY;
			}
			set
			{
				_rotationY = value;
				OnPropertyChanged(nameof(RotationY));
			}
		}
	}
}
