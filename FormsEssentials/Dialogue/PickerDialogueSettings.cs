using System;
using System.Collections.Generic;

namespace FormsEssentials.Dialogue
{
    /// <summary>What a PickerSearchDialogue offers, and whom it tells the choice.</summary>
    public class PickerDialogueSettings
    {
        public List<string> ListData { get; set; } = new List<string>();

        public string TitleText { get; set; }

        /// <summary>Raised with the chosen item's text when the user picks one.</summary>
        public event Action<string> Search;

        internal void OnSearch(string item)
        {
            Search?.Invoke(item);
        }
    }
}
