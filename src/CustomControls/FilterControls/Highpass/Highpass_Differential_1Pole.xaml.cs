/*
 * A WPF stage control for a one-pole differential high-pass filter. R1, R2 and C1 each appear in
 * two text boxes, one for each half of the circuit, and the passband gain has its own box.
 * Property setters write both copies of a component, while getters read only the first box and
 * trim it. All seven boxes share the GotFocus, LostFocus and KeyUp handlers and a single
 * OriginalValue. On Return or Tab the box's Tag and text are sent to the inherited
 * OnElementValueChanged with the ElementChanged subscribers.
 */
using System;
using System.Windows.Controls;

using FilterPro.Common;
using FilterProDT.Resources;

namespace FilterProDT.CustomControls.FilterControls.Highpass
{
    /// <summary>
    /// Interaction logic for Highpass_Differential_1Pole.xaml
    /// </summary>
    public partial class Highpass_Differential_1Pole:FilterStage,IOnePoleNonUnityGain,IOnePoleUnityGain
    {
        // UIFilterDataChanged.ElemntValueChanged Event code
        private EventHandler<DataEventArgs<UIFilterDataChanged>> elementChanged;
        /// <summary>
        /// Explicit accessors expose the private delegate field, which OnKeyUp passes directly to
        /// OnElementValueChanged.
        /// </summary>
        public event EventHandler<DataEventArgs<UIFilterDataChanged>> ElementChanged
        {
            add { elementChanged += value; }
            remove { elementChanged -= value; }
        }
        /// <summary>
        /// R1 Value
        /// </summary>
        public string R1
        {
            get
            {
                // Only the first box is read, and its surrounding spaces are removed, so " 10k "
                // comes back as "10k".
                return R1textBox.Text.Trim();
            }
            set
            {
                // Both halves of the circuit are written so the two copies of R1 show the same
                // value.
                R1textBox.Text = value;
                R1textBox_2.Text = value;
            }
        }

        /// <summary>
        /// R2 Value
        /// </summary>
        public string R2
        {
            // R2 follows the same pattern: read and trim the first box, write both boxes.
            get { return R2textBox.Text.Trim(); }
            set { R2textBox.Text = value; R2textBox_2.Text = value; }
        }

        /// <summary>
        /// R3 Value
        /// </summary>
        public string R3 { get; set; }//not used here

        /// <summary>
        /// C1 Value
        /// </summary>
        public string C1
        {
            // C1 also reads and trims its first box and writes both copies.
            get { return C1textBox.Text.Trim(); }
            set { C1textBox.Text = value; C1textBox_2.Text = value; }
        }

        /// <summary>
        /// FilterStage Type
        /// </summary>
        public string FilterStage
        {
            // Label-backed values return the label's Content as a string.
            get { return label_FilterStage.Content.ToString(); }
            set { label_FilterStage.Content = value; }
        }

        /// <summary>
        /// Passband Gain
        /// </summary>
        public string PassbandGain
        {
            // The gain text is trimmed here and sent as the gain argument on every commit.
            get { return text_PassbandGain.Text.Trim(); }
            set { text_PassbandGain.Text = value; }
        }

        /// <summary>
        /// NaturalFrequency
        /// </summary>
        public string NaturalFrequency
        {
            get { return label_CutoffFrequency.Content.ToString(); }
            set { label_CutoffFrequency.Content = value; }
        }

        /// <summary>
        /// Passband Bandwidth
        /// </summary>
        public string PassbandBandwidth { get; set; }

        /// <summary>
        /// Filter Response
        /// </summary>
        public string FilterResponse
        {
            get { return label_FilterResponse.Content.ToString(); }
            set { label_FilterResponse.Content = value; }
        }

        /// <summary>
        /// Filter Topology
        /// </summary>
        public string FilterTopology
        {
            get { return label_FilterTopology.Content.ToString(); }
            set { label_FilterTopology.Content = value; }
        }

        /// <summary>
        /// Q
        /// </summary>
        public string Q
        {
            get { return label_Q.Content.ToString(); }
            set { label_Q.Content = value; }
        }

        /// <summary>
        /// GainBandwidthProduct
        /// </summary>
        public string GainBandwidthProduct
        {
            get { return label_GBW.Content.ToString(); }
            set { label_GBW.Content = value; }
        }

        /// <summary>
        /// Shows or hides both input labels together. False uses Hidden, which keeps their layout
        /// space.
        /// </summary>
        public bool isVinVisible
        {
            set
            {
                Vin1label.Visibility =
                    value ? System.Windows.Visibility.Visible : System.Windows.Visibility.Hidden;
                Vin2label.Visibility =
                   value ? System.Windows.Visibility.Visible : System.Windows.Visibility.Hidden;
            }
        }

        /// <summary>
        /// Shows or hides both output labels together, using Hidden in the same way.
        /// </summary>
        public bool isVoutVisible
        {
            set
            {
                Vout1label.Visibility =
                     value ? System.Windows.Visibility.Visible : System.Windows.Visibility.Hidden;
                Vout2label.Visibility =
                     value ? System.Windows.Visibility.Visible : System.Windows.Visibility.Hidden;
            }
        }

        /// <summary>
        /// Original value of Component textbox while have GotFocusEvent
        /// </summary>
        public string OriginalValue { get; set; }

