// Stands in for DLToolkit.Forms.Controls.FlowListView: a ListView whose rows hold FlowColumnCount items of FlowItemsSource.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Collections.Specialized;
using Xamarin.Forms;

namespace DLToolkit.Forms.Controls
{
    /// <summary>
    /// ItemsSource is the list of rows (FlowColumnCount items each); every row is a FlowListViewRow cell
    /// whose grid holds one view per item, made from FlowColumnTemplate (a selector picks per item).
    /// A tap on an item's view raises FlowItemTapped; a row appearing raises FlowItemAppearing per item.
    /// </summary>
    public class FlowListView : ListView
    {
        public static readonly BindableProperty FlowItemsSourceProperty = BindableProperty.Create(nameof(FlowItemsSource), typeof(IList), typeof(FlowListView), null, propertyChanged: OnFlowItemsSourceChanged);
        public static readonly BindableProperty FlowColumnCountProperty = BindableProperty.Create(nameof(FlowColumnCount), typeof(int), typeof(FlowListView), 1, propertyChanged: (b, o, n) => ((FlowListView)b).BuildRows());
        public static readonly BindableProperty FlowColumnTemplateProperty = BindableProperty.Create(nameof(FlowColumnTemplate), typeof(DataTemplate), typeof(FlowListView), null, propertyChanged: (b, o, n) => ((FlowListView)b).BuildRows());

        public FlowListView()
        {
            ItemTemplate = new DataTemplate(() => new FlowListViewRow(this));
            ItemAppearing += OnRowAppearing;
        }

        /// <summary>The library's start-up call; nothing to set up here.</summary>
        public static void Init()
        {
        }

        public event EventHandler<ItemTappedEventArgs> FlowItemTapped;

        public event EventHandler<ItemVisibilityEventArgs> FlowItemAppearing;

        public IList FlowItemsSource { get => (IList)GetValue(FlowItemsSourceProperty); set => SetValue(FlowItemsSourceProperty, value); }

        public int FlowColumnCount { get => (int)GetValue(FlowColumnCountProperty); set => SetValue(FlowColumnCountProperty, value); }

        public DataTemplate FlowColumnTemplate { get => (DataTemplate)GetValue(FlowColumnTemplateProperty); set => SetValue(FlowColumnTemplateProperty, value); }

        static void OnFlowItemsSourceChanged(BindableObject bindable, object oldValue, object newValue)
        {
            var list = (FlowListView)bindable;
            if (oldValue is INotifyCollectionChanged oldCollection)
                oldCollection.CollectionChanged -= list.OnFlowItemsChanged;
            if (newValue is INotifyCollectionChanged newCollection)
                newCollection.CollectionChanged += list.OnFlowItemsChanged;
            list.BuildRows();
        }

        void OnFlowItemsChanged(object sender, NotifyCollectionChangedEventArgs e) => BuildRows();

        /// <summary>Groups the items into rows of FlowColumnCount, in order.</summary>
        void BuildRows()
        {
            var rows = new List<List<object>>();
            int columns = Math.Max(1, FlowColumnCount);
            if (FlowItemsSource != null)
                foreach (var item in FlowItemsSource)
                {
                    if (rows.Count == 0 || rows[rows.Count - 1].Count == columns)
                        rows.Add(new List<object>());
                    rows[rows.Count - 1].Add(item);
                }
            ItemsSource = rows;
        }

        void OnRowAppearing(object sender, ItemVisibilityEventArgs e)
        {
            if (e.Item is IList row && FlowItemsSource != null)
                foreach (var item in row)
                    FlowItemAppearing?.Invoke(this, new ItemVisibilityEventArgs(item, FlowItemsSource.IndexOf(item)));
        }

        internal void RaiseFlowItemTapped(object item)
        {
            FlowItemTapped?.Invoke(this, new ItemTappedEventArgs(null, item, FlowItemsSource?.IndexOf(item) ?? -1));
        }
    }
}
