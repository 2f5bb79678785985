/*
 * Code-behind for a two-pole MFB bandpass stage. It maps R1 to R3, C1, C2 and the midband gain
 * onto text boxes, and the computed results onto labels. Focusing a box saves its text in
 * OriginalValue, and Escape or losing focus writes that text back. Return or Tab reports the edit
 * through OnElementValueChanged, together with the stage name, gain, response, topology and the
 * ElementChanged event. C3, R4 and R5 have no text box here and throw NotSupportedException.
 */
using System;
using System.Runtime.Remoting.Contexts;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Markup;
using FilterPro.Common;
using FilterPro.Common.Mathematics;

namespace FilterProDT.CustomControls.FilterControls.Bandpass
{
    /// <summary>
    /// Interaction logic for Bandpass_2Pole_MFB.xaml
    /// </summary>
    public partial class Bandpass_2Pole_MFB : FilterStage, ITwoPoleMFB, IOnePoleUnityGain
    {
        /// <summary>
        /// All six boxes share this field. It holds the text of whichever box last got focus, which
        /// is enough because only one box is focused at a time.
        /// </summary>
        public string OriginalValue { get; set; }

        #region ITwoPoleMFB Members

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
        /// This stage has no C3 box, so any get or set throws NotSupportedException, and R4 and R5
        /// below behave the same way. Callers going through ITwoPoleMFB must not touch them on this
        /// stage.
        /// </summary>
        public string C3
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

        public string R4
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

        public string R5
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

        /// <summary>
        /// The event is never raised in this class. The key handler passes it to
        /// OnElementValueChanged, which decides whether and how subscribers are notified.
        /// </summary>
        public event EventHandler<DataEventArgs<UIFilterDataChanged>> ElementChanged;
        #endregion

        /// <summary>
        /// Each editable box gets the same three handlers. A box added to the XAML needs all three
        /// subscriptions and a Tag that appears in its Name, or pressing Return or Tab in it will
        /// throw.
        /// </summary>
        public Bandpass_2Pole_MFB()
        {
            InitializeComponent();
            
            text_C1.GotFocus += new RoutedEventHandler(text_Compenent_GotFocus);
            text_C2.GotFocus += new RoutedEventHandler(text_Compenent_GotFocus);
            text_R1.GotFocus += new RoutedEventHandler(text_Compenent_GotFocus);
            text_R2.GotFocus += new RoutedEventHandler(text_Compenent_GotFocus);
            text_R3.GotFocus += new RoutedEventHandler(text_Compenent_GotFocus);
            text_MidbandGain.GotFocus += new RoutedEventHandler(text_Compenent_GotFocus);

            text_C1.KeyUp += new System.Windows.Input.KeyEventHandler(text_Component_KeyUp);
            text_C2.KeyUp += new System.Windows.Input.KeyEventHandler(text_Component_KeyUp);
            text_R1.KeyUp += new System.Windows.Input.KeyEventHandler(text_Component_KeyUp);
            text_R2.KeyUp += new System.Windows.Input.KeyEventHandler(text_Component_KeyUp);
            text_R3.KeyUp += new System.Windows.Input.KeyEventHandler(text_Component_KeyUp);
            text_MidbandGain.KeyUp += new System.Windows.Input.KeyEventHandler(text_Component_KeyUp);

            text_C1.LostFocus += new RoutedEventHandler(text_Component_LostFocus);
            text_C2.LostFocus += new RoutedEventHandler(text_Component_LostFocus);
            text_R1.LostFocus += new RoutedEventHandler(text_Component_LostFocus);
            text_R2.LostFocus += new RoutedEventHandler(text_Component_LostFocus);
            text_R3.LostFocus += new RoutedEventHandler(text_Component_LostFocus);
            text_MidbandGain.LostFocus += new RoutedEventHandler(text_Component_LostFocus);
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
        /// Getters that read a label's Content call ToString on it, so they throw if that label has
        /// no content.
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
                return text_MidbandGain.Text;
            }
            set
            {
                text_MidbandGain.Text = value;
            }
        }

        /// <summary>
        /// On this bandpass stage the natural frequency is held in the center frequency label.
        /// </summary>
        public string NaturalFrequency
        {
            get
            {
                return label_CenterFrequency.Content.ToString();
            }
            set
            {
                label_CenterFrequency.Content = value;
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
        /// This property is write-only. Hidden keeps the label's layout space, unlike Collapsed, so
        /// the layout does not shift when the input or output marker is toggled.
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

        public string PassbandBandwidth
        {
            get
            {
                return label_PassbandBandwidth.Content.ToString();
            }
            set
            {
                label_PassbandBandwidth.Content = value;
            }
        }
        #endregion

        

        #region Event Handlers

        private void text_Component_KeyUp(object sender, System.Windows.Input.KeyEventArgs e)
        {
            // Escape cancels the edit by restoring the text saved on focus, and returns before the
            // commit code below.
            if (e.Key == Key.Escape)
            {
                ((TextBox)sender).Text = OriginalValue;
                return;
            }

            TextBox triggerTextBox = (TextBox)sender;

            // Gain edits are reported as if they came from C1: the C1 box's Tag and text are sent,
            // and the new gain reaches OnElementValueChanged through the PassbandGain argument.
            // For example, typing 2 in the gain box and pressing Return sends C1's Tag, C1's
            // current text and a gain of "2".
            if (triggerTextBox.Name == this.text_MidbandGain.Name)
            {
                triggerTextBox = this.text_C1;
            }

            if (e.Key == Key.Return || e.Key == Key.Tab)
            {
                // The Tag names the component and must appear inside the box's Name. For example,
                // Tag R2 in Name text_R2 passes, while Tag C2 in that box throws. A null Tag
                // throws on ToString.
                if (triggerTextBox.Name.IndexOf(triggerTextBox.Tag.ToString()) < 0)
                {
                    throw new Exception(FilterProDT.Resources.MessagesResource.EXC_TAG_NAME_COMPONENT_MISMATCH_1
                                                + triggerTextBox.Tag.ToString()
                                                + FilterProDT.Resources.MessagesResource.EXC_TAG_NAME_COMPONENT_MISMATCH_2
                                                + triggerTextBox.Name
                                                + FilterProDT.Resources.MessagesResource.EXC_TAG_NAME_COMPONENT_MISMATCH_3
                                                + this.ToString());
                }

                // The key is marked handled whatever OnElementValueChanged returns, so Return and
                // Tab stop bubbling past this control.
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
        /// Leaving a box always writes back the text saved when it got focus, so text typed but not
        /// committed with Return or Tab is dropped.
        /// </summary>
        private void text_Component_LostFocus(object sender, RoutedEventArgs e)
        {
            ((TextBox)sender).Text = OriginalValue;
        }

        /// <summary>
        /// Records the text before editing starts, so that Escape and focus loss can restore it.
        /// </summary>
        private void text_Compenent_GotFocus(object sender, RoutedEventArgs e)
        {
            OriginalValue = ((TextBox)sender).Text;
        }

        #endregion
    }
}
