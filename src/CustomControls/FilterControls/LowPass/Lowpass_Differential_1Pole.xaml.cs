using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;

// Common library stuff
using FilterPro.Common;

namespace FilterProDT.CustomControls.FilterControls.LowPass
{
    /// <summary>
    /// Interaction logic for Lowpass_Differential_1Pole.xaml
    /// </summary>
    /// 
    public partial class Lowpass_Differential_1Pole : FilterStage, IOnePoleUnityGain, IOnePoleNonUnityGain
    {
        // Delegate-related property for Event changed
        public event EventHandler<DataEventArgs<UIFilterDataChanged>> ElementChanged;

        #region Code-behind Members

        /// <summary>
        /// this variable stores the original value prior to gaining focus.
        /// Pressing escape will restore the original value
        /// </summary>
        public string OriginalValue { get; set; }

        #endregion

        #region UI Visualization Implementation
        #region Constructors

        /// <summary>
        /// Initializes a new instance of the Lowpass_Differential_1Pole class.
        /// </summary>
        public Lowpass_Differential_1Pole()
        {
            // The named controls are null until InitializeComponent has built them, so this must
            // come before any access to them.
            InitializeComponent();

            // The following default value should make netlist undriven,
            // for circuit analysis (not for physical construction)
            R1textBox.Text = "0";
            // Only the Vin+ row boxes get the "0" default. The Vin- row boxes start with whatever
            // text the XAML gives them.
            R2textBox.Text = "0";
            C1textBox.Text = "0";

            //
            // Events
            //

            // we need to bind "GotFocus" for all textboexes
            //
            R1textBox.GotFocus += new RoutedEventHandler(OnGotFocus);
            // Both rows and the gain box share one set of focus and key handlers. That is why the
            // handlers work out which component was edited from the sender's Tag.
            R1textBox_2.GotFocus += new RoutedEventHandler(OnGotFocus);
            R2textBox.GotFocus += new RoutedEventHandler(OnGotFocus);
            R2textBox_2.GotFocus += new RoutedEventHandler(OnGotFocus);
            C1textBox.GotFocus += new RoutedEventHandler(OnGotFocus);
            C1textBox_2.GotFocus += new RoutedEventHandler(OnGotFocus);
            text_PassbandGain.GotFocus += new RoutedEventHandler(OnGotFocus);

            // we need to bind "LostFocus" for all textboexes
            //
            R1textBox.LostFocus += new RoutedEventHandler(OnLostFocus);
            R1textBox_2.LostFocus += new RoutedEventHandler(OnLostFocus);
            R2textBox.LostFocus += new RoutedEventHandler(OnLostFocus);
            R2textBox_2.LostFocus += new RoutedEventHandler(OnLostFocus);
            C1textBox.LostFocus += new RoutedEventHandler(OnLostFocus);
            C1textBox_2.LostFocus += new RoutedEventHandler(OnLostFocus);
            text_PassbandGain.LostFocus += new RoutedEventHandler(OnLostFocus);

            R1textBox.KeyUp += new KeyEventHandler(OnKeyUp);
            R1textBox_2.KeyUp += new KeyEventHandler(OnKeyUp);
            R2textBox.KeyUp += new KeyEventHandler(OnKeyUp);
            R2textBox_2.KeyUp += new KeyEventHandler(OnKeyUp);
            C1textBox.KeyUp += new KeyEventHandler(OnKeyUp);
            C1textBox_2.KeyUp += new KeyEventHandler(OnKeyUp);
            text_PassbandGain.KeyUp += new KeyEventHandler(OnKeyUp);

        }
        #endregion Constructors

        #region Properties
        /// <summary>
        /// R1 Implementation
        /// </summary>
        public string R1
        {
            // Reads only the Vin+ row box. Getters trim the text, but setters store it exactly as
            // given.
            get { return R1textBox.Text.Trim(); }
            set { R1textBox.Text = value; R1textBox_2.Text = value; }
        }

        /// <summary>
        /// C1 Implementation
        /// </summary>
        public string C1
        {
            get { return C1textBox.Text.Trim(); }
            set { C1textBox.Text = value; C1textBox_2.Text = value; }
        }

        /// <summary>
        /// FilterStage Implementation
        /// </summary>
        public string FilterStage
        {
            // The XAML gives this label an empty Content, so ToString does not meet null unless
            // null is set later. The same holds for the other label-backed properties.
            get { return label_FilterStage.Content.ToString(); }
            set { label_FilterStage.Content = value; }
        }

        /// <summary>
        /// PassbandGain Implementation
        /// </summary>
        public string PassbandGain
        {
            get { return text_PassbandGain.Text.Trim(); }
            set { text_PassbandGain.Text = value; }
        }

        /// <summary>
        /// Natural Frequency Implementation
        /// </summary>
        public string NaturalFrequency
        {
            get
            {
                return label_CutoffFrequency.Content.ToString();
            }
            // For LowPass, OmegaCutoff = Fnatural
            set
            {
                label_CutoffFrequency.Content = value;
            }
        }

