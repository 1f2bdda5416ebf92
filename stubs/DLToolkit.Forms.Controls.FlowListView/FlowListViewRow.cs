// Stands in for the library's row cell: a grid with one view per item, made from the column template.
using System.Collections;
using Xamarin.Forms;

namespace DLToolkit.Forms.Controls
{
    public class FlowListViewRow : ViewCell
    {
        readonly FlowListView owner;

        public FlowListViewRow(FlowListView owner)
        {
            this.owner = owner;
        }

        /// <summary>
        /// Rebuilt whenever the row changes. Each item's view gets a TapGestureRecognizer whose Command
        /// raises FlowItemTapped with that item (the host taps through the Command).
        /// </summary>
        protected override void OnBindingContextChanged()
        {
            base.OnBindingContextChanged();
            var grid = new Grid { ColumnSpacing = 0, RowSpacing = 0 };
            int columns = System.Math.Max(1, owner.FlowColumnCount);
            for (int i = 0; i < columns; i++)
                grid.ColumnDefinitions.Add(new ColumnDefinition { Width = GridLength.Star });
            int column = 0;
            if (BindingContext is IList row)
                foreach (var item in row)
                {
                    var template = owner.FlowColumnTemplate;
                    if (template is DataTemplateSelector selector)
                        template = selector.SelectTemplate(item, owner);
                    var content = template?.CreateContent();
                    var view = content as View ?? (content as ViewCell)?.View ?? new Label { Text = item?.ToString() };
                    view.BindingContext = item;
                    var tappedItem = item;
                    view.GestureRecognizers.Add(new TapGestureRecognizer { Command = new Command(() => owner.RaiseFlowItemTapped(tappedItem)) });
                    grid.Children.Add(view, column++, 0);
                }
            View = grid;
        }
    }
}
