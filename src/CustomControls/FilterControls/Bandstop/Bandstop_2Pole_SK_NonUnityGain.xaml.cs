/*
 * Code-behind for a two-pole bandstop stage editor that shows its parts as text boxes and its
 * computed figures as labels, all exposed as string properties. Nine text boxes (C1 to C3, R1 to
 * R5 and the midband gain) share three handlers. Gaining focus saves the box's text in
 * OriginalValue, and Escape or losing focus writes that saved text back. Enter or Tab hands the
 * edit to the inherited OnElementValueChanged, together with the stage labels and the
 * ElementChanged event. OriginalValue is one slot shared by all nine boxes, so the focus handlers
 * rely on only one box being edited at a time.
 */
namespace FilterProDT.CustomControls.FilterControls.Bandstop
{
    using System;
    using System.Windows;
    using System.Windows.Controls;
    using System.Windows.Input;
    using FilterPro.Common;

    /// <summary>
    /// Interaction logic for Bandstop_2Pole_SK_NonUnityGain.xaml
    /// </summary>
    public partial class Bandstop_2Pole_SK_NonUnityGain : FilterControls.FilterStage, ITwoPoleSK, IOnePoleUnityGain
    {
        /// <summary>
        /// Every component box gets the same three handlers, so a new component box must be added
        /// to all three lists. Its Tag must also be part of its Name, or Enter and Tab throw in
        /// text_Component_KeyUp.
        /// </summary>
        public Bandstop_2Pole_SK_NonUnityGain()
        {
            this.InitializeComponent();

            this.text_C1.GotFocus += this.text_Compenent_GotFocus;
            this.text_C2.GotFocus += this.text_Compenent_GotFocus;
            this.text_C3.GotFocus += this.text_Compenent_GotFocus;
            this.text_R1.GotFocus += this.text_Compenent_GotFocus;
            this.text_R2.GotFocus += this.text_Compenent_GotFocus;
            this.text_R3.GotFocus += this.text_Compenent_GotFocus;
            this.text_R4.GotFocus += this.text_Compenent_GotFocus;
            this.text_R5.GotFocus += this.text_Compenent_GotFocus;
            // The gain box shares the handlers too, but its commits are redirected to C1 in
            // text_Component_KeyUp.
            this.text_MidbandGain.GotFocus += this.text_Compenent_GotFocus;

            this.text_C1.KeyUp += this.text_Component_KeyUp;
            this.text_C2.KeyUp += this.text_Component_KeyUp;
            this.text_C3.KeyUp += this.text_Component_KeyUp;
            this.text_R1.KeyUp += this.text_Component_KeyUp;
            this.text_R2.KeyUp += this.text_Component_KeyUp;
            this.text_R3.KeyUp += this.text_Component_KeyUp;
            this.text_R4.KeyUp += this.text_Component_KeyUp;
            this.text_R5.KeyUp += this.text_Component_KeyUp;
            this.text_MidbandGain.KeyUp += this.text_Component_KeyUp;

            this.text_C1.LostFocus += this.text_Component_LostFocus;
            this.text_C2.LostFocus += this.text_Component_LostFocus;
            this.text_C3.LostFocus += this.text_Component_LostFocus;
            this.text_R1.LostFocus += this.text_Component_LostFocus;
            this.text_R2.LostFocus += this.text_Component_LostFocus;
            this.text_R3.LostFocus += this.text_Component_LostFocus;
            this.text_R4.LostFocus += this.text_Component_LostFocus;
            this.text_R5.LostFocus += this.text_Component_LostFocus;
            this.text_MidbandGain.LostFocus += this.text_Component_LostFocus;
        }
        
        /// <summary>
        /// Gets or sets R2 text.
        /// </summary>
        public string R2
        {
            get
            {
                return this.text_R2.Text;
            }

            set
            {
                this.text_R2.Text = value;
            }
        }

        /// <summary>
        /// Gets or sets C2 text.
        /// </summary>
        public string C2
        {
            get
            {
                return this.text_C2.Text;
            }

            set
            {
                this.text_C2.Text = value;
            }
        }

        /// <summary>
        /// Gets or sets R3 text.
        /// </summary>
        public string R3
        {
            get
            {
                return this.text_R3.Text;
            }

            set
            {
                this.text_R3.Text = value;
            }
        }

        /// <summary>
        /// Gets or sets C3 text.
        /// </summary>
        public string C3
        {
            get
            {
                return this.text_C3.Text;
            }

            set
            {
                this.text_C3.Text = value;
            }
        }

        /// <summary>
        /// Gets or sets R4 text.
        /// </summary>
        public string R4
        {
            get
            {
                return this.text_R4.Text;
            }

            set
            {
                this.text_R4.Text = value;
            }
        }

        /// <summary>
        /// Gets or sets R5 text.
        /// </summary>
        public string R5
        {
            get
            {
                return this.text_R5.Text;
            }

            set
            {
                this.text_R5.Text = value;
            }
        }

        /// <summary>
        /// Event that raised when element value is changed.
        /// </summary>
        public event EventHandler<DataEventArgs<UIFilterDataChanged>> ElementChanged;

        /// <summary>
        /// Gets or sets R1 text.
        /// </summary>
        public string R1
        {
            get
            {
                return this.text_R1.Text;
            }

            set
            {
                this.text_R1.Text = value;
            }
        }

