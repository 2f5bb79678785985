/*
 * Provides the editing surface for one unity-gain Sallen-Key highpass stage of two poles. It
 * offers text boxes for R1, R2, C1, C2 and the passband gain, plus labels that show the stage's
 * computed figures. Properties read and write those controls directly, and R3, C3, R4, R5 and
 * PassbandBandwidth throw NotSupportedException. A box's text is saved to OriginalValue when it
 * gains focus. Return or Tab then reports the edit through OnElementValueChanged to ElementChanged
 * subscribers, while Escape or losing focus restores the saved text.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using FilterPro.Common;

namespace FilterProDT.CustomControls.FilterControls.Highpass
{
    /// <summary>
    /// Interaction logic for Highpass_2Pole_SK_UnityGain.xaml
    /// </summary>
    public partial class Highpass_2Pole_SK_UnityGain : FilterStage, ITwoPoleSK, IOnePoleUnityGain
    {
        #region ctor

        /// <summary>
        /// The base constructor runs first, then InitializeComponent creates the named controls.
        /// The handler wiring below depends on those fields, so it cannot move above this call.
        /// </summary>
        public Highpass_2Pole_SK_UnityGain() : base()
        {
            InitializeComponent();

            // Five boxes are wired, one per editable value; this stage has no C3 box. The same
            // GotFocus, KeyUp and LostFocus handlers serve every box, so behaviour is identical
            // across them.
            text_C1.GotFocus += new RoutedEventHandler(text_Compenent_GotFocus);
            text_C2.GotFocus += new RoutedEventHandler(text_Compenent_GotFocus);
            text_R1.GotFocus += new RoutedEventHandler(text_Compenent_GotFocus);
            text_R2.GotFocus += new RoutedEventHandler(text_Compenent_GotFocus);
            text_PassbandGain.GotFocus += new RoutedEventHandler(text_Compenent_GotFocus);

            text_C1.KeyUp += new KeyEventHandler(text_Component_KeyUp);
            text_R1.KeyUp += new KeyEventHandler(text_Component_KeyUp);
            text_R2.KeyUp += new KeyEventHandler(text_Component_KeyUp);
            text_C2.KeyUp += new KeyEventHandler(text_Component_KeyUp);
            text_PassbandGain.KeyUp += new KeyEventHandler(text_Component_KeyUp);

            text_C1.LostFocus += new RoutedEventHandler(text_Component_LostFocus);
            text_R1.LostFocus += new RoutedEventHandler(text_Component_LostFocus);
            text_R2.LostFocus += new RoutedEventHandler(text_Component_LostFocus);
            text_C2.LostFocus += new RoutedEventHandler(text_Component_LostFocus);
            text_PassbandGain.LostFocus += new RoutedEventHandler(text_Component_LostFocus);         
        }

        #endregion

        #region ctrls properties
        /// <summary>
        /// Plain text pass-through; values are neither parsed nor validated at this level.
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
                throw new NotSupportedException();
            }
            set
            {
                throw new NotSupportedException();
            }
        }

        /// <summary>
        /// Unlike the multiple-feedback stage, this topology has no third capacitor, so C3 throws
        /// here along with R3, R4 and R5.
        /// </summary>
        public string C3
        {
            get
            {
                throw new NotSupportedException();
            }
            set
            {
                throw new NotSupportedException();
            }
        }

        public string R4
        {
            get
            {
                throw new NotSupportedException();
            }
            set
            {
                throw new NotSupportedException();
            }
        }

        public string R5
        {
            get
            {
                throw new NotSupportedException();
            }
            set
            {
                throw new NotSupportedException();
            }
        }

        #region event handlers
        /// <summary>
        /// A private event backs the public one so its delegate list can be passed to
        /// OnElementValueChanged. += and -= accept null, so the first add and removing an absent
        /// handler need no checks.
        /// </summary>
        private event EventHandler<DataEventArgs<UIFilterDataChanged>> elementChanged;
        /// <summary>
        /// Handlers land in the private elementChanged list, which is handed to
        /// OnElementValueChanged when the user commits a value.
        /// </summary>
        public event EventHandler<DataEventArgs<UIFilterDataChanged>> ElementChanged
        {
            add { elementChanged += value; }
            remove { elementChanged -= value; }
        }
        #endregion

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
        /// Reads Label.Content through ToString, so the label needs content before the getter is
        /// called. The frequency, response, topology, Q and GBW properties work the same way.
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
        /// Included in every OnElementValueChanged call, whichever component was edited.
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

        /// <summary>
        /// Reads and writes the cutoff-frequency label.
        /// </summary>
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
        /// Set-only. Hidden keeps the label's space in the layout, so switching it off does not
        /// move neighbouring elements.
        /// </summary>
        public bool isVinVisible
        {
            set
            {
                if (value)
                {
                    label_Vin.Visibility = Visibility.Visible;
                }
                else
                {
                    label_Vin.Visibility = Visibility.Hidden;
                }
            }
        }

        public bool isVoutVisible
        {
            set
            {
                if (value)
                {
                    label_Vout.Visibility = Visibility.Visible;
                }
                else
                {
                    label_Vout.Visibility = Visibility.Hidden;
                }

            }
        }

        public string PassbandBandwidth
        {
            get
            {
                throw new NotSupportedException();
            }
            set
            {
                throw new NotSupportedException();
            }
        }

        #endregion ctrls properties

        /// <summary>
        /// Text captured when a box gained focus. It is shared by all five boxes, which works
        /// because only the focused box uses it.
        /// </summary>
        public string OriginalValue { get; set; }

        #region event handlers

        /// <summary>
        /// Escape, then Return or Tab, are the only keys acted on. Other keystrokes simply edit the
        /// text, which is discarded on LostFocus unless it was committed first.
        /// </summary>
        void text_Component_KeyUp(object sender, KeyEventArgs e)
        {
            //** Restore the old value, if the user pressed <ESC>
            if (e.Key == Key.Escape)
            {
                ((TextBox)sender).Text = this.OriginalValue;
                return;
            }

            TextBox tbSender = (TextBox)sender;

            // if it is the passband gain textbox, casuse c1 to be updated instead.
            if (tbSender.Name == text_PassbandGain.Name)
            {
                // When the passband gain box is the sender, the reported tag and text switch to
                // text_C1's. The gain still travels in its own argument via this.PassbandGain.
                tbSender = text_C1;
            }

            if (e.Key == Key.Return || e.Key == Key.Tab)
            {
                //** Sanity Check wheather the name of the component is actually matching tag name of the component

                if (tbSender.Name.IndexOf(tbSender.Tag.ToString()) < 0)
                {
                    // Checks that the box name contains its Tag string; for example, Tag R2 on
                    // text_R2 passes, but Tag C1 on text_R2 throws. App's dispatcher handler
                    // catches the throw, displays the message and logs it.
                    throw new Exception(FilterProDT.Resources.MessagesResource.EXC_TAG_NAME_COMPONENT_MISMATCH_1 + tbSender.Tag.ToString() + FilterProDT.Resources.MessagesResource.EXC_TAG_NAME_COMPONENT_MISMATCH_2 + tbSender.Name + FilterProDT.Resources.MessagesResource.EXC_TAG_NAME_COMPONENT_MISMATCH_3 + this.ToString());
                }

                // Passes the tag, new text and the stage's identifying fields. The last argument
                // is the private subscriber list, which is null if no one has subscribed.
                OnElementValueChanged(tbSender.Tag.ToString(), tbSender.Text, this.FilterStage, this.PassbandGain, this.FilterResponse, this.FilterTopology, this.elementChanged);

                //** Set Handled to true to prevent bubbling the event
                e.Handled = true;
            }

        }

        /// <summary>
        /// Restores OriginalValue on every focus loss, so a committed edit still leaves the box
        /// showing the text it had on focus.
        /// </summary>
        void text_Component_LostFocus(object sender, RoutedEventArgs e)
        {
            //** Restore the value
            ((TextBox)sender).Text = this.OriginalValue;
        }

        /// <summary>
        /// Captures the text before any KeyUp can occur in this box, so the restore paths never
        /// lack a saved value.
        /// </summary>
        void text_Compenent_GotFocus(object sender, RoutedEventArgs e)
        {
            this.OriginalValue = ((TextBox)sender).Text;
        }

        #endregion
    }
}
