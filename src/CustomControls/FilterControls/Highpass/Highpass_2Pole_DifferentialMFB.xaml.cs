/*
 * Code-behind for a filter stage control that shows component values (R1, R2, C1 to C3), a
 * passband gain and several descriptive labels. The constructor zeroes the primary component boxes
 * and attaches the same three handlers to every editable box. Focus captures the box's text into
 * OriginalValue, and losing focus or pressing Escape writes that text back. Return or Tab reports
 * the edited value upward through the base class's OnElementValueChanged, along with the stage's
 * label texts and the ElementChanged event. Component properties read the primary box, and for
 * parts shown twice, they write the same value into the second box.
 */
#region System Namespaces
using System;
#endregion

#region User Defined Namespaces
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Media.Animation;

using FilterPro.Common;

#endregion

namespace FilterProDT.CustomControls.FilterControls.Highpass
{
    public partial class Highpass_2Pole_DifferentialMFB : FilterStage, ITwoPoleMFB, IOnePoleUnityGain
    {
        #region user-controlled properties
        /// <summary>
        /// Shared by all the edit boxes: it holds the trimmed text of whichever box last received
        /// focus, and the lost-focus and Escape handlers write it back into the box that raised the
        /// event.
        /// </summary>
        public string OriginalValue { get; set; }
        #endregion

        #region Constructors

        public Highpass_2Pole_DifferentialMFB()
            : base()
        {
            InitializeComponent();

            // Only the primary boxes are zeroed, by assigning Text directly rather than through
            // the property setters, so R1textBox_2, C1textBox_2 and the other second copies keep
            // their XAML text until a setter runs.
            R1textBox.Text = "0";
            R2textBox.Text = "0";
            C1textBox.Text = "0";
            C2textBox.Text = "0";
            C3textBox.Text = "0";

            // Every editable box, including both copies of R1, C1, C2 and C3 and the gain box,
            // gets the same focus and key handlers; a box added to the XAML needs all three
            // subscriptions to take part in capture, revert and reporting.
            R1textBox.GotFocus += OnGotFocus;
            R1textBox_2.GotFocus += OnGotFocus;
            R2textBox.GotFocus += OnGotFocus;
            C1textBox.GotFocus += OnGotFocus;
            C1textBox_2.GotFocus += OnGotFocus;
            C2textBox.GotFocus += OnGotFocus;
            C2textBox_2.GotFocus += OnGotFocus;
            C3textBox.GotFocus += OnGotFocus;
            C3textBox_2.GotFocus += OnGotFocus;
            text_PassbandGain.GotFocus += OnGotFocus;

            R1textBox.LostFocus += OnLostFocus;
            R1textBox_2.LostFocus += OnLostFocus;
            R2textBox.LostFocus += OnLostFocus;
            C1textBox.LostFocus += OnLostFocus;
            C1textBox_2.LostFocus += OnLostFocus;
            C2textBox.LostFocus += OnLostFocus;
            C2textBox_2.LostFocus += OnLostFocus;
            C3textBox.LostFocus += OnLostFocus;
            C3textBox_2.LostFocus += OnLostFocus;
            text_PassbandGain.LostFocus += OnLostFocus;

            R1textBox.KeyUp += OnKeyUp;
            R1textBox_2.KeyUp += OnKeyUp;
            R2textBox.KeyUp += OnKeyUp;
            C1textBox.KeyUp += OnKeyUp;
            C1textBox_2.KeyUp += OnKeyUp;
            C2textBox.KeyUp += OnKeyUp;
            C2textBox_2.KeyUp += OnKeyUp;
            C3textBox.KeyUp += OnKeyUp;
            C3textBox_2.KeyUp += OnKeyUp;
            text_PassbandGain.KeyUp += OnKeyUp;
        }

        #endregion

        #region ITwoPoleMFB

        /// <summary>
        /// Getters trim and read only the primary box, while setters write the untrimmed value into
        /// both boxes: setting R1 to " 10k " shows " 10k " in both, and R1 then returns "10k".
        /// </summary>
        public string R1
        {
            get { return R1textBox.Text.Trim(); }
            set { R1textBox.Text = value; R1textBox_2.Text = value; }
        }

        public string C1
        {
            get { return C1textBox.Text.Trim(); }
            set { C1textBox.Text = value; C1textBox_2.Text = value; }
        }

        #endregion

        #region IOnePoleUnityGain

        /// <summary>
        /// Label-backed properties store the string in Content and return Content.ToString();
        /// FilterStage, FilterResponse and FilterTopology are also sent with every reported element
        /// change.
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

