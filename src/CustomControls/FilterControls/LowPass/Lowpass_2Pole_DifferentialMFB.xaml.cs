/*
 * Shows a two-pole differential multiple-feedback low-pass stage as a WPF control. R1, R2, R3 and
 * C1 each appear in two boxes, a primary one and a _2 copy. Their setters write both boxes, but
 * their getters read only the trimmed primary box, so the primary box is the value that counts.
 * All ten editable boxes share one edit cycle through OriginalValue. Focus stores the trimmed
 * text, and Escape or loss of focus writes it back. Enter or Tab passes the value to the inherited
 * OnElementValueChanged along with the stage's label texts.
 */
using FilterPro.Common;
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;

namespace FilterProDT.CustomControls.FilterControls.LowPass
{
    public partial class Lowpass_2Pole_DifferentialMFB : FilterStage, ITwoPoleMFB, IOnePoleUnityGain
    {
        // Event that changed UI
        public event EventHandler<DataEventArgs<UIFilterDataChanged>> ElementChanged;

        public Lowpass_2Pole_DifferentialMFB()
        {
            InitializeComponent();

            // Only the primary box of each pair starts at "0"; the _2 copies keep their markup
            // text until a property setter runs.
            R1textBox.Text = "0";
            R2textBox.Text = "0";
            R3textBox.Text = "0";
            C1textBox.Text = "0";
            C2textBox.Text = "0";

            // Every box, the _2 copies included, shares these handlers, so one OriginalValue
            // serves whichever box was focused last.
            R1textBox.GotFocus += OnGotFocus;
            R1textBox_2.GotFocus += OnGotFocus;
            R2textBox.GotFocus += OnGotFocus;
            R2textBox_2.GotFocus += OnGotFocus;
            R3textBox.GotFocus += OnGotFocus;
            R3textBox_2.GotFocus += OnGotFocus;
            C1textBox.GotFocus += OnGotFocus;
            C1textBox_2.GotFocus += OnGotFocus;
            C2textBox.GotFocus += OnGotFocus;
            text_PassbandGain.GotFocus += OnGotFocus;

            R1textBox.LostFocus += OnLostFocus;
            R1textBox_2.LostFocus += OnLostFocus;
            R2textBox.LostFocus += OnLostFocus;
            R2textBox_2.LostFocus += OnLostFocus;
            R3textBox.LostFocus += OnLostFocus;
            R3textBox_2.LostFocus += OnLostFocus;
            C1textBox.LostFocus += OnLostFocus;
            C1textBox_2.LostFocus += OnLostFocus;
            C2textBox.LostFocus += OnLostFocus;
            text_PassbandGain.LostFocus += OnLostFocus;

            R1textBox.KeyUp += OnKeyUp;
            R1textBox_2.KeyUp += OnKeyUp;
            R2textBox.KeyUp += OnKeyUp;
            R2textBox_2.KeyUp += OnKeyUp;
            R3textBox.KeyUp += OnKeyUp;
            R3textBox_2.KeyUp += OnKeyUp;
            C1textBox.KeyUp += OnKeyUp;
            C1textBox_2.KeyUp += OnKeyUp;
            C2textBox.KeyUp += OnKeyUp;
            text_PassbandGain.KeyUp += OnKeyUp;
        }

        // Filter properties
        public string R1
        {
            // Trimming means a box holding " 10k " reads as "10k"; the _2 copy is never read back.
            get { return R1textBox.Text.Trim(); }
            set { R1textBox.Text = value; R1textBox_2.Text = value; }
        }

        public string C1
        {
            get { return C1textBox.Text.Trim(); }
            set { C1textBox.Text = value; C1textBox_2.Text = value; }
        }
 
        public string FilterStage
        {
            // Label getters call Content.ToString() and throw if the label holds no content.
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

        /// <summary>
        /// A plain stored value that no element on the control displays.
        /// </summary>
        public string PassbandBandwidth { get; set; }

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

        // Visibility
        public bool isVinVisible
        {
            // Write-only; both input labels change together, and Hidden keeps their layout space
            // where Collapsed would not.
            set
            {
                Vin1label.Visibility = value ? Visibility.Visible : Visibility.Hidden;
                Vin2label.Visibility = value ? Visibility.Visible : Visibility.Hidden;
            }
        }

        public bool isVoutVisible
        {
            set
            {
                Vout1label.Visibility = value ? Visibility.Visible : Visibility.Hidden;
                Vout2label.Visibility = value ? Visibility.Visible : Visibility.Hidden;
            }
        }

        /// <summary>
        /// Stored trimmed by OnGotFocus, so a restore also removes any spaces around the text the
        /// box had.
        /// </summary>
        public string OriginalValue { get; set; }

        public string R2
        {
            get { return R2textBox.Text.Trim(); }
            set { R2textBox.Text = value; R2textBox_2.Text = value; }
        }

        public string C2
        {
            get { return C2textBox.Text.Trim(); }
            // C2 has a single box, so unlike R1, R2, R3 and C1 there is no copy to update.
            set { C2textBox.Text = value; }
        }

        public string R3
        {
            get { return R3textBox.Text.Trim(); }
            set { R3textBox.Text = value; R3textBox_2.Text = value; }
        }

        /// <summary>
        /// C3, R4 and R5 are plain stored values with no box behind them; a get only returns what
        /// the last set stored.
        /// </summary>
        public string C3 { get; set; }

        public string R4 { get; set; }

        public string R5 { get; set; }

        #region Private Methods
        private void OnGotFocus(object sender, RoutedEventArgs e)
        {
            // A null sender skips the snapshot, so the previous OriginalValue stays in place.
            if (sender != null)
                OriginalValue = ((TextBox)sender).Text.Trim();
        }

        private void OnLostFocus(object sender, RoutedEventArgs e)
        {
            // With a null sender nothing is restored.
            if (sender != null)
                ((TextBox)sender).Text = OriginalValue;
        }

        private void OnKeyUp(object sender, KeyEventArgs e)
        {
            if (e.Key == Key.Escape)
            {
                ((TextBox)sender).Text = OriginalValue;
                return;
            }

            TextBox changedTextBox = (TextBox)sender;
            // Gain edits are reported under C1's tag and text; the new gain reaches the call only
            // as the PassbandGain argument.
            if (changedTextBox.Name == text_PassbandGain.Name)
                changedTextBox = C1textBox;

            // Pass Enter to TextBox
            if (e.Key == Key.Enter || e.Key == Key.Tab)
            {
                // The Tag must occur inside the Name, e.g. "R1" within R1textBox_2; a mismatched
                // box throws before OnElementValueChanged runs. Whatever that call returns, the
                // key is then marked handled.
                if (changedTextBox.Name.IndexOf(changedTextBox.Tag.ToString()) < 0)
                    throw new Exception(FilterProDT.Resources.MessagesResource.EXC_TAG_NAME_COMPONENT_MISMATCH_1 + changedTextBox.Tag.ToString() + FilterProDT.Resources.MessagesResource.EXC_TAG_NAME_COMPONENT_MISMATCH_2
                       + changedTextBox.Name + FilterProDT.Resources.MessagesResource.EXC_TAG_NAME_COMPONENT_MISMATCH_3 + this.ToString());

                // Base function 
                OnElementValueChanged(changedTextBox.Tag.ToString(), changedTextBox.Text, FilterStage, PassbandGain, FilterResponse, FilterTopology, ElementChanged);

                // Cancel event processing 
                e.Handled = true;
            }
        }
        #endregion
    }
}