        /// <summary>
        /// FilterResponse Implementation
        /// </summary>
        public string FilterResponse
        {
            get { return label_FilterResponse.Content.ToString(); }
            set { label_FilterResponse.Content = value; }
        }

        /// <summary>
        /// FilterTopology Implementation
        /// </summary>
        public string FilterTopology
        {
            get { return label_FilterTopology.Content.ToString(); }
            set { label_FilterTopology.Content = value; }
        }

        /// <summary>
        /// Q Value Implementation
        /// </summary>
        public string Q
        {
            get { return label_Q.Content.ToString(); }
            set { label_Q.Content = value; }
        }

        /// <summary>
        /// GainBandwidthProduct Implementation
        /// </summary>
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
        /// isVinVisible Implementation
        /// </summary>
        public bool isVinVisible
        {
            set
            {
                // Hidden keeps the label's layout space, so the row does not shift when the
                // terminals are hidden.
                Vin1label.Visibility = (value) ? Visibility.Visible : Visibility.Hidden;
                Vin2label.Visibility = (value) ? Visibility.Visible : Visibility.Hidden;
            }
        }

        /// <summary>
        /// isVoutVisible Implementation
        /// </summary>
        public bool isVoutVisible
        {
            set
            {
                Vout1label.Visibility = (value) ? Visibility.Visible : Visibility.Hidden;
                Vout2label.Visibility = (value) ? Visibility.Visible : Visibility.Hidden;
            }
        }
        #endregion Properties
        #region Methods

        /// <summary>
        /// Saves the original value of the control when it gains focus.
        /// This supports Escape Key operation in OnKeyUp
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void OnGotFocus(object sender, RoutedEventArgs e)
        {
            if (sender != null)
            {
                // This is one field shared by every box. It holds the value of whichever box
                // gained focus most recently, trimmed of surrounding spaces.
                OriginalValue = ((TextBox)sender).Text.Trim();
            }
        }

        /// <summary>
        /// Restores original values in control with loss of focus
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param> 
        private void OnLostFocus(object sender, RoutedEventArgs e)
        {
            // OriginalValue is the text captured when the box gained focus. Any edit left on the
            // box when focus leaves is replaced by that text, so edits reach listeners only
            // through Enter or Tab.
            if (sender != null)
            {
                ((TextBox)sender).Text = OriginalValue;
            }
        }

        /// <summary>
        /// - When "Return" or "Tab" is pressed in the GUI Object, this method triggers an event based
        /// on both the TAG assigned to a specific GUI control and the contents as entered
        /// then <c>OnElementValueChanged</c> is invoked which fires the ElementChanged
        /// event.
        /// - In the event of ESCAPE key being pressed, the original value is displayed.
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>         
        private void OnKeyUp(object sender, KeyEventArgs e)
        {
            // Escape restores the value captured at focus without raising ElementChanged.
            if (e.Key == Key.Escape)
            {
                ((TextBox)sender).Text = OriginalValue;
            }
            else
            {
                TextBox tb = (TextBox)sender;

                // Passband gain has no Tag in the XAML, so without this swap the Tag.ToString()
                // calls below would throw on null. After the swap the event reports tag "C1" with
                // the C1 box's text, and the gain value reaches listeners only through the
                // PassbandGain argument.
                if (tb.Name == text_PassbandGain.Name)
                {
                    // Passband Gain does not have a Tag property
                    // Simulate tag value for electrical components as C1
                    tb = C1textBox;
                }

                if ((e.Key == Key.Return) || (e.Key == Key.Tab))
                {
                    // check to make sure we have proper tagging
                    if (tb.Name.IndexOf(tb.Tag.ToString()) < 0)
                    {
                        // This is a critical condition, likely caused by incorrectly tagging compoments
                        throw new Exception(FilterProDT.Resources.MessagesResource.EXC_TAG_NAME_COMPONENT_MISMATCH_1 +
                                            tb.Tag.ToString() +
                                            FilterProDT.Resources.MessagesResource.EXC_TAG_NAME_COMPONENT_MISMATCH_2 +
                                            tb.Name +
                                            FilterProDT.Resources.MessagesResource.EXC_TAG_NAME_COMPONENT_MISMATCH_3 +
                                            this.ToString());
                    }

                    // Marking the key handled keeps it from bubbling further once the change has
                    // been reported.
                    OnElementValueChanged(tb.Tag.ToString(), tb.Text, this.FilterStage, PassbandGain, FilterResponse, FilterTopology, ElementChanged);
                    // Event has been handled
                    e.Handled = true;
                }
            }
        }
        #endregion Methods
        #endregion UI Visualization Implementation

        #region IOnePoleUnityGain Implementation
        // R1 defined before, no need to redefined inside
        // C1 defined before, no need to redefined inside

        /// <summary>
        /// unique properties defined inside
        /// </summary>
        public string R2
        {
            // Like R1 and C1, this reads only the Vin+ row box.
            get { return R2textBox.Text.Trim(); }
            set { R2textBox.Text = value; R2textBox_2.Text = value; }
        }

        public string R3 { get; set; }

        #endregion IOnePoleUnityGain Implementation
    }
}
