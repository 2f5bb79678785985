/*
 * Backs a WPF filter-stage control whose string properties read and write its text boxes and
 * labels directly. All five text boxes share one edit cycle. GotFocus saves the box's text into
 * OriginalValue, and Escape or LostFocus writes that saved text back. Only Return or Tab hand the
 * typed text to the inherited OnElementValueChanged, together with the stage, gain, response and
 * topology strings and the ElementChanged event. LostFocus writes OriginalValue back whether or
 * not Return or Tab was pressed first.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Media.Effects;
using System.Windows.Media.Animation;
using FilterPro.Common;

namespace FilterProDT.CustomControls.FilterControls.LowPass
{
    /// <summary>
    /// Interaction logic for Lowpass_1Pole_NonUnityGain.xaml
    /// </summary>
    public partial class Lowpass_1Pole_NonUnityGain : FilterStage, IOnePoleNonUnityGain, IOnePoleUnityGain
    {
        #region Datamembers
        /// <summary>
        /// This file never raises the event directly; it is passed as an argument to
        /// OnElementValueChanged each time Return or Tab commits a value.
        /// </summary>
        public event EventHandler<DataEventArgs<UIFilterDataChanged>> ElementChanged;
        #endregion
        /// <summary>
        /// Wires the same three handlers to each of the five text boxes. A box added to the XAML
        /// needs all three subscriptions here to take part in the save, restore and commit cycle.
        /// </summary>
        public Lowpass_1Pole_NonUnityGain()
        {
            this.InitializeComponent();
            // Insert code required on object creation below this point.            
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
                
        /// <summary>
        /// One slot shared by every text box, holding the text of whichever box most recently got
        /// focus. Escape and LostFocus copy it into the sender, so before any GotFocus it still
        /// holds its null default.
        /// </summary>
        public string OriginalValue
        {
            get;
            set;
        }

        #region Public Properties
        public String R2
        {
            get { return this.text_R2.Text; }
            set { this.text_R2.Text = value; }
        }

        public String R3
        {
            get { return this.text_R3.Text; }
            set { this.text_R3.Text = value; }
        }
        #endregion

        #region Public Properties
        public String R1
        {
            get { return this.text_R1.Text; }
            set { this.text_R1.Text = value; }
        }

        public String C1
        {
            get { return this.text_C1.Text; }
            set { this.text_C1.Text = value; }
        }


        /// <summary>
        /// The getter calls ToString on the label's Content, so Content must be set before reading;
        /// a null Content throws. The label getters below follow the same rule.
        /// </summary>
        public String FilterStage
        {
            get { return this.label_FilterStage.Content.ToString(); }
            set { this.label_FilterStage.Content = value; }
        }
        public String PassbandGain
        {
            get { return this.text_PassbandGain.Text; }
            set { this.text_PassbandGain.Text = value; }
        }
        /// <summary>
        /// Backed by label_CutoffFrequency, so on this control the natural frequency and the cutoff
        /// frequency share one label.
        /// </summary>
        public String NaturalFrequency
        {
            get { return this.label_CutoffFrequency.Content.ToString(); }
            set { this.label_CutoffFrequency.Content = value; }
        }
        public String FilterResponse
        {
            get { return this.label_FilterResponse.Content.ToString(); }
            set { this.label_FilterResponse.Content = value; }
        }
        public String FilterTopology
        {
            get { return this.label_FilterTopology.Content.ToString(); }
            set { this.label_FilterTopology.Content = value; }
        }
        public String Q
        {
            get { return this.label_Q.Content.ToString(); }
            set { this.label_Q.Content = value; }
        }
        public String GainBandwidthProduct
        {
            get { return this.label_GBW.Content.ToString(); }
            set { this.label_GBW.Content = value; }
        }
        /// <summary>
        /// Set-only. False uses Hidden rather than Collapsed, so the label keeps its layout space
        /// while invisible.
        /// </summary>
        public Boolean isVinVisible
        {
            set 
            {
                if (value == true)
                    this.label_Vin.Visibility = Visibility.Visible;
                else
                    this.label_Vin.Visibility = Visibility.Hidden;
            }
        }

        public Boolean isVoutVisible
        {
            set 
            {
                if (value == true)
                    this.label_Vout.Visibility = Visibility.Visible;
                else
                    this.label_Vout.Visibility = Visibility.Hidden;
            }
        }

        #endregion

        #region Event Handlers
        /// <summary>
        /// Escape restores the focus-time text and returns at once, and Return or Tab reports a
        /// value. Any other key does nothing here, so ordinary typing only changes the box's own
        /// text.
        /// </summary>
        void text_Component_KeyUp(object sender, System.Windows.Input.KeyEventArgs e)
        {            
            if (e.Key == Key.Escape)
            {
                ((TextBox)sender).Text = OriginalValue;
                return;
            }

            // Get either the TextBox that was pressed or if it happened to be PassbandGain then
            // use text_C1 instead (the text_PassbandGain form has been deprecated).
            TextBox inputSender = (TextBox)sender;
            // The boxes are compared by Name. A key press in text_PassbandGain is therefore
            // reported with text_C1's Tag and Text, not with the passband gain text.
            if (inputSender.Name == text_PassbandGain.Name)
            {
                inputSender = text_C1;
            }

            // If the key pressed is return, send out the event so the Observers know what is happening.
            if (e.Key == Key.Return || e.Key == Key.Tab)
            {
                // Each box's Tag must be a substring of its Name. For example, Name text_R1 with
                // Tag R1 gives index 5 and passes, while Tag R2 gives -1 and throws; a null Tag
                // throws from ToString first.
                if (inputSender.Name.IndexOf(inputSender.Tag.ToString()) < 0)
                {
                    // All textbox names and xaml name tags must match so if they don't there is a problem!
                    throw new Exception(FilterProDT.Resources.MessagesResource.EXC_TAG_NAME_COMPONENT_MISMATCH_1 + inputSender.Tag.ToString() + FilterProDT.Resources.MessagesResource.EXC_TAG_NAME_COMPONENT_MISMATCH_2 + inputSender.Name + FilterProDT.Resources.MessagesResource.EXC_TAG_NAME_COMPONENT_MISMATCH_3 + ToString());
                }

                // Notify the Observers that something was changed.
                if (OnElementValueChanged(inputSender.Tag.ToString(), inputSender.Text, this.FilterStage, this.PassbandGain, this.FilterResponse, this.FilterTopology, this.ElementChanged) == false)
                {
                    // Setting Handled stops this KeyUp from routing on to parent elements,
                    // whichever value OnElementValueChanged returns.
                    e.Handled = true;
                }
                else
                {
                    // we are good but we should handle this anyways
                    e.Handled = true;
                }
            }

            return;
        }
                
        /// <summary>
        /// Runs on every focus loss, including right after a Return commit, and writes
        /// OriginalValue back unconditionally.
        /// </summary>
        void text_Component_LostFocus(object sender, RoutedEventArgs e)
        {
            // we don't want to update the values here - this will only update the infoBoxManager/Observer objects
            // when the user presses enter.  This decreases the amount of processing needed to do calculations.
            ((TextBox)sender).Text = OriginalValue;
            return;
        }

        /// <summary>
        /// Must run before Escape or LostFocus on the same box, since both write back whatever this
        /// stored.
        /// </summary>
        void text_Compenent_GotFocus(object sender, RoutedEventArgs e)
        {
            OriginalValue = ((TextBox)sender).Text;
        }
        #endregion
    }
}
