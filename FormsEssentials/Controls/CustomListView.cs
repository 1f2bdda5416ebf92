/*
 * Runs LoadMoreCommand when the item that just appeared equals the last element of ItemsSource. It
 * subscribes to ItemAppearing in the constructor, for the control's whole life.
 */
using System.Linq;
using System.Windows.Input;
using Xamarin.Forms;

namespace FormsEssentials.Controls
{
    /// <summary>A list that asks for its next page when its last item comes into view.</summary>
    public class CustomListView : ListView
    {
        public static readonly BindableProperty LoadMoreCommandProperty = BindableProperty.Create(nameof(LoadMoreCommand), typeof(ICommand), typeof(CustomListView), null);

        public CustomListView()
        {
            ItemAppearing += OnItemAppearing;
        }

        public ICommand LoadMoreCommand
        {
            get { return (ICommand)GetValue(LoadMoreCommandProperty); }
            set { SetValue(LoadMoreCommandProperty, value); }
        }

        void OnItemAppearing(object sender, ItemVisibilityEventArgs e)
        {
            if (LoadMoreCommand == null || ItemsSource == null)
            {
                return;
            }
            // The whole source is enumerated on each appearing item to find its last one. Equals
            // uses the item's own equality, and CanExecute(null) must also be true.
            if (Equals(e.Item, ItemsSource.Cast<object>().LastOrDefault()) && LoadMoreCommand.CanExecute(null))
            {
                LoadMoreCommand.Execute(null);
            }
        }
    }
}
