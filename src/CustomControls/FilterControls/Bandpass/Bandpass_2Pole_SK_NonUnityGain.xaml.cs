using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using FilterProDT.Resources;
using System;
using FilterPro.Common;

namespace FilterProDT.CustomControls.FilterControls.Bandpass
{
    /// <summary>
    /// Interaction logic for Bandpass_2Pole_SK_NonUnityGain.xaml
    /// </summary>
    public partial class Bandpass_2Pole_SK_NonUnityGain : FilterStage, ITwoPoleSK, IOnePoleUnityGain
    {
        #region Local Fields

        /// <summary>
        /// Backing delegate for ElementChanged. It is passed to OnElementValueChanged on Return or
        /// Tab so that subscribers are notified of the edit.
        /// </summary>
        private EventHandler<DataEventArgs<UIFilterDataChanged>> myElementChanged;

        #endregion


        #region Public Insterfaces

        /// <summary>
        /// Contructor calls InitializeComponent and add event Handlers.
        /// </summary>
        public Bandpass_2Pole_SK_NonUnityGain()
        {
            // InitializeComponent creates the text_* boxes, so it must run before any handler is
            // attached below.
            InitializeComponent();
            // Every box shares one OriginalValue snapshot, which holds only the value of the box
            // that last took focus.
            text_C1.GotFocus += text_Compenent_GotFocus;
            text_C2.GotFocus += text_Compenent_GotFocus;
            text_R1.GotFocus += text_Compenent_GotFocus;
            text_R2.GotFocus += text_Compenent_GotFocus;
            text_R3.GotFocus += text_Compenent_GotFocus;
            text_R4.GotFocus += text_Compenent_GotFocus;
            text_R5.GotFocus += text_Compenent_GotFocus;
            text_MidbandGain.GotFocus += text_Compenent_GotFocus;

            // KeyUp restores the snapshot on Escape and commits the value on Return or Tab.
            text_C1.KeyUp += text_Component_KeyUp;
            text_C2.KeyUp += text_Component_KeyUp;
            text_R1.KeyUp += text_Component_KeyUp;
            text_R2.KeyUp += text_Component_KeyUp;
            text_R3.KeyUp += text_Component_KeyUp;
            text_R4.KeyUp += text_Component_KeyUp;
            text_R5.KeyUp += text_Component_KeyUp;
            text_MidbandGain.KeyUp += text_Component_KeyUp;

            // Every focus loss writes OriginalValue back into the box, including the loss that
            // follows a Return or Tab commit.
            text_C1.LostFocus += text_Component_LostFocus;
            text_C2.LostFocus += text_Component_LostFocus;
            text_R1.LostFocus += text_Component_LostFocus;
            text_R2.LostFocus += text_Component_LostFocus;
            text_R3.LostFocus += text_Component_LostFocus;
            text_R4.LostFocus += text_Component_LostFocus;
            text_R5.LostFocus += text_Component_LostFocus;
            text_MidbandGain.LostFocus += text_Component_LostFocus;
        }

        #endregion

        #region ITwoPoleSK Members

        /// <summary>
        /// Property to Set and Get R2 value.
        /// </summary>
        public string R2
        {
            get { return this.text_R2.Text; }
            set { this.text_R2.Text = value; }
        }

        /// <summary>
        /// Property to Set and Get C2 value.
        /// </summary>
        public string C2
        {
            get { return this.text_C2.Text; }
            set { this.text_C2.Text = value; }
        }

        /// <summary>
        /// Property to Set and Get R3 value.
        /// </summary>
        public string R3
        {
            get { return this.text_R3.Text; }
            set { this.text_R3.Text = value; }
        }
        /// <summary>
        /// Not Used
        /// </summary>
        public string C3
        {
            // This stage has no C3. Reading or writing it through ITwoPoleSK throws
            // NotSupportedException.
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
            get { return this.text_R4.Text; }
            set { this.text_R4.Text = value; }
        }

        public string R5
        {
            get { return this.text_R5.Text; }
            set { this.text_R5.Text = value; }
        }
        #endregion

        #region IOnePoleUnityGain Members
        /// <summary>
        /// Implements the ElementChanged event
        /// </summary>
        public event EventHandler<DataEventArgs<UIFilterDataChanged>> ElementChanged
        {
            // The explicit add/remove keeps the delegate in a field, so the key handler can pass
            // it on as a value.
            add { myElementChanged += value; }
            remove { myElementChanged -= value; }
        }

        /// <summary>
        /// Property to Set and Get R1 value.
        /// </summary>
        public string R1
        {
            get { return this.text_R1.Text; }
            set { this.text_R1.Text = value; }
        }

        /// <summary>
        /// Property to Set and Get C1 value.
        /// </summary>
        public string C1
        {
            get { return this.text_C1.Text; }
            set { this.text_C1.Text = value; }
        }

        /// <summary>
        /// Property to Set and Get FilterStage value.
        /// </summary>
        public string FilterStage
        {
            // The label is declared with no Content. Reading this before a value is assigned
            // throws NullReferenceException. The same applies to the other label-backed getters.
            get { return this.label_FilterStage.Content.ToString(); }
            set { this.label_FilterStage.Content = value; }
        }

        /// <summary>
        /// Property to Set and Get PassbandGain value.
        /// </summary>
        public string PassbandGain
        {
            get { return this.text_MidbandGain.Text; }
            set { this.text_MidbandGain.Text = value; }
        }

