/*
 * Builds its whole layout in code: a title, a search entry and a list of the settings' strings,
 * inside a white rounded frame over a dimmed backdrop. Typing filters the list again from the full
 * ListData, and a tap pops the popup before raising the settings' Search event with the tapped
 * text.
 */
using System;
using System.Linq;
using FormsEssentials.Helper;
using Rg.Plugins.Popup.Extensions;
using Rg.Plugins.Popup.Pages;
using Xamarin.Forms;

namespace FormsEssentials.Dialogue
{
    /// <summary>
    /// A popup list with a search box, for picking one of many texts; tapping an item closes the
    /// popup and hands the item to the settings' Search event.
    /// </summary>
    public class PickerSearchDialogue : PopupPage
    {
        readonly PickerDialogueSettings mSettings;
        readonly ListView mList;

        public PickerSearchDialogue(PickerDialogueSettings settings)
        {
            mSettings = settings;
            // Takes the app's reading direction when built, so a popup built before a change of
            // AppFlowDirection keeps the old direction.
            FlowDirection = FormsConstants.AppFlowDirection;
            BackgroundColor = Color.FromRgba(0, 0, 0, 0.4);

            var title = new Xamarin.Forms.Label { Text = settings.TitleText, FontAttributes = FontAttributes.Bold, HorizontalTextAlignment = TextAlignment.Center };
            var search = new Entry();
            search.TextChanged += (sender, e) => Filter(e.NewTextValue);
            mList = new ListView
            {
                ItemsSource = settings.ListData,
                ItemTemplate = new DataTemplate(() =>
                {
                    var text = new Xamarin.Forms.Label { Margin = new Thickness(15, 10) };
                    // Binds to the item itself, since each item is a plain string.
                    text.SetBinding(Xamarin.Forms.Label.TextProperty, ".");
                    return new ViewCell { View = text };
                })
            };
            mList.ItemTapped += OnItemTapped;

            Content = new Frame
            {
                Margin = new Thickness(20, 60),
                Padding = 10,
                CornerRadius = 10,
                BackgroundColor = Color.White,
                Content = new StackLayout { Children = { title, search, mList } }
            };
        }

        /// <summary>Keeps the items that contain the text, ignoring case.</summary>
        void Filter(string text)
        {
            // Always filters ListData, never the list as shown, so deleting letters widens the
            // results again. For example, "AN" keeps both "Banana" and "mango", null items are
            // skipped, and empty text shows ListData itself.
            mList.ItemsSource = string.IsNullOrEmpty(text)
                ? mSettings.ListData
                : mSettings.ListData.Where(x => x != null && x.IndexOf(text, StringComparison.CurrentCultureIgnoreCase) >= 0).ToList();
        }

        async void OnItemTapped(object sender, ItemTappedEventArgs e)
        {
            try
            {
                // Pops before raising the event, so a handler that opens another page runs after
                // this popup is gone. A failure in either step is only logged.
                await Navigation.PopPopupAsync();
                mSettings.OnSearch((string)e.Item);
            }
            catch (Exception ex)
            {
                ex.LogException();
            }
        }
    }
}
