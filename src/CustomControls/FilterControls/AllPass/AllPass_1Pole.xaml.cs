/*
 * Presents a one-pole all-pass filter stage as a WPF control. Its component values (C1, R1, R2, R3
 * and passband gain) are edited in text boxes, and other stage values are shown in labels. The
 * constructor wires every box to three shared handlers. GotFocus saves the box's text in
 * OriginalValue, and LostFocus puts that text back. KeyUp restores the saved text on Escape, or on
 * Return or Tab reports the edit through the inherited OnElementValueChanged. ElementChanged
 * subscribers are kept in one delegate field that is handed over with each report, and the string
 * properties read and write the named controls directly.
 */
#region Using directives
using System;
using FilterPro.Common;

using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
#endregion

namespace FilterProDT.CustomControls.FilterControls.AllPass
{
    /// <summary>
    /// Interaction logic for AllPass_1Pole.xaml
    /// </summary>    
    public partial class AllPass_1Pole : FilterStage, IOnePoleNonUnityGain, IOnePoleUnityGain
    {
        #region Events

        /// <summary>
        /// Subscriber list behind ElementChanged. It is never invoked in this class; it is passed
        /// to the inherited OnElementValueChanged on each Return or Tab edit.
        /// </summary>
        private EventHandler<DataEventArgs<UIFilterDataChanged>> elementChanged;

        #endregion
        #region Properties
        /// <summary>
        /// Text of the box that last received focus. One field serves all five boxes, since only
        /// one of them holds keyboard focus at a time.
        /// </summary>
        public string OriginalValue { get; set; }
        #endregion
        #region Private Methods
        /// <summary>
        /// Shared KeyUp handler for every editable box. Escape reverts the box. Return or Tab
        /// reports the edit. Any other key leaves the typed text as it is and reports nothing.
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
                // An edit in the passband gain box is reported with the tag and text of text_C1
                // instead. The gain itself still travels separately as PassbandGain.
                if (tb.Name == text_PassbandGain.Name)
                {
                    tb = text_C1;
                }
                if ((e.Key == Key.Return) || (e.Key == Key.Tab))
                {
                    // The Tag must be set and must appear inside the box's Name. For example, Name
                    // "text_R2" with Tag "R2" gives IndexOf 5 and passes, while Tag "C1" gives -1
                    // and throws.
                    if (tb.Name.IndexOf(tb.Tag.ToString()) < 0)
                    {
                        throw new Exception(FilterProDT.Resources.MessagesResource.EXC_TAG_NAME_COMPONENT_MISMATCH_1 +
                            tb.Tag.ToString() + FilterProDT.Resources.MessagesResource.EXC_TAG_NAME_COMPONENT_MISMATCH_2 +
                            tb.Name + FilterProDT.Resources.MessagesResource.EXC_TAG_NAME_COMPONENT_MISMATCH_3 + this.ToString());
                    }

                    // Both branches set Handled, so the result of OnElementValueChanged does not
                    // change how the key is treated here.
                    if (OnElementValueChanged(tb.Tag.ToString(), tb.Text, this.FilterStage, this.PassbandGain, this.FilterResponse, this.FilterTopology,elementChanged))
                    {
                        e.Handled = true;
                    }
                    else
                        e.Handled = true;
                }
            }
        }

        /// <summary>
        /// Leaving a box replaces whatever was typed since it gained focus with the text saved by
        /// the GotFocus handler.
        /// </summary>
        private void text_Component_LostFocus(object sender, RoutedEventArgs e)
        {
            ((TextBox)sender).Text = OriginalValue;
        }

        /// <summary>
        /// Takes the snapshot before any typing, so Escape and LostFocus have a value to restore.
        /// </summary>
        private void text_Compenent_GotFocus(object sender, RoutedEventArgs e)
        {
            OriginalValue = ((TextBox)sender).Text;
        }
        #endregion
        #region Constructor
        public AllPass_1Pole()
        {
            // InitializeComponent creates the named controls from the XAML, so it must run before
            // the handler wiring below touches them.
            InitializeComponent();

            // Every box gets the same three handlers. A box left out of any of these lists loses
            // revert or reporting.
            this.text_C1.GotFocus += new RoutedEventHandler(text_Compenent_GotFocus);
            this.text_R1.GotFocus += new RoutedEventHandler(text_Compenent_GotFocus);
            this.text_R2.GotFocus += new RoutedEventHandler(text_Compenent_GotFocus);
            this.text_R3.GotFocus += new RoutedEventHandler(text_Compenent_GotFocus);
            this.text_PassbandGain.GotFocus += new RoutedEventHandler(text_Compenent_GotFocus);

            this.text_C1.KeyUp += new KeyEventHandler(text_Component_KeyUp);
            this.text_R1.KeyUp += new KeyEventHandler(text_Component_KeyUp);
            this.text_R2.KeyUp += new KeyEventHandler(text_Component_KeyUp);
            this.text_R3.KeyUp += new KeyEventHandler(text_Component_KeyUp);
            this.text_PassbandGain.KeyUp += new KeyEventHandler(text_Component_KeyUp);

            this.text_C1.LostFocus += new RoutedEventHandler(text_Component_LostFocus);
            this.text_R1.LostFocus += new RoutedEventHandler(text_Component_LostFocus);
            this.text_R2.LostFocus += new RoutedEventHandler(text_Component_LostFocus);
            this.text_R3.LostFocus += new RoutedEventHandler(text_Component_LostFocus);
            this.text_PassbandGain.LostFocus += new RoutedEventHandler(text_Component_LostFocus);            
        }
        #endregion
        #region Interface Implementation
        /// <summary>
        /// R2 and R3 pass straight through to the text boxes as strings, with no parsing or
        /// validation here.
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

        #region IElementEvents Members

        /// <summary>
        /// Explicit accessors store subscribers in elementChanged, so that delegate can be handed
        /// to the base class.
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
        /// The label-backed getters return Content.ToString(), so the label's Content must be set
        /// before they are read.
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
        /// Reads the gain box as typed. KeyUp sends this value alongside C1's text whenever the
        /// gain box is committed.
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
        /// Write-only. False uses Hidden, which keeps the label's layout space, rather than
        /// Collapsed.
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
