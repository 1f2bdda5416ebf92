/*
 * Rebuilds its children from ItemsSource and ItemDataTemplate. Setting either property, or any
 * change raised by an observable source, clears the children and creates one view per item, with
 * the item as its binding context. The change handler moves from the old source to the new one, so
 * only the current source can trigger a rebuild.
 */
using System.Collections;
using System.Collections.Specialized;
using Xamarin.Forms;

namespace FormsEssentials.Controls
{
    /// <summary>A stack of one view per item, made from ItemDataTemplate, for short lists that must not scroll on their own.</summary>
    public class BindableStackLayout : StackLayout
    {
        public static readonly BindableProperty ItemsSourceProperty = BindableProperty.Create(nameof(ItemsSource), typeof(IEnumerable), typeof(BindableStackLayout), null, propertyChanged: OnItemsSourceChanged);

        public static readonly BindableProperty ItemDataTemplateProperty = BindableProperty.Create(nameof(ItemDataTemplate), typeof(DataTemplate), typeof(BindableStackLayout), null, propertyChanged: (bindable, oldValue, newValue) => ((BindableStackLayout)bindable).Populate());

        public IEnumerable ItemsSource
        {
            get { return (IEnumerable)GetValue(ItemsSourceProperty); }
            set { SetValue(ItemsSourceProperty, value); }
        }

        public DataTemplate ItemDataTemplate
        {
            get { return (DataTemplate)GetValue(ItemDataTemplateProperty); }
            set { SetValue(ItemDataTemplateProperty, value); }
        }

        static void OnItemsSourceChanged(BindableObject bindable, object oldValue, object newValue)
        {
            var layout = (BindableStackLayout)bindable;
            // The old collection is unhooked first, so a replaced source no longer rebuilds this
            // layout.
            if (oldValue is INotifyCollectionChanged oldItems)
            {
                oldItems.CollectionChanged -= layout.OnItemsChanged;
            }
            if (newValue is INotifyCollectionChanged newItems)
            {
                newItems.CollectionChanged += layout.OnItemsChanged;
            }
            layout.Populate();
        }

        void OnItemsChanged(object sender, NotifyCollectionChangedEventArgs e)
        {
            Populate();
        }

        /// <summary>
        /// Rebuilds from scratch rather than applying the change's details, so each add, remove or
        /// move recreates all item views.
        /// </summary>
        void Populate()
        {
            Children.Clear();
            // With no source or no template the layout stays empty, since the children were
            // already cleared.
            if (ItemsSource == null || ItemDataTemplate == null)
            {
                return;
            }
            foreach (var item in ItemsSource)
            {
                // A DataTemplateSelector picks a template per item. The chosen template's content
                // must be a View, or the cast below throws.
                var template = ItemDataTemplate is DataTemplateSelector selector ? selector.SelectTemplate(item, this) : ItemDataTemplate;
                var view = (View)template.CreateContent();
                view.BindingContext = item;
                Children.Add(view);
            }
        }
    }
}
