using System;
using System.Windows.Controls;
using System.Windows.Input;
using FilterPro.Common;

namespace FilterProDT.CustomControls.FilterControls
{
    /// <summary>
    /// UI base of the stage controls shown in the schematic. The derived controls declare their
    /// own values and ElementChanged event, and hand that event to OnElementValueChanged when the
    /// user commits an edit.
    /// </summary>
    public class FilterStage : UserControl
    {
        #region Constructor

        public FilterStage()
        {
            // Tab moves the focus on key-down, so its key-up would reach the next box after the
            // edited one had reverted. The edited box gets its Tab key-up here, while it still
            // has the focus, and the late one is stopped before any box sees it.
            PreviewKeyDown += (sender, e) =>
            {
                if (e.Key == Key.Tab && e.OriginalSource is TextBox)
                {
                    ((TextBox)e.OriginalSource).RaiseEvent(new KeyEventArgs(e.KeyboardDevice, e.InputSource, e.Timestamp, Key.Tab) { RoutedEvent = Keyboard.KeyUpEvent });
                }
            };
            PreviewKeyUp += (sender, e) => e.Handled |= e.Key == Key.Tab;
        }

        #endregion

        #region Protected Methods

        /// <summary>
        /// Raises handler with the edited element (its Tag, e.g. "R2"), the text typed, and the
        /// stage's number, gain, response and topology texts. Returns false when nobody listens
        /// (handler is null), true once the listeners have run.
        /// </summary>
        protected bool OnElementValueChanged(string elementId, string elementValue, string filterStage,
            string passbandGain, string filterResponse, string filterTopology,
            EventHandler<DataEventArgs<UIFilterDataChanged>> handler)
        {
            if (handler == null)
            {
                return false;
            }

            UIFilterDataChanged data = new UIFilterDataChanged(elementId, elementValue, filterStage,
                passbandGain, filterResponse, filterTopology);

            handler(this, new DataEventArgs<UIFilterDataChanged>(data));
            return true;
        }

        #endregion
    }
}
