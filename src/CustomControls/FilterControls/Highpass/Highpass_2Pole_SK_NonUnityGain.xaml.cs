/*
 * A WPF stage control for a two-pole high-pass filter that shows and edits component values.
 * R1–R4, C1, C2 and the passband gain are typed into text boxes, and the remaining values are
 * shown in labels or kept as plain properties. Every editable box shares the same three handlers
 * and a single OriginalValue field. GotFocus saves the box's text, Escape or losing focus puts
 * that saved text back, and Return or Tab sends the box's Tag and text, along with the stage,
 * gain, response and topology, to the inherited OnElementValueChanged together with the
 * ElementChanged subscribers.
 */
using System;
using System.Windows;
using System.Windows.Controls;

using FilterPro.Common;
using FilterProDT.Resources;

namespace FilterProDT.CustomControls.FilterControls.Highpass
{
    /// <summary>
    /// Interaction logic for Highpass_2Pole_SK_NonUnityGain.xaml
    /// </summary>
    public partial class Highpass_2Pole_SK_NonUnityGain : FilterStage, ITwoPoleSK, IOnePoleUnityGain
    {
        // UIFilterDataChanged.ElemntValueChanged Event code
        private EventHandler<DataEventArgs<UIFilterDataChanged>> elementChanged;
        /// <summary>
        /// The event has explicit accessors over a private delegate field so that KeyUp can pass
        /// the field itself, holding every current subscriber, to OnElementValueChanged.
        /// </summary>
        public event EventHandler<DataEventArgs<UIFilterDataChanged>> ElementChanged
        {
            add { elementChanged += value; }
            remove { elementChanged -= value; }
        }

        /// <summary>
        /// R1 value
        /// </summary>
        public string R1
        {
            // Component properties read and write the text box directly with no trimming, so
            // callers get exactly the text on display, spaces included.
            get { return text_R1.Text; }
            set { text_R1.Text = value; }
        }

        /// <summary>
        /// C1 value
        /// </summary>
        public string C1
        {
            get { return text_C1.Text; }
            set { text_C1.Text = value; }
        }

        /// <summary>
        /// R2 value
        /// </summary>
        public string R2
        {
            get { return text_R2.Text; }
            set { text_R2.Text = value; }
        }

        /// <summary>
        /// C2 value
        /// </summary>
        public string C2
        {
            get { return text_C2.Text; }
            set { text_C2.Text = value; }
        }

        /// <summary>
        /// R3 value
        /// </summary>
        public string R3
        {
            get { return text_R3.Text; }
            set { text_R3.Text = value; }
        }

        /// <summary>
        /// C3 value
        /// </summary>
        public string C3 { get; set; }

        /// <summary>
        /// R4 value
        /// </summary>
        public string R4
        {
            get { return text_R4.Text; }
            set { text_R4.Text = value; }
        }

        /// <summary>
        /// R5 value
        /// </summary>
        public string R5 { get; set; }

        /// <summary>
        /// FilterStage value
        /// </summary>
        public string FilterStage
        {
            // Label-backed properties return the label's Content converted to a string, so they
            // report whatever was last assigned through the setter or by the XAML.
            get { return label_FilterStage.Content.ToString(); }
            set { label_FilterStage.Content = value; }
        }

        /// <summary>
        /// PassbandGain value
        /// </summary>
        public string PassbandGain
        {
            // PassbandGain is editable, and its current text is sent as the gain argument on every
            // commit from any box, not only from the gain box.
            get { return text_PassbandGain.Text; }
            set { text_PassbandGain.Text = value; }
        }

        /// <summary>
        /// Cutoff Frequency
        /// </summary>
        public string NaturalFrequency
        {
            // NaturalFrequency is shown in the cutoff-frequency label.
            get { return label_CutoffFrequency.Content.ToString(); }
            set { label_CutoffFrequency.Content = value; }
        }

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
        /// Q value
        /// </summary>
        public string Q
        {
            get { return label_Q.Content.ToString(); }
            set { label_Q.Content = value; }
        }

        /// <summary>
        /// GBWP value
        /// </summary>
        public string GainBandwidthProduct
        {
            get { return label_GBW.Content.ToString(); }
            set { label_GBW.Content = value; }
        }

        /// <summary>
        /// Passband Bandwidth
        /// </summary>
        public string PassbandBandwidth { get; set; }

        /// <summary>
        /// Vin
        /// </summary>
        public bool isVinVisible
        {
            // The property is write-only. False sets Hidden rather than Collapsed, so the Vin
            // label keeps its space in the layout.
            set
            {
                label_Vin.Visibility =
                    value ? System.Windows.Visibility.Visible : System.Windows.Visibility.Hidden;
            }
        }

