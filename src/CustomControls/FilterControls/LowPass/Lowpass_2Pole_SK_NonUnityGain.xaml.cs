/*
 * Code-behind for a two-pole SK lowpass stage with non-unity gain. It exposes R1 to R4, C1, C2 and
 * the passband gain as text-box values, and the computed results as labels. Every edit follows one
 * cycle: GotFocus saves the text in OriginalValue, and Escape or focus loss restores it. Return or
 * Tab passes the box's Tag and text, with the stage, gain, response, topology and ElementChanged,
 * to OnElementValueChanged. C3, R5 and PassbandBandwidth have no control here and throw
 * NotSupportedException.
 */
using System;
using System.Runtime.Remoting.Contexts;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using FilterPro.Common;
using FilterPro.Common.Mathematics;
using System.Windows.Markup;

namespace FilterProDT.CustomControls.FilterControls.LowPass
{
    /// <summary>
    /// Interaction logic for Lowpass_2Pole_SK_NonUnityGain.xaml
    /// </summary>
    public partial class Lowpass_2Pole_SK_NonUnityGain : FilterStage, ITwoPoleSK, IOnePoleUnityGain
    {
        #region Properties

        /// <summary>
        /// One field serves all seven boxes. It holds the text of the box that most recently
        /// received focus.
        /// </summary>
        public string OriginalValue { get; set; }

        public string R2
        {
            get { return text_R2.Text; }
            set { text_R2.Text = value; }
        }

        public string C2
        {
            get { return text_C2.Text; }
            set { text_C2.Text = value; }
        }

        public string R3
        {
            get { return text_R3.Text; }
            set { text_R3.Text = value; }
        }

        /// <summary>
        /// Any access throws, because this stage has no C3 box; R5 below behaves the same way.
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

