/*
 * Presents a two-pole multiple-feedback low-pass stage as a WPF control. It edits C1, C2, R1, R2,
 * R3 and passband gain in text boxes, and shows the other stage values in labels. The constructor
 * attaches the same three handlers to each of the six boxes. Focus saves a box's text, leaving
 * puts that text back, Escape restores it, and Return or Tab passes the tag, text and stage labels
 * to the inherited OnElementValueChanged together with the ElementChanged subscribers. C3, R4, R5
 * and PassbandBandwidth are plain auto-properties with no control behind them.
 */
#region Using directives
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using FilterPro.Common;

#endregion

namespace FilterProDT.CustomControls.FilterControls.LowPass
{
    /// <summary>
    /// Interaction logic for Lowpass_2Pole_MFB.xaml
    /// </summary>
    public partial class Lowpass_2Pole_MFB : FilterStage, ITwoPoleMFB, IOnePoleUnityGain
    {        
        #region Events

        /// <summary>
        /// Delegate that collects ElementChanged subscribers. It is not invoked directly; KeyUp
        /// passes it to OnElementValueChanged.
        /// </summary>
        private EventHandler<DataEventArgs<UIFilterDataChanged>> elementChanged;

        #endregion
        #region Properties
        /// <summary>
        /// Snapshot of the focused box's text. It is shared by all six boxes and overwritten each
        /// time any of them gains focus.
        /// </summary>
        public string OriginalValue { get; set; }
        #endregion
        #region Private Methods
        /// <summary>
        /// One handler serves all six boxes. Only Escape, Return and Tab have an effect; other keys
        /// just leave the typed text in place.
        /// </summary>
        private void text_Component_KeyUp(object sender, KeyEventArgs e)
        {
            if (e.Key == Key.Escape)
            {
                ((TextBox)sender).Text = OriginalValue;
            }
            else
            {
                TextBox tb = (TextBox)sender;
                // Commits from the passband gain box are redirected to text_C1, so its tag and
                // text are what gets reported, with the gain sent separately.
                if (tb.Name == text_PassbandGain.Name)
                {
                    tb = text_C1;
                }
                if ((e.Key == Key.Return) || (e.Key == Key.Tab))
                {
                    // Guards the naming rule that the Tag text must occur inside the box Name.
                    // Name "text_C2" with Tag "C2" finds it at index 5, while a Tag of "R1"
                    // returns -1 and throws. A box with no Tag cannot get past this line.
                    if (tb.Name.IndexOf(tb.Tag.ToString()) < 0)
                    {
                        throw new Exception(FilterProDT.Resources.MessagesResource.EXC_TAG_NAME_COMPONENT_MISMATCH_1 +
                            tb.Tag.ToString() + FilterProDT.Resources.MessagesResource.EXC_TAG_NAME_COMPONENT_MISMATCH_2 +
                            tb.Name + FilterProDT.Resources.MessagesResource.EXC_TAG_NAME_COMPONENT_MISMATCH_3 + this.ToString());
                    }

                    // Handled ends up true whether OnElementValueChanged returns true or false.
                    if (OnElementValueChanged(tb.Tag.ToString(), tb.Text, this.FilterStage, this.PassbandGain, this.FilterResponse, this.FilterTopology, elementChanged))
                    {
                        e.Handled = true;
                    }
                    else
                        e.Handled = true;
                }
            }
        }

        /// <summary>
        /// On leaving a box its text reverts to the snapshot from GotFocus, so typed text does not
        /// stay in the box after focus moves.
        /// </summary>
        private void text_Component_LostFocus(object sender, RoutedEventArgs e)
        {
            ((TextBox)sender).Text = OriginalValue;
        }