        /// <summary>
        /// Gets or sets C1 text.
        /// </summary>
        public string C1
        {
            get
            {
                return this.text_C1.Text;
            }

            set
            {
                this.text_C1.Text = value;
            }
        }

        /// <summary>
        /// Passed as the stage identifier to OnElementValueChanged whenever a component is
        /// committed.
        /// </summary>
        public string FilterStage
        {
            get
            {
                // Content is read through ToString, so it must be non-null before any of these
                // label-backed getters is read.
                return this.label_FilterStage.Content.ToString();
            }

            set
            {
                this.label_FilterStage.Content = value;
            }
        }

        /// <summary>
        /// Backed by the midband-gain box rather than a label, and its text travels with every
        /// committed edit, including edits to the other components.
        /// </summary>
        public string PassbandGain
        {
            get
            {
                return this.text_MidbandGain.Text;
            }

            set
            {
                this.text_MidbandGain.Text = value;
            }
        }
        
        /// <summary>
        /// The natural frequency is shown in the center-frequency label.
        /// </summary>
        public string NaturalFrequency
        {
            get
            {
                return this.label_CenterFrequency.Content.ToString();
            }

            set
            {
                this.label_CenterFrequency.Content = value;
            }
        }

        public string FilterResponse
        {
            get
            {
                return this.label_FilterResponse.Content.ToString();
            }

            set
            {
                this.label_FilterResponse.Content = value;
            }
        }

        public string FilterTopology
        {
            get
            {
                return this.label_FilterTopology.Content.ToString();
            }

            set
            {
                this.label_FilterTopology.Content = value;
            }
        }

        public string Q
        {
            get
            {
                return this.label_Q.Content.ToString();
            }

            set
            {
                this.label_Q.Content = value;
            }
        }

        public string GainBandwidthProduct
        {
            get
            {
                return this.label_GBW.Content.ToString();
            }

            set
            {
                this.label_GBW.Content = value;
            }
        }

        /// <summary>
        /// Write-only; false sets the label to Hidden rather than Collapsed, so it keeps its layout
        /// space.
        /// </summary>
        public bool isVinVisible
        {
            set
            {
                this.label_Vin.Visibility = value ? Visibility.Visible : Visibility.Hidden;
            }
        }

        public bool isVoutVisible
        {
            set
            {
                this.label_Vout.Visibility = value ? Visibility.Visible : Visibility.Hidden;
            }
        }

        public string PassbandBandwidth
        {
            get
            {
                return this.label_PassbandBandwidth.Content.ToString();
            }

            set
            {
                label_PassbandBandwidth.Content = value;
            }
        }

        /// <summary>
        /// Holds the text of whichever box last gained focus; Escape and LostFocus restore from it,
        /// and each GotFocus overwrites it.
        /// </summary>
        public string OriginalValue { get; set; }
        
        /// <summary>
        /// Handles keys released in any component box: Escape reverts, Enter or Tab commits, and
        /// any other key does nothing here.
        /// </summary>
        private void text_Component_KeyUp(object sender, KeyEventArgs e)
        {
            // Escape puts back the text saved on focus and returns before the commit path, so
            // nothing is reported.
            if (e.Key == Key.Escape)
            {
                (sender as TextBox).Text = this.OriginalValue;
                return;
            }

            TextBox currentTextBox = sender as TextBox;
            
            // An edit to the midband gain is reported as a C1 change, because the Tag and text
            // sent come from text_C1, while the new gain reaches the handler through PassbandGain.
            if (currentTextBox.Name == text_MidbandGain.Name)
            {
                currentTextBox = this.text_C1;
            }

            if (e.Key == Key.Return || e.Key == Key.Tab)
            {
                // Tag names the component sent to the handler and must be a substring of the box's
                // Name, for example Tag "R3" in text_R3. Otherwise an exception is thrown whose
                // message names the tag, the box and this control.
                if (currentTextBox.Name.IndexOf(currentTextBox.Tag.ToString()) < 0)
                {
                    throw new Exception(FilterProDT.Resources.MessagesResource.EXC_TAG_NAME_COMPONENT_MISMATCH_1 + currentTextBox.Tag.ToString()
                        + FilterProDT.Resources.MessagesResource.EXC_TAG_NAME_COMPONENT_MISMATCH_2 + currentTextBox.Name
                        + FilterProDT.Resources.MessagesResource.EXC_TAG_NAME_COMPONENT_MISMATCH_3 + this.ToString());
                }

                // OnElementValueChanged receives the component name, its text, the stage, gain,
                // response and topology texts and the ElementChanged event; the key is marked
                // handled whichever value it returns.
                if (this.OnElementValueChanged(
                    currentTextBox.Tag.ToString(),
                    currentTextBox.Text,
                    this.FilterStage,
                    this.PassbandGain,
                    this.FilterResponse,
                    this.FilterTopology,
                    ElementChanged))
                {
                    e.Handled = true;
                }
                else
                {
                    e.Handled = true;
                }
            }
        }

        /// <summary>
        /// Losing focus writes OriginalValue back into the box, discarding whatever text it holds
        /// at that moment.
        /// </summary>
        private void text_Component_LostFocus(object sender, RoutedEventArgs e)
        {
            (sender as TextBox).Text = this.OriginalValue;
        }

        /// <summary>
        /// Captures the box's text on entry, which is the value Escape and LostFocus restore.
        /// </summary>
        private void text_Compenent_GotFocus(object sender, RoutedEventArgs e)
        {
            this.OriginalValue = (sender as TextBox).Text;
        }
    }
}
