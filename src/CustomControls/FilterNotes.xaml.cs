/*
 * Edits the notes of a Filter. The filter constructor loads the notes into the text box without
 * treating that as an edit. After that, each text change writes the text back to the filter,
 * raises FilterNotesChanged, marks the filter unsaved, and refreshes the character-count lines.
 */
using System;
using System.Windows;
using System.Windows.Controls;

using FilterPro.Common;

namespace FilterProDT.CustomControls
{
    public partial class FilterNotes : UserControl
    {
        public delegate void OnFilterNotesChanged();
        private OnFilterNotesChanged filterNotesChanged;        
        /// <summary>
        /// Custom accessors store subscribers in the private delegate, which the text-changed
        /// handler invokes directly.
        /// </summary>
        public event OnFilterNotesChanged FilterNotesChanged
        {
            add
            {
                filterNotesChanged += value;
            }
            remove
            {
                filterNotesChanged -= value;
            }
        }

       
        /// <summary>
        /// Only the filter constructor sets this field. The parameterless constructor leaves it
        /// null, and OnTextBoxTextChanged relies on it being set.
        /// </summary>
        private readonly Filter _activeFilter;
        
        public FilterNotes()
        {
            this.InitializeComponent();
            // The count is appended to the resource text. For example, with a MaxLength of 500
            // this shows the message followed by "500".
            this.charactersAllowedTextBlock.Text = String.Format(FilterProDT.Resources.MessagesResource.MSG_CHARACTERS_ALLOWED + "{0}", commentsTextBox.MaxLength);
        }

        public FilterNotes(Filter activeFilter) : this()
        {
            _activeFilter = activeFilter;
            this.infoBar.ActiveFilter = _activeFilter;
            // The handler is detached while the saved notes are loaded, so loading does not write
            // Notes back, fire listeners or clear IsFilterSaved.
            this.commentsTextBox.TextChanged -= this.OnTextBoxTextChanged;
            this.commentsTextBox.Text = _activeFilter.Notes;
            this.commentsTextBox.TextChanged += this.OnTextBoxTextChanged;

            // The handler was detached during the load, so the counts are refreshed here by hand.
            UpdateCommentsCharacterCountDisplay();

        }

        private void OnTextBoxTextChanged (object sender, TextChangedEventArgs e)
        {
            this._activeFilter.Notes = this.commentsTextBox.Text;
            // Listeners run after Notes is updated, so they read the new notes from the filter.
            if (filterNotesChanged != null)
                filterNotesChanged();

            // This runs after listeners are notified, so they still see the saved flag as it was
            // before the edit.
            this._activeFilter.IsFilterSaved = false;

            UpdateCommentsCharacterCountDisplay();
        }

        private void UpdateCommentsCharacterCountDisplay ()
        {
            this.charactersCountTextBlock.Text = String.Format(FilterProDT.Resources.MessagesResource.MSG_NUMBER_OF_CHARACTERS_ENTERED + "{0}", commentsTextBox.Text.Length);
            // For example, MaxLength 500 with 120 characters gives 380. With MaxLength 0, which a
            // WPF TextBox treats as no limit, the result is negative.
            var remaining = commentsTextBox.MaxLength - commentsTextBox.Text.Length;
            this.charactersRemainingTextBlock.Text = String.Format(FilterProDT.Resources.MessagesResource.MSG_CHARACTERS_REMAINING + "{0}", remaining);
        }
    }
}
