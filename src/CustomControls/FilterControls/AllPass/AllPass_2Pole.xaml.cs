/*
 * A two-pole all-pass stage control that shows component values in text boxes and derived values
 * in labels, and lets the user edit a component in place. All eight text boxes share three
 * handlers. GotFocus saves the box's text into OriginalValue. KeyUp restores that text on Escape,
 * or on Return or Tab passes the edit to the inherited OnElementValueChanged with the stage, gain,
 * response, topology and ElementChanged delegate. LostFocus puts OriginalValue back. OriginalValue
 * is one shared field, valid only for the box that last got focus.
 */
using System;
using System.Windows.Controls;
using FilterPro.Common;
using FilterProDT.Resources;
using System.Windows.Input;
using System.Windows;

namespace FilterProDT.CustomControls.FilterControls.AllPass
{
    /// <summary>
    /// Interaction logic for AllPass_2Pole.xaml
    /// </summary>
    public partial class AllPass_2Pole : FilterStage , ITwoPoleMFB, IOnePoleUnityGain
    {
        /// <summary>
        /// This is the backing delegate for ElementChanged; it is not raised in this class but is
        /// handed to OnElementValueChanged on each committed edit.
        /// </summary>
        private EventHandler<DataEventArgs<UIFilterDataChanged>> ElementChangedEvent;

        public event EventHandler<DataEventArgs<UIFilterDataChanged>> ElementChanged
        {
            add
            {
                // Subscription changes are serialized by locking on the control itself, so
                // concurrent add and remove calls don't lose a handler.
                lock (this)
                {
                    ElementChangedEvent += value;
                }
            }
            remove
            {
                lock (this)
                {
                    ElementChangedEvent -= value;
                }
            }
        }

        public string OriginalValue { set; get; }

        public AllPass_2Pole()
        {
            // InitializeComponent creates the named text boxes and labels, so it must run before
            // the handlers below are attached.
            InitializeComponent();

            // set handler for got focus
            text_C1.GotFocus += new RoutedEventHandler(text_Compenent_GotFocus);
            // Each box gets the same three handlers; a box missing from one of the lists would
            // skip that step of the save, commit and restore cycle.
            text_C2.GotFocus += new RoutedEventHandler(text_Compenent_GotFocus);
            text_R1.GotFocus += new RoutedEventHandler(text_Compenent_GotFocus);
            text_R2.GotFocus += new RoutedEventHandler(text_Compenent_GotFocus);
            text_R3.GotFocus += new RoutedEventHandler(text_Compenent_GotFocus);
            text_R4.GotFocus += new RoutedEventHandler(text_Compenent_GotFocus);
            text_R5.GotFocus += new RoutedEventHandler(text_Compenent_GotFocus);
            text_PassbandGain.GotFocus += new RoutedEventHandler(text_Compenent_GotFocus);

            // set handler for key up
            text_C1.KeyUp += new KeyEventHandler(text_Component_KeyUp);
            text_C2.KeyUp += new KeyEventHandler(text_Component_KeyUp);
            text_R1.KeyUp += new KeyEventHandler(text_Component_KeyUp);
            text_R2.KeyUp += new KeyEventHandler(text_Component_KeyUp);
            text_R3.KeyUp += new KeyEventHandler(text_Component_KeyUp);
            text_R4.KeyUp += new KeyEventHandler(text_Component_KeyUp);
            text_R5.KeyUp += new KeyEventHandler(text_Component_KeyUp);
            text_PassbandGain.KeyUp += new KeyEventHandler(text_Component_KeyUp);

            // set handler for lost focus
            text_C1.LostFocus += new RoutedEventHandler(text_Component_LostFocus);
            text_C2.LostFocus += new RoutedEventHandler(text_Component_LostFocus);
            text_R1.LostFocus += new RoutedEventHandler(text_Component_LostFocus);
            text_R2.LostFocus += new RoutedEventHandler(text_Component_LostFocus);
            text_R3.LostFocus += new RoutedEventHandler(text_Component_LostFocus);
            text_R4.LostFocus += new RoutedEventHandler(text_Component_LostFocus);
            text_R5.LostFocus += new RoutedEventHandler(text_Component_LostFocus);
            text_PassbandGain.LostFocus += new RoutedEventHandler(text_Component_LostFocus);
        }