        /// <summary>
        /// Constructor
        /// </summary>
        public Highpass_Differential_1Pole()
        {
            // The named boxes exist only after InitializeComponent, so the defaults and handlers
            // below must come after it.
            this.InitializeComponent();

            // Only the first box of each pair is set to "0". The mirror boxes keep their XAML text
            // until a property setter writes both.
            this.R1textBox.Text = "0";
            this.R2textBox.Text = "0";
            this.C1textBox.Text = "0";

            // The mirror boxes get the same handlers as the first boxes, so either copy can be
            // edited and committed.
            this.R1textBox.GotFocus += new System.Windows.RoutedEventHandler(OnGotFocus);
            this.R1textBox_2.GotFocus += new System.Windows.RoutedEventHandler(OnGotFocus);
            this.R2textBox.GotFocus += new System.Windows.RoutedEventHandler(OnGotFocus);
            this.R2textBox_2.GotFocus += new System.Windows.RoutedEventHandler(OnGotFocus);
            this.C1textBox.GotFocus += new System.Windows.RoutedEventHandler(OnGotFocus);
            this.C1textBox_2.GotFocus += new System.Windows.RoutedEventHandler(OnGotFocus);
            this.text_PassbandGain.GotFocus += new System.Windows.RoutedEventHandler(OnGotFocus);

            // On losing focus each box goes back to the trimmed text saved at GotFocus.
            this.R1textBox.LostFocus += new System.Windows.RoutedEventHandler(OnLostFocus);
            this.R1textBox_2.LostFocus += new System.Windows.RoutedEventHandler(OnLostFocus);
            this.R2textBox.LostFocus += new System.Windows.RoutedEventHandler(OnLostFocus);
            this.R2textBox_2.LostFocus += new System.Windows.RoutedEventHandler(OnLostFocus);
            this.C1textBox.LostFocus += new System.Windows.RoutedEventHandler(OnLostFocus);
            this.C1textBox_2.LostFocus += new System.Windows.RoutedEventHandler(OnLostFocus);
            this.text_PassbandGain.LostFocus += new System.Windows.RoutedEventHandler(OnLostFocus);

            // KeyUp handles Escape (revert) and Return or Tab (commit) for all seven boxes.
            this.R1textBox.KeyUp += new System.Windows.Input.KeyEventHandler(OnKeyUp);
            this.R1textBox_2.KeyUp += new System.Windows.Input.KeyEventHandler(OnKeyUp);
            this.R2textBox.KeyUp += new System.Windows.Input.KeyEventHandler(OnKeyUp);
            this.R2textBox_2.KeyUp += new System.Windows.Input.KeyEventHandler(OnKeyUp);
            this.C1textBox.KeyUp += new System.Windows.Input.KeyEventHandler(OnKeyUp);
            this.C1textBox_2.KeyUp += new System.Windows.Input.KeyEventHandler(OnKeyUp);
            this.text_PassbandGain.KeyUp += new System.Windows.Input.KeyEventHandler(OnKeyUp);
        }

        /// <summary>
        /// OnGotFocus EventHandler
        /// </summary>
        /// <param name="sender">Textbox</param>
        /// <param name="e">RoutedEventArgs</param>
        void OnGotFocus(object sender, System.Windows.RoutedEventArgs e)
        {
            if (sender != null)
            {
                // Saves the text trimmed, so a revert also drops any spaces that were around the
                // old value.
                OriginalValue = ((TextBox)sender).Text.Trim();
            }
        }

        /// <summary>
        /// OnLostFocus EventHandler
        /// </summary>
        /// <param name="sender">Textbox</param>
        /// <param name="e">RoutedEventArgs</param>
        void OnLostFocus(object sender, System.Windows.RoutedEventArgs e)
        {
            // Restores the saved text, replacing whatever was typed, including in a mirror box.
            if (sender != null)
            {
                ((TextBox)sender).Text = OriginalValue;
            }
        }

        /// <summary>
        /// OnKeyUp EventHandler
        /// </summary>
        /// <param name="sender">Textbox</param>
        /// <param name="e">KeyEventArgs</param>
        void OnKeyUp(object sender, System.Windows.Input.KeyEventArgs e)
        {
            // Escape reverts the box and returns before any commit logic runs.
            if (e.Key == System.Windows.Input.Key.Escape)
            {
                ((TextBox)sender).Text = OriginalValue;
                return;
            }
            TextBox tbx = (TextBox)sender;
            // A commit from the gain box is reported under the first C1 box's Tag and text, and
            // the gain goes in the PassbandGain argument.
            if (tbx.Name == text_PassbandGain.Name)
                tbx = C1textBox;

            if (e.Key == System.Windows.Input.Key.Return || e.Key == System.Windows.Input.Key.Tab)
            {
                // A mirror box passes this check as well: with a Tag of "R1", "R1textBox_2" gives
                // IndexOf = 0, while any Name without the Tag throws.
                if (tbx.Name.IndexOf(tbx.Tag.ToString()) < 0)
                    throw new Exception(MessagesResource.EXC_TAG_NAME_COMPONENT_MISMATCH_1 + tbx.Tag.ToString()
                                        + MessagesResource.EXC_TAG_NAME_COMPONENT_MISMATCH_2 + tbx.Name +
                                        MessagesResource.EXC_TAG_NAME_COMPONENT_MISMATCH_3 + this.ToString());

                // The text sent comes from the box that was edited, so a change in a mirror box is
                // reported before the first box is updated, and the result of the call is not
                // used.
                OnElementValueChanged(tbx.Tag.ToString(), tbx.Text, this.FilterStage, PassbandGain, FilterResponse, FilterTopology, elementChanged);
                e.Handled = true;
            }
        }
    }
}