        /// <summary>
        /// Records the current text before the user types, giving Escape and LostFocus their
        /// restore value.
        /// </summary>
        private void text_Compenent_GotFocus(object sender, RoutedEventArgs e)
        {
            OriginalValue = ((TextBox)sender).Text;
        }
        #endregion
        #region Constructor
        public Lowpass_2Pole_MFB()
        {
            // The text_ and label_ fields come from the XAML via InitializeComponent and are not
            // available to the wiring below until it has run.
            InitializeComponent();

            // Each of the six boxes needs all three subscriptions. A box missing from one list
            // would skip the snapshot, the commit or the revert.
            this.text_C1.GotFocus += new RoutedEventHandler(text_Compenent_GotFocus);
            this.text_C2.GotFocus += new RoutedEventHandler(text_Compenent_GotFocus);
            this.text_R1.GotFocus += new RoutedEventHandler(text_Compenent_GotFocus);
            this.text_R2.GotFocus += new RoutedEventHandler(text_Compenent_GotFocus);
            this.text_R3.GotFocus += new RoutedEventHandler(text_Compenent_GotFocus);
            this.text_PassbandGain.GotFocus += new RoutedEventHandler(text_Compenent_GotFocus);

            this.text_C1.KeyUp += new KeyEventHandler(text_Component_KeyUp);
            this.text_C2.KeyUp += new KeyEventHandler(text_Component_KeyUp);
            this.text_R1.KeyUp += new KeyEventHandler(text_Component_KeyUp);
            this.text_R2.KeyUp += new KeyEventHandler(text_Component_KeyUp);
            this.text_R3.KeyUp += new KeyEventHandler(text_Component_KeyUp);
            this.text_PassbandGain.KeyUp += new KeyEventHandler(text_Component_KeyUp);

            this.text_C1.LostFocus += new RoutedEventHandler(text_Component_LostFocus);
            this.text_C2.LostFocus += new RoutedEventHandler(text_Component_LostFocus);
            this.text_R1.LostFocus += new RoutedEventHandler(text_Component_LostFocus);
            this.text_R2.LostFocus += new RoutedEventHandler(text_Component_LostFocus);
            this.text_R3.LostFocus += new RoutedEventHandler(text_Component_LostFocus);
            this.text_PassbandGain.LostFocus += new RoutedEventHandler(text_Component_LostFocus);                
        }
        #endregion
        #region Interface Implementation
        /// <summary>
        /// R2, C2 and R3 map directly onto their text boxes, so reading returns whatever text is
        /// currently shown, committed or not.
        /// </summary>
        public string R2
        {
            get
            {
                return text_R2.Text;
            }
            set
            {
                text_R2.Text = value;
            }
        }
        public string C2
        {
            get
            {
                return text_C2.Text;
            }
            set
            {
                text_C2.Text = value;
            }
        }
        public string R3
        {
            get
            {
                return text_R3.Text;
            }
            set
            {
                text_R3.Text = value;
            }
        }
        /// <summary>
        /// These four have no control behind them, so setting them changes nothing on screen and
        /// reading returns only what was last assigned.
        /// </summary>
        public string C3 { get; set; }
        public string R4 { get; set; }
        public string R5 { get; set; }
        public string PassbandBandwidth { get; set; }

        #region IElementEvents Members

        /// <summary>
        /// Custom accessors route subscriptions into elementChanged, the field passed to the base
        /// class when an edit is committed.
        /// </summary>
        public event EventHandler<DataEventArgs<UIFilterDataChanged>> ElementChanged
        {
            add
            {
                elementChanged += value;
            }
            remove
            {
                elementChanged -= value;
            }
        }

        #endregion

        #region IOnePoleUnityGain Members

        public string R1
        {
            get
            {
                return text_R1.Text;
            }
            set
            {
                text_R1.Text = value;
            }
        }

        public string C1
        {
            get
            {
                return text_C1.Text;
            }
            set
            {
                text_C1.Text = value;
            }
        }

        /// <summary>
        /// Label-backed getters call Content.ToString(), so each label needs Content before its
        /// property is read.
        /// </summary>
        public string FilterStage
        {
            get
            {
                return label_FilterStage.Content.ToString();
            }
            set
            {
                label_FilterStage.Content = value;
            }
        }

        /// <summary>
        /// Returns the raw gain text, which KeyUp forwards with C1's value when the gain box is
        /// committed.
        /// </summary>
        public string PassbandGain
        {
            get
            {
                return text_PassbandGain.Text;
            }
            set
            {
                text_PassbandGain.Text = value;
            }
        }

        public string NaturalFrequency
        {
            get
            {
                return label_CutoffFrequency.Content.ToString();
            }
            set
            {
                label_CutoffFrequency.Content = value;
            }
        }

        public string FilterResponse
        {
            get
            {
                return label_FilterResponse.Content.ToString();
            }
            set
            {
                label_FilterResponse.Content = value;
            }
        }

        public string FilterTopology
        {
            get
            {
                return label_FilterTopology.Content.ToString();
            }
            set
            {
                label_FilterTopology.Content = value;
            }
        }

        public string Q
        {
            get
            {
                return label_Q.Content.ToString();
            }
            set
            {
                label_Q.Content = value;
            }
        }

        public string GainBandwidthProduct
        {
            get
            {
                return label_GBW.Content.ToString();
            }
            set
            {
                label_GBW.Content = value;
            }
        }

        /// <summary>
        /// Only a setter exists. False hides the label but, unlike Collapsed, keeps its space in
        /// the layout.
        /// </summary>
        public bool isVinVisible
        {
            set
            {
                label_Vin.Visibility = value ? Visibility.Visible : Visibility.Hidden;
            }
        }

        public bool isVoutVisible
        {
            set
            {
                label_Vout.Visibility = value ? Visibility.Visible : Visibility.Hidden;
            }
        }

        #endregion
        #endregion
    }
}