        /// <summary>
        /// Vout
        /// </summary>
        public bool isVoutVisible
        {
            set
            {
                label_Vout.Visibility =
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
        public Highpass_2Pole_SK_NonUnityGain()
        {
            // InitializeComponent creates the named boxes, so it must run before any handler below
            // is attached.
            this.InitializeComponent();

            // All seven editable boxes share one OriginalValue, which relies on the old box's
            // LostFocus running before the next box's GotFocus overwrites the field.
            this.text_C1.GotFocus += new RoutedEventHandler(text_Compenent_GotFocus);
            this.text_C2.GotFocus += new RoutedEventHandler(text_Compenent_GotFocus);
            this.text_R1.GotFocus += new RoutedEventHandler(text_Compenent_GotFocus);
            this.text_R2.GotFocus += new RoutedEventHandler(text_Compenent_GotFocus);
            this.text_R3.GotFocus += new RoutedEventHandler(text_Compenent_GotFocus);
            this.text_R4.GotFocus += new RoutedEventHandler(text_Compenent_GotFocus);
            this.text_PassbandGain.GotFocus += new RoutedEventHandler(text_Compenent_GotFocus);
           
            // KeyUp on any of these boxes handles Escape (revert) and Return or Tab (commit).
            this.text_C1.KeyUp += new System.Windows.Input.KeyEventHandler(text_Component_KeyUp);
            this.text_C2.KeyUp += new System.Windows.Input.KeyEventHandler(text_Component_KeyUp);
            this.text_R1.KeyUp += new System.Windows.Input.KeyEventHandler(text_Component_KeyUp);
            this.text_R2.KeyUp += new System.Windows.Input.KeyEventHandler(text_Component_KeyUp);
            this.text_R3.KeyUp += new System.Windows.Input.KeyEventHandler(text_Component_KeyUp);
            this.text_R4.KeyUp += new System.Windows.Input.KeyEventHandler(text_Component_KeyUp);
            this.text_PassbandGain.KeyUp += new System.Windows.Input.KeyEventHandler(text_Component_KeyUp);
           
            // On LostFocus the box shows OriginalValue again, so text typed into it is replaced by
            // the value saved at GotFocus unless OriginalValue was changed in the meantime.
            this.text_C1.LostFocus += new RoutedEventHandler(text_Component_LostFocus);
            this.text_C2.LostFocus += new RoutedEventHandler(text_Component_LostFocus);
            this.text_R1.LostFocus += new RoutedEventHandler(text_Component_LostFocus);
            this.text_R2.LostFocus += new RoutedEventHandler(text_Component_LostFocus);
            this.text_R3.LostFocus += new RoutedEventHandler(text_Component_LostFocus);
            this.text_R4.LostFocus += new RoutedEventHandler(text_Component_LostFocus);
            this.text_PassbandGain.LostFocus += new RoutedEventHandler(text_Component_LostFocus);
        }

        /// <summary>
        /// KeyUp EventHandler
        /// </summary>
        /// <param name="sender">Textbox</param>
        /// <param name="e">KeyEventArgs</param>
        void text_Component_KeyUp(object sender, System.Windows.Input.KeyEventArgs e)
        {
            // Escape restores the text saved at GotFocus and skips the commit path below.
            if (e.Key == System.Windows.Input.Key.Escape)
            {
                ((TextBox)sender).Text = OriginalValue;
                return;
            }
            TextBox tbx = (TextBox)sender;
            // A commit from the gain box is reported under C1's Tag and text, while the edited
            // gain itself travels in the PassbandGain argument.
            if (tbx.Name == text_PassbandGain.Name)
                tbx = text_C1;

            // Any other key is left unhandled, so the text simply changes as typed.
            if (e.Key == System.Windows.Input.Key.Return || e.Key == System.Windows.Input.Key.Tab)
            {
                // The box's Name must contain its Tag. For example, a Tag of "R1" on a box named
                // "text_R1" gives IndexOf = 5 and passes, while a result of -1 throws.
                if (tbx.Name.IndexOf(tbx.Tag.ToString()) < 0)
                    throw new Exception(MessagesResource.EXC_TAG_NAME_COMPONENT_MISMATCH_1 + tbx.Tag.ToString()
                                        + MessagesResource.EXC_TAG_NAME_COMPONENT_MISMATCH_2 + tbx.Name +
                                        MessagesResource.EXC_TAG_NAME_COMPONENT_MISMATCH_3 + this.ToString());

                // The first argument is the Tag, not the box Name. It identifies which component
                // changed.
                if (OnElementValueChanged(tbx.Tag.ToString(), tbx.Text, this.FilterStage, PassbandGain, FilterResponse, FilterTopology, elementChanged))
                {
                    e.Handled = true;
                }

                // The key is marked handled whether OnElementValueChanged returns true or false.
                e.Handled = true;
            }
        }

        /// <summary>
        /// LostFocus EventHanlder
        /// </summary>
        /// <param name="sender">TextBox</param>
        /// <param name="e">RoutedEventArgs</param>
        void text_Component_LostFocus(object sender, System.Windows.RoutedEventArgs e)
        {
            ((TextBox)sender).Text = OriginalValue;
        }

        /// <summary>
        /// GotFocus EventHandler
        /// </summary>
        /// <param name="sender">TextBox</param>
        /// <param name="e">RoutedEventArgs</param>
        void text_Compenent_GotFocus(object sender, System.Windows.RoutedEventArgs e)
        {
            // Saves the entered box's text untrimmed, so Escape or LostFocus restores exactly that
            // string.
            OriginalValue = ((TextBox)sender).Text;
        }
    }
}