        /// <summary>
        /// Property to Set and Get NaturalFrequency value.
        /// </summary>
        public string NaturalFrequency
        {
            get { return this.label_CenterFrequency.Content.ToString(); }
            set { this.label_CenterFrequency.Content = value; }
        }

        /// <summary>
        /// Property to Set and Get FilterResponse value.
        /// </summary>
        public string FilterResponse
        {
            get { return this.label_FilterResponse.Content.ToString(); }
            set { this.label_FilterResponse.Content = value; }
        }

        /// <summary>
        /// Property to Set and Get FilterTopology value.
        /// </summary>
        public string FilterTopology
        {
            get { return this.label_FilterTopology.Content.ToString(); }
            set { this.label_FilterTopology.Content = value; }
        }

        /// <summary>
        /// Property to Set and Get Q value.
        /// </summary>
        public string Q
        {
            get { return this.label_Q.Content.ToString(); }
            set { this.label_Q.Content = value; }
        }

        /// <summary>
        /// Property to Set and Get GainBandwidthProduct value.
        /// </summary>
        public string GainBandwidthProduct
        {
            get { return this.label_GBW.Content.ToString(); }
            set { this.label_GBW.Content = value; }
        }

        /// <summary>
        /// Sets Vinput label's visiblity.
        /// </summary>
        public bool isVinVisible
        {
            // Hidden keeps the label's layout slot, so the surrounding controls do not shift.
            set { this.label_Vin.Visibility = value ? Visibility.Visible : Visibility.Hidden; }
        }

        /// <summary>
        /// Sets Vout label's visiblity.
        /// </summary>
        public bool isVoutVisible
        {
            set { this.label_Vout.Visibility = value ? Visibility.Visible : Visibility.Hidden; }
        }

        /// <summary>
        /// Property to Set and Get PassbandBandwidth value.
        /// </summary>
        public string PassbandBandwidth
        {
            get { return this.label_PassbandBandwidth.Content.ToString(); }
            set { this.label_PassbandBandwidth.Content = value; }
        }
        #endregion

        /// <summary>
        /// A place holder for storing original component value when we enter in a text box. this will be used to set again if user press escape.
        /// </summary>
        public string OriginalValue { get; set; }

        #region Event Handlers
        /// <summary>
        /// Event raised when we press a key in a TextBox. It checks if we press enter key then raise earliar created event so listners can get notified about it's value change.
        /// </summary>
        /// <param name="sender">Sender of event.</param>
        /// <param name="e"><see cref="KeyEventArgs"/>.Arguments passed by KeyUp Event</param>
        private void text_Component_KeyUp(object sender, KeyEventArgs e)
        {
            // Escape restores the snapshot and returns before the commit check, so nothing is
            // raised.
            if (e.Key == Key.Escape)
            {
                ((TextBox)sender).Text = OriginalValue;
                return;
            }

            TextBox tb = (TextBox)sender;
            // The gain box has no Tag. Its commit is sent as a C1 change carrying C1's text, and
            // the new gain goes in the PassbandGain argument.
            if (tb.Name == text_MidbandGain.Name)
            {
                tb = text_C1;
            }

            // Only Return and Tab commit. Other keys are ordinary editing.
            if ((e.Key == Key.Return || e.Key == Key.Tab))
            {
                // check if tag matches name
                if (tb.Name.IndexOf(tb.Tag.ToString()) < 0)
                {
                    // Each Tag must appear inside the box name, e.g. Tag "R1" in "text_R1". A
                    // mismatch is treated as a wiring error and throws.
                    throw new Exception(MessagesResource.EXC_TAG_NAME_COMPONENT_MISMATCH_1 + tb.Tag.ToString() + MessagesResource.EXC_TAG_NAME_COMPONENT_MISMATCH_2 + tb.Name + MessagesResource.EXC_TAG_NAME_COMPONENT_MISMATCH_3 + this.ToString());
                }

                // ==raise event here==
                if (OnElementValueChanged(tb.Tag.ToString(), tb.Text, this.FilterStage, this.PassbandGain, FilterResponse, FilterTopology, myElementChanged))
                {
                    // Both outcomes mark the key handled, so Return or Tab never reaches parent
                    // handlers after a commit attempt.
                    e.Handled = true;
                }

                else
                {
                    e.Handled = true;
                }
            }
        }

        /// <summary>
        /// event Handler for text boxes lost focus. This will allow to ignore any chages in value if focus is lost due to some reason and keep the original.
        /// </summary>
        /// <param name="sender">senderof the event.</param>
        /// <param name="e">Argument passed by LostFocus Event.</param>
        private void text_Component_LostFocus(object sender, RoutedEventArgs e)
        {
            ((TextBox)sender).Text = OriginalValue;
        }

        /// <summary>
        /// event Handler for text boxes gotFocus focus. This will make a copy of original value.
        /// </summary>
        /// <param name="sender">senderof the event.</param>
        /// <param name="e">Argument passed by GotFocus Event.</param>
        private void text_Compenent_GotFocus(object sender, RoutedEventArgs e)
        {
            // Taken on every focus gain. Escape and focus loss restore this value.
            OriginalValue = ((TextBox)sender).Text;
        }
        #endregion
    }
}
