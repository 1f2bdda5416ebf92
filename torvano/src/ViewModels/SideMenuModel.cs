using FormsEssentials;
using Xamarin.Forms;

namespace torvano.ViewModels
{
    /// <summary>
    /// One side-menu entry. The menu finds the page to open by its Title, and marks the open page
    /// through IsSelected, from which the item's colours and corners follow.
    /// </summary>
    public class SideMenuModel : BaseViewModel
    {
        bool _isSelected;

        public string Title { get; set; }

        public string Image { get; set; }

        /// <summary>
        /// Screen readers announce the title, since the icon alone says nothing.
        /// </summary>
        public string AutomationPropertyName
        {
            get { return Title; }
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
                OnPropertyChanged(nameof(IsSelected));
                OnPropertyChanged(nameof(ItemColor));
                OnPropertyChanged(nameof(ItemBorderColor));
                OnPropertyChanged(nameof(ItemRadius));
            }
        }

        /// <summary>
        /// The selected entry is a light band over the menu's gradient; the others stay clear.
        /// </summary>
        public Color ItemColor
        {
            get { return IsSelected ? Color.FromRgba(255, 255, 255, 60) : Color.Transparent; }
        }

        public Color ItemBorderColor
        {
            get { return IsSelected ? Color.White : Color.Transparent; }
        }

        public float ItemRadius
        {
            get { return IsSelected ? 20f : 0f; }
        }
    }
}