        /// <summary>
        /// R4 is backed by a text box on this stage, so it takes part in the focus, Escape and
        /// commit handling wired in the constructor.
        /// </summary>
        public string R4
        {
            get { return text_R4.Text; }
            set { text_R4.Text = value; }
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

        /// <summary>
        /// The event is not raised here. The key handler hands it to OnElementValueChanged, which
        /// decides how subscribers hear about the edit.
        /// </summary>
        public event EventHandler<DataEventArgs<UIFilterDataChanged>> ElementChanged;
        #endregion

        /// <summary>
        /// The same three handlers go on all seven boxes, including R4 and the passband gain. A new
        /// box needs every subscription and a Tag contained in its Name, or pressing Return or Tab
        /// in it throws.
        /// </summary>
        public Lowpass_2Pole_SK_NonUnityGain()
        {
            InitializeComponent();

            text_C1.GotFocus += new RoutedEventHandler(text_Compenent_GotFocus);
            text_C2.GotFocus += new RoutedEventHandler(text_Compenent_GotFocus);
            text_R1.GotFocus += new RoutedEventHandler(text_Compenent_GotFocus);
            text_R2.GotFocus += new RoutedEventHandler(text_Compenent_GotFocus);
            text_R3.GotFocus += new RoutedEventHandler(text_Compenent_GotFocus);
            text_R4.GotFocus += new RoutedEventHandler(text_Compenent_GotFocus);
            text_PassbandGain.GotFocus += new RoutedEventHandler(text_Compenent_GotFocus);

            text_C1.KeyUp += new System.Windows.Input.KeyEventHandler(text_Component_KeyUp);
            text_C2.KeyUp += new System.Windows.Input.KeyEventHandler(text_Component_KeyUp);
            text_R1.KeyUp += new System.Windows.Input.KeyEventHandler(text_Component_KeyUp);
            text_R2.KeyUp += new System.Windows.Input.KeyEventHandler(text_Component_KeyUp);
            text_R3.KeyUp += new System.Windows.Input.KeyEventHandler(text_Component_KeyUp);
            text_R4.KeyUp += new System.Windows.Input.KeyEventHandler(text_Component_KeyUp);
            text_PassbandGain.KeyUp += new System.Windows.Input.KeyEventHandler(text_Component_KeyUp);

            text_C1.LostFocus += new RoutedEventHandler(text_Component_LostFocus);
            text_C2.LostFocus += new RoutedEventHandler(text_Component_LostFocus);
            text_R1.LostFocus += new RoutedEventHandler(text_Component_LostFocus);
            text_R2.LostFocus += new RoutedEventHandler(text_Component_LostFocus);
            text_R3.LostFocus += new RoutedEventHandler(text_Component_LostFocus);
            text_R4.LostFocus += new RoutedEventHandler(text_Component_LostFocus);
            text_PassbandGain.LostFocus += new RoutedEventHandler(text_Component_LostFocus);
        }

       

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
        /// Label-backed getters call ToString on the label's Content, so they throw when that
        /// content is null.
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
        /// On this lowpass stage the natural frequency is held in the cutoff frequency label.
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
        /// This property is write-only. Hidden rather than Collapsed keeps the marker's space in
        /// the layout, so toggling it does not move other elements.
        /// </summary>
        public bool isVinVisible
        {
            set
            {
                label_Vin.Visibility = value ? System.Windows.Visibility.Visible : System.Windows.Visibility.Hidden;
            }
        }

        public bool isVoutVisible
        {
            set
            {
                label_Vout.Visibility = value ? System.Windows.Visibility.Visible : System.Windows.Visibility.Hidden;
            }
        }

        /// <summary>
        /// This stage does not support a passband bandwidth, so both get and set throw. Shared code
        /// working through IOnePoleUnityGain must not touch it for this stage.
        /// </summary>
        public string PassbandBandwidth
        {
            get
            {
                throw new System.NotSupportedException();
            }
            set
            {
                throw new System.NotSupportedException();
            }
        }
        #endregion
        
        #region Event Handlers

        private void text_Component_KeyUp(object sender, System.Windows.Input.KeyEventArgs e)
        {
            // Escape restores the text saved on focus and leaves before any commit takes place.
            if (e.Key == Key.Escape)
            {
                ((TextBox)sender).Text = OriginalValue;
                return;
            }

            TextBox triggerTextBox = (TextBox)sender;

            // An edit of the passband gain is reported under C1's Tag and C1's text, while the new
            // gain travels in the PassbandGain argument. For example, typing 10 in the gain box
            // and pressing Tab sends C1's Tag, C1's current text and a gain of "10".
            if (triggerTextBox.Name == this.text_PassbandGain.Name)
            {
                triggerTextBox = this.text_C1;
            }

            if (e.Key == Key.Return || e.Key == Key.Tab)
            {
                // The Tag must be a substring of the box's Name. For example, Tag R4 in Name
                // text_R4 passes, while a mismatched Tag throws with both names in the message. A
                // null Tag throws on ToString.
                if (triggerTextBox.Name.IndexOf(triggerTextBox.Tag.ToString()) < 0)
                {
                    throw new Exception(FilterProDT.Resources.MessagesResource.EXC_TAG_NAME_COMPONENT_MISMATCH_1
                                                + triggerTextBox.Tag.ToString()
                                                + FilterProDT.Resources.MessagesResource.EXC_TAG_NAME_COMPONENT_MISMATCH_2
                                                + triggerTextBox.Name
                                                + FilterProDT.Resources.MessagesResource.EXC_TAG_NAME_COMPONENT_MISMATCH_3
                                                + this.ToString());
                }
                
                // Both outcomes of OnElementValueChanged mark the key handled, so it does not
                // bubble past this control.
                if (OnElementValueChanged(triggerTextBox.Tag.ToString(), triggerTextBox.Text,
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
        /// Focus loss always restores the saved text, so typing that was not committed with Return
        /// or Tab is discarded.
        /// </summary>
        private void text_Component_LostFocus(object sender, RoutedEventArgs e)
        {
            ((TextBox)sender).Text = OriginalValue;
        }

        /// <summary>
        /// Saves the box's text before editing, so that Escape and focus loss have a value to put
        /// back.
        /// </summary>
        private void text_Compenent_GotFocus(object sender, RoutedEventArgs e)
        {
            OriginalValue = ((TextBox)sender).Text;
        }

        #endregion

       
    }

    
}