        public string PassbandBandwidth
        {
            get { throw new System.NotImplementedException(); }
            set { throw new System.NotImplementedException(); }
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
        /// Set-only, and false means Hidden rather than Collapsed, so both input labels disappear
        /// but keep their layout space.
        /// </summary>
        public bool isVinVisible
        {
            set
            {
                Vin1label.Visibility = (value == true) ? System.Windows.Visibility.Visible : System.Windows.Visibility.Hidden;
                Vin2label.Visibility = (value == true) ? System.Windows.Visibility.Visible : System.Windows.Visibility.Hidden;
            }
        }
        public bool isVoutVisible
        {
            set
            {
                Vout1label.Visibility = (value == true) ? System.Windows.Visibility.Visible : System.Windows.Visibility.Hidden;
                Vout2label.Visibility = (value == true) ? System.Windows.Visibility.Visible : System.Windows.Visibility.Hidden;
            }
        }

        #endregion

        #region Implicit Events

        /// <summary>
        /// This class never invokes the event itself; OnKeyUp hands it to the base class's
        /// OnElementValueChanged.
        /// </summary>
        public event EventHandler<DataEventArgs<UIFilterDataChanged>> ElementChanged;

        #endregion

        #region ITwoPoleMFB

        public string R2
        {
            get { return R2textBox.Text.Trim(); }
            // R2 has a single box, so unlike the other component setters, only R2textBox is
            // written.
            set { R2textBox.Text = value; }
        }

        public string C2
        {
            get { return C2textBox.Text.Trim(); }
            set { C2textBox.Text = value; C2textBox_2.Text = value; }
        }

        public string R3
        {
            get { throw new System.NotImplementedException(); }
            set { throw new System.NotImplementedException(); }
        }

        public string C3
        {
            get { return C3textBox.Text.Trim(); }
            set { C3textBox.Text = value; C3textBox_2.Text = value; }
        }

        public string R4
        {
            get { throw new System.NotImplementedException(); }
            set { throw new System.NotImplementedException(); }
        }

        public string R5
        {
            get { throw new System.NotImplementedException(); }
            set { throw new System.NotImplementedException(); }
        }

        #endregion

        #region Window Events

        /// <summary>
        /// Captures the text at focus time so a later Escape or loss of focus can restore it; it is
        /// trimmed here, unlike the raw text that the setters write.
        /// </summary>
        void OnGotFocus(object sender, System.Windows.RoutedEventArgs e)
        {
            if (sender != null)
            {
                OriginalValue = ((TextBox)sender).Text.Trim();
            }
        }

        /// <summary>
        /// Puts back the text captured by OnGotFocus into the box losing focus; this runs on every
        /// focus loss, including after Return or Tab has already reported the typed value.
        /// </summary>
        void OnLostFocus(object sender, System.Windows.RoutedEventArgs e)
        {
            if (sender != null)
            {
                ((TextBox)sender).Text = OriginalValue;
            }
        }

        private void OnKeyUp(object sender, KeyEventArgs e)
        {
            // Escape restores the captured text without reporting any change.
            if (e.Key == Key.Escape)
            {
                ((TextBox)sender).Text = OriginalValue;
            }
            else
            {
                TextBox txtElement = ((TextBox)sender);

                // A key released in the gain box is treated as coming from C1textBox: the tag, the
                // name check and the text sent below are all C1's, not the gain box's.
                if (txtElement.Name == text_PassbandGain.Name)
                {
                    txtElement = C1textBox;
                }
                
                // Only Return and Tab report a value; any other key leaves the text as typed,
                // reports nothing and leaves the event unhandled.
                if (e.Key == Key.Return || e.Key == Key.Tab)
                {
                    // Requires the box's Tag to appear inside its Name: a box named R1textBox with
                    // Tag "R1" passes because IndexOf returns 0, while Tag "C2" gives -1 and
                    // throws with a message naming the tag, the box and this control.
                    if (txtElement.Name.IndexOf(txtElement.Tag.ToString()) < 0)
                    {
                        throw new System.Exception(FilterProDT.Resources.MessagesResource.EXC_TAG_NAME_COMPONENT_MISMATCH_1 + txtElement.Tag.ToString() + FilterProDT.Resources.MessagesResource.EXC_TAG_NAME_COMPONENT_MISMATCH_2 + txtElement.Name + FilterProDT.Resources.MessagesResource.EXC_TAG_NAME_COMPONENT_MISMATCH_3 + this.ToString());
                    }       
                    else
                    {
                        // Sends the tag as the component identifier, the box's untrimmed text, the
                        // current stage, gain, response and topology texts, and this control's
                        // ElementChanged event.
                        OnElementValueChanged(txtElement.Tag.ToString(), txtElement.Text, this.FilterStage, this.PassbandGain, this.FilterResponse, this.FilterTopology, this.ElementChanged);
                    }
                    
                    // Reached only after a successful report, since the exception above skips it;
                    // it marks the Return or Tab key as handled for the rest of its routing.
                    e.Handled = true;
                }
            }
        }

        #endregion
    }
}
