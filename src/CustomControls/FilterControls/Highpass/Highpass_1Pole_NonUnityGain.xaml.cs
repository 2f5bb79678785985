/*
 * A WPF user control that edits one single-pole high-pass filter stage with non-unity gain. It
 * exposes its text boxes and labels as string properties. Each text box's text is recorded on
 * focus and restored on Escape or loss of focus. Return or Tab sends the stage's values through
 * OnElementValueChanged, along with the private delegate behind ElementChanged.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using FilterPro.Common; 
using FilterProDT.Resources;

namespace FilterProDT.CustomControls.FilterControls.Highpass
{
    /// <summary>
    /// Interaction logic for Highpass_1Pole_NonUnityGain.xaml
    /// </summary>
    public partial class Highpass_1Pole_NonUnityGain : FilterStage, IOnePoleNonUnityGain
    {
        #region EventHandlers Declaration

        /// <summary>
        /// The private backing delegate lets the explicit ElementChanged accessors forward
        /// subscriptions here, and lets the key handler pass the current subscriber list as a value
        /// into OnElementValueChanged.
        /// </summary>
        private event EventHandler<DataEventArgs<UIFilterDataChanged>> elementChanged;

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

        #endregion EventHandlers Declaration

        #region Constructor

        /// <summary>
        /// InitializeComponent must run first, because the text_* fields are only assigned when the
        /// XAML loads. The same three handlers serve all five text boxes and use the sender to tell
        /// which box fired.
        /// </summary>
        public Highpass_1Pole_NonUnityGain()
        {
            InitializeComponent();

            //attach event handler to each textbox
            text_C1.GotFocus += new RoutedEventHandler(text_Compenent_GotFocus);
            text_R1.GotFocus += new RoutedEventHandler(text_Compenent_GotFocus);
            text_R2.GotFocus += new RoutedEventHandler(text_Compenent_GotFocus);
            text_R3.GotFocus += new RoutedEventHandler(text_Compenent_GotFocus);
            text_PassbandGain.GotFocus += new RoutedEventHandler(text_Compenent_GotFocus);

            text_C1.KeyUp += new System.Windows.Input.KeyEventHandler(text_Component_KeyUp);
            text_R1.KeyUp += new System.Windows.Input.KeyEventHandler(text_Component_KeyUp);
            text_R2.KeyUp += new System.Windows.Input.KeyEventHandler(text_Component_KeyUp);
            text_R3.KeyUp += new System.Windows.Input.KeyEventHandler(text_Component_KeyUp);
            text_PassbandGain.KeyUp += new System.Windows.Input.KeyEventHandler(text_Component_KeyUp);

            text_C1.LostFocus += new RoutedEventHandler(text_Component_LostFocus);
            text_R1.LostFocus += new RoutedEventHandler(text_Component_LostFocus);
            text_R2.LostFocus += new RoutedEventHandler(text_Component_LostFocus);
            text_R3.LostFocus += new RoutedEventHandler(text_Component_LostFocus);
            text_PassbandGain.LostFocus += new RoutedEventHandler(text_Component_LostFocus);
        }

        #endregion Constructor

        #region Properties

        /// <summary>
        /// The component properties pass straight through to the Text of the matching text box,
        /// with no parsing or validation.
        /// </summary>
        public string R2
        {
            get { return text_R2.Text; }
            set { text_R2.Text = value; }
        }

        public string R3
        {
            get { return text_R3.Text; }
            set { text_R3.Text = value; }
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
        /// The label-backed properties read Content.ToString(), so they expect the label to already
        /// have content; a label whose Content is null makes the getter throw.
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
        /// A false value uses Hidden rather than Collapsed, so the Vin label still takes up its
        /// layout space and neighbouring elements do not shift.
        /// </summary>
        public bool isVinVisible
        {
            set
            {
                if (value == true)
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
                if (value == true)
                {
                    label_Vout.Visibility = Visibility.Visible;
                }
                else
                {
                    label_Vout.Visibility = Visibility.Hidden;
                }
            }
        }
        #endregion Properties

        public string PassbandBandwidth
        {
            get
            {
                throw new NotImplementedException();
            }
            set
            {
                throw new NotImplementedException();
            }
        }

        #region textbox events

        /// <summary>
        /// This holds the text captured when a box last gained focus. It is shared by all five
        /// boxes, and only one box can have focus at a time.
        /// </summary>
        public string OriginalValue { get; set; }

        /// <summary>
        /// Escape puts back the captured text and returns before any other check, so nothing is
        /// sent for that key.
        /// </summary>
        private void text_Component_KeyUp(object sender, KeyEventArgs e)
        {
            //we dont want any interaction with the underlying(FilterProAnalysis) tool when the 'Escape' key is clicked
            if (e.Key == Key.Escape)
            {
                ((TextBox)sender).Text = this.OriginalValue;
                return;
            }

            // The sender is cast without a check, so this handler must only be attached to TextBox
            // instances.
            TextBox txtSender = (TextBox)sender;

            //we should find textbox 'text_C1' from 'text_PassbnadGain'
            //we should perform next steps with 'text_C1' textbox
            if (txtSender.Name == text_PassbandGain.Name)
            {
                // A gain edit is sent under C1's Tag and text. The new gain still arrives through
                // the PassbandGain argument, because that property reads text_PassbandGain
                // directly.
                txtSender = text_C1;
            }

            if (e.Key == Key.Return || e.Key == Key.Tab)
            {
                // The Tag must occur within the box's Name. For example, a box named text_R1
                // tagged R1 gives IndexOf 5, which passes. Any mismatch throws instead of sending
                // the value.
                if (txtSender.Name.IndexOf(txtSender.Tag.ToString()) >= 0)
                {
                    // The values are the Tag as the component key, the box's text, and the stage,
                    // gain, response and topology label strings.
                    if ((OnElementValueChanged(txtSender.Tag.ToString(), txtSender.Text, this.FilterStage, PassbandGain, FilterResponse, FilterTopology, elementChanged)))
                    {
                        e.Handled = true;
                        return;
                    }
                    else
                    {
                        // Whatever OnElementValueChanged returns, the key is marked handled, so
                        // Return or Tab is not processed any further by WPF.
                        e.Handled = true;
                    }
                }
                else
                {
                    // The message is put together from three resource fragments around the Tag,
                    // the Name and this control's ToString().
                    throw new Exception(MessagesResource.EXC_TAG_NAME_COMPONENT_MISMATCH_1 + txtSender.Tag.ToString() +
                        MessagesResource.EXC_TAG_NAME_COMPONENT_MISMATCH_2 + txtSender.Name +
                        MessagesResource.EXC_TAG_NAME_COMPONENT_MISMATCH_3 + this.ToString());
                }
            }
        }

        /// <summary>
        /// Leaving a box always puts back the text captured at focus time, so an edit that was
        /// typed but not handled on Return or Tab is dropped.
        /// </summary>
        private void text_Component_LostFocus(object sender, RoutedEventArgs e)
        {
            ((TextBox)sender).Text = this.OriginalValue;
        }

        /// <summary>
        /// This runs before any KeyUp in the same box, which sets the value that Escape and
        /// LostFocus later restore.
        /// </summary>
        private void text_Compenent_GotFocus(object sender, RoutedEventArgs e)
        {
            this.OriginalValue = ((TextBox)sender).Text;
        }
        
        #endregion textbox events
    }
}
