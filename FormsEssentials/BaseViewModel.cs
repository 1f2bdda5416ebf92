using System.ComponentModel;
using System.Runtime.CompilerServices;

namespace FormsEssentials
{
    /// <summary>Base of the view models: tells bound views when a property changes.</summary>
    public class BaseViewModel : INotifyPropertyChanged
    {
        bool mIsBusy;

        public event PropertyChangedEventHandler PropertyChanged;

        /// <summary>Set while a load runs, so a second request waits and views can show progress.</summary>
        public bool IsBusy
        {
            get { return mIsBusy; }
            set
            {
                if (mIsBusy != value)
                {
                    mIsBusy = value;
                    OnPropertyChanged();
                }
            }
        }

        protected void OnPropertyChanged([CallerMemberName] string propertyName = null)
        {
            PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(propertyName));
        }
    }
}