        public string R1
        {
            get { return text_R1.Text; }
            set { text_R1.Text = value; }
        }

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
        /// C3 has no text box in this stage, so the value is only stored; PassbandBandwidth below
        /// works the same way.
        /// </summary>
        public string C3 { get; set; }

        
        public string R4
        {
            get { return text_R4.Text; }
            set { text_R4.Text = value; }
        }

        public string R5
        {
            get { return text_R5.Text; }
            set { text_R5.Text = value; }
        }

        public string C1
        {
            get { return text_C1.Text; }
            set { text_C1.Text = value; }
        }

        public string FilterStage
        {
            // The label getters call ToString on Content, so they throw NullReferenceException if
            // a label's content is null.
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

        public bool isVinVisible
        {
            set
            {
                // False uses Hidden rather than Collapsed, so the label keeps its layout space
                // while it is invisible.
                label_Vin.Visibility = value == true ? Visibility.Visible : Visibility.Hidden;
            }
        }

        public bool isVoutVisible
        {
            set
            {
                label_Vout.Visibility = value == true ? Visibility.Visible : Visibility.Hidden;
            }
        }

        public string PassbandBandwidth { get; set; }

        private void text_Component_KeyUp(object sender, KeyEventArgs e)
        {
            // Escape restores the text saved when the box got focus and commits nothing.
            if (e.Key == Key.Escape)
            {
                ((TextBox)sender).Text = OriginalValue;
                
            }
            else
            {
                TextBox textBox = (TextBox)sender;
                // For the passband-gain box the code switches to text_C1, so the check and the
                // update call use C1's tag and text, while the gain text travels in the
                // PassbandGain argument.
                if ( textBox.Name == text_PassbandGain.Name )
                {
                // this is a hack for the passgain update call, we pass text_C1 since we're setting passgain
                    textBox = text_C1;
                }
                if (e.Key == Key.Return || e.Key == Key.Tab)
                {
                    // A box's Name must contain its Tag; for example, Tag C1 in text_C1 gives
                    // IndexOf 5, which is not below zero. A mismatch throws, and a null Tag throws
                    // NullReferenceException.
                    if (textBox.Name.IndexOf(textBox.Tag.ToString()) < 0)
                    {
                        throw new Exception(MessagesResource.EXC_TAG_NAME_COMPONENT_MISMATCH_1 + textBox.Tag.ToString() + MessagesResource.EXC_TAG_NAME_COMPONENT_MISMATCH_2 + textBox.Name + MessagesResource.EXC_TAG_NAME_COMPONENT_MISMATCH_3 + this.ToString());
                    }
                    else
                    {
                        // The key is marked handled whatever the call returns, and keys other than
                        // Escape, Return and Tab fall through with nothing done.
                        if (OnElementValueChanged(textBox.Tag.ToString(), textBox.Text, this.FilterStage, PassbandGain, FilterResponse, FilterTopology, ElementChangedEvent) == true)
                        {
                            e.Handled = true;
                        }
                        else
                        {
                            e.Handled = true;
                        }
                    }
                }
            }
        }


        /// <summary>
        /// Leaving a box always puts back the text saved at GotFocus. An edit that was typed but
        /// not committed is discarded, and after a commit the box still shows the old text unless
        /// the new value is written into it again through the properties above.
        /// </summary>
        private void text_Component_LostFocus(object sender, RoutedEventArgs e)
        {
            ((TextBox)sender).Text = OriginalValue;
        }

        private void text_Compenent_GotFocus(object sender, RoutedEventArgs e)
        {
            // This overwrites the single saved value. Because WPF raises LostFocus on the old box
            // before GotFocus on the new one, the box just left is restored from its own saved
            // text.
            OriginalValue = ((TextBox)sender).Text;
            
        }


    }


}
