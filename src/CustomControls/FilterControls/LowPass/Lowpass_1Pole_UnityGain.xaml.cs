/*
 * Shows one single-pole low-pass stage as a WPF control. Its string properties read and write its
 * component text boxes and result labels directly. The three editable boxes (R1, C1 and passband
 * gain) share one edit cycle. Focus stores the box's text in OriginalValue, and Escape or leaving
 * the box writes it back. Enter or Tab hands the value to the inherited OnElementValueChanged,
 * together with the stage's label texts and the ElementChanged event.
 */
using FilterPro.Common;
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;

namespace FilterProDT.CustomControls.FilterControls.LowPass
{
    /// <summary>
    /// Interaction logic for Lowpass_1Pole_UnityGain.xaml
    /// </summary>
    public partial class Lowpass_1Pole_UnityGain : FilterStage, IOnePoleUnityGain
    {
        // Events ..
        public event EventHandler<FilterPro.Common.DataEventArgs<FilterPro.Common.UIFilterDataChanged>> ElementChanged;

        /// <summary>
        /// The same three handlers are attached to every box, so OriginalValue always holds the
        /// text of whichever box last got focus.
        /// </summary>
        public Lowpass_1Pole_UnityGain()
        {
            InitializeComponent();

            // Add Events
            text_C1.GotFocus += text_Compenent_GotFocus;
            text_R1.GotFocus += text_Compenent_GotFocus;
            text_PassbandGain.GotFocus += text_Compenent_GotFocus;

            text_C1.KeyUp += text_Component_KeyUp;
            text_R1.KeyUp += text_Component_KeyUp;
            text_PassbandGain.KeyUp += text_Component_KeyUp;

            text_C1.LostFocus += text_Component_LostFocus;
            text_R1.LostFocus += text_Component_LostFocus;
            text_PassbandGain.LostFocus += text_Component_LostFocus;
        }

        public string R1
        {
            get { return text_R1.Text; }
            set { text_R1.Text = value; }
        }

        public string C1
        {
            get { return text_C1.Text; }
            set { text_C1.Text = value; }
        }

        /// <summary>
        /// Label getters call Content.ToString(), so reading one whose label has no content throws
        /// a NullReferenceException.
        /// </summary>
        public string FilterStage
        {
            get { return label_FilterStage.Content.ToString(); }
            set { label_FilterStage.Content = value; }
        }

        public string PassbandGain
        {
            get { return text_PassbandGain.Text; }
            set { text_PassbandGain.Text = value; }
        }

        public string NaturalFrequency
        {
            get { return label_CutoffFrequency.Content.ToString(); }
            set { label_CutoffFrequency.Content = value; }
        }

        public string FilterResponse
        {
            get { return label_FilterResponse.Content.ToString(); }
            set { label_FilterResponse.Content = value; }
        }

        public string FilterTopology
        {
            get { return label_FilterTopology.Content.ToString(); }
            set { label_FilterTopology.Content = value; }
        }

        public string OriginalValue { get; set; }

        public string Q
        {
            get { return label_Q.Content.ToString(); }
            set { label_Q.Content = value; }
        }

        public string GainBandwidthProduct
        {
            get { return label_GBW.Content.ToString(); }
            set { label_GBW.Content = value; }
        }

        /// <summary>
        /// Write-only; false gives Hidden rather than Collapsed, so the label keeps its space in
        /// the layout.
        /// </summary>
        public bool isVinVisible
        {
            set { label_Vin.Visibility = value ? Visibility.Visible : Visibility.Hidden; }
        }

        public bool isVoutVisible
        {
            set { label_Vout.Visibility = value ? Visibility.Visible : Visibility.Hidden; }
        }

        /// <summary>
        /// A plain stored value that no element on the control displays.
        /// </summary>
        public string PassbandBandwidth { get; set; }

        #region Private Methods
        private void text_Component_KeyUp(object sender, KeyEventArgs e)
        {
            if (e.Key == Key.Escape)
            {
                ((TextBox)sender).Text = OriginalValue;
                return;
            }

            // Update Passband Gain
            TextBox changedTextBox = (TextBox)sender;
            // Edits to the gain box are reported as C1: the Tag and Text sent below come from
            // text_C1, while the new gain reaches the call through the PassbandGain argument. For
            // example, typing 2 in the gain box and pressing Enter sends C1's tag, C1's current
            // text and "2".
            if (changedTextBox.Name == text_PassbandGain.Name)
                changedTextBox = text_C1;

            // Pass Enter to TextBox
            if (e.Key == Key.Enter || e.Key == Key.Tab)
            {
                // Each box's Tag must occur inside its Name, e.g. a Tag of "R1" inside text_R1;
                // otherwise the exception stops the commit before any value goes out.
                if (changedTextBox.Name.IndexOf(changedTextBox.Tag.ToString()) < 0)
                    throw new Exception(FilterProDT.Resources.MessagesResource.EXC_TAG_NAME_COMPONENT_MISMATCH_1 + changedTextBox.Tag.ToString() + FilterProDT.Resources.MessagesResource.EXC_TAG_NAME_COMPONENT_MISMATCH_2
                          + changedTextBox.Name + FilterProDT.Resources.MessagesResource.EXC_TAG_NAME_COMPONENT_MISMATCH_3 + this.ToString());

                bool succeeded = OnElementValueChanged(changedTextBox.Tag.ToString(), changedTextBox.Text, FilterStage, PassbandGain, FilterResponse, FilterTopology, ElementChanged);
                // Both outcomes mark the key as handled, so the result only decides which path
                // returns.
                if (succeeded)
                {
                    e.Handled = true;
                    return;
                }

                // Cancel event processing 
                e.Handled = true;
            }
        }
        /// <summary>
        /// Writes back the text stored at GotFocus, whatever the box holds when focus leaves.
        /// </summary>
        private void text_Component_LostFocus(object sender, RoutedEventArgs e)
        {
            ((TextBox)sender).Text = OriginalValue;
        }
        private void text_Compenent_GotFocus(object sender, RoutedEventArgs e)
        {
            OriginalValue = ((TextBox)sender).Text;
        }
        #endregion
    }
}
