/*
 * Picks the row template for each OtherTabModel in a list. Rows whose IsToggleView is true get the
 * toggle cell, and all others get the description cell. Both templates are built once in the
 * constructor and can be replaced through their setters.
 */
using torvano.Models;
using torvano.ViewCells;
using Xamarin.Forms;

namespace torvano.TemplateSelector
{
    public class OtherTabModelTemplateSelector : DataTemplateSelector
    {
        public DataTemplate TextWithImageAndDescriptionViewCell { get; set; }
        public DataTemplate TextWithImageAndToggleViewCell { get; set; }

        public OtherTabModelTemplateSelector()
        {
            TextWithImageAndDescriptionViewCell = new DataTemplate(typeof(TextWithImageAndDescriptionViewCell));
            TextWithImageAndToggleViewCell = new DataTemplate(typeof(TextWithImageAndToggleViewCell));
        }

        protected override DataTemplate OnSelectTemplate(object item, BindableObject container)
        {
            // The cast has no check, so every item must be an OtherTabModel; any other item type
            // throws InvalidCastException.
            if (((OtherTabModel)item).IsToggleView)
            {
                return TextWithImageAndToggleViewCell;
            }
            return TextWithImageAndDescriptionViewCell;
        }
    }
}
