namespace FilterProDT.CustomControls.FilterControls.Highpass
{
    using System;
    using System.Linq;
    using System.Windows;
    using System.Windows.Controls;
    using System.Windows.Input;
    using FilterPro.Common;


    /// <summary>
    /// Interaction logic for Highpass_1Pole_UnityGain.xaml
    /// </summary>
    public partial class Highpass_1Pole_UnityGain : FilterControls.FilterStage, IOnePoleUnityGain
    {
        #region Private data members

        private EventHandler<DataEventArgs<UIFilterDataChanged>> _elementChanged;

        #endregion

        #region Constructor & Destructor
        public Highpass_1Pole_UnityGain()
        {
            InitializeComponent();

            // Handlers are attached after InitializeComponent because the named fields are null
            // until then. All three boxes share the same three handlers.
            foreach (TextBox tb in new TextBox[] { text_C1, text_R1, text_PassbandGain })
            {

                tb.GotFocus += new RoutedEventHandler(text_Compenent_GotFocus);
                tb.KeyUp += new KeyEventHandler(text_Component_KeyUp);
                tb.LostFocus += new RoutedEventHandler(text_Component_LostFocus);

            }

        }
        #endregion

        #region IFilterStage Interface

        /// <summary>
        /// ElementChanged
        /// </summary>
        public event System.EventHandler<FilterPro.Common.DataEventArgs<FilterPro.Common.UIFilterDataChanged>> ElementChanged
        {
            add
            {
                // Locking serializes subscribe and unsubscribe, because combining delegates is a
                // read-modify-write on the field.
                lock (this)
                {
                    _elementChanged += value;
                }
            }
            remove
            {
                lock (this)
                {
                    _elementChanged -= value;
                }
            }
        }

        /// <summary>
        /// R1
        /// </summary>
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

        /// <summary>
        /// C1
        /// </summary>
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
        /// FilterStage
        /// </summary>
        public string FilterStage
        {
            get
            {
                // This throws on null if FilterStage has not been set yet.
                return label_FilterStage.Content.ToString();
            }
            set
            {
                label_FilterStage.Content = value;
            }
        }

        /// <summary>
        /// PassbandGain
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
        /// NaturalFrequency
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

        /// <summary>
        /// FilterResponse
        /// </summary>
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

        /// <summary>
        /// FilterTopology
        /// </summary>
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

        /// <summary>
        /// Q
        /// </summary>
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

        /// <summary>
        /// GainBandwidthProduct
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
        /// IsVinVisible
        /// </summary>
        public bool isVinVisible
        {
            set
            {
                // Hidden keeps the label's layout slot, so the grid columns keep their width when
                // Vin is not shown.
                label_Vin.Visibility = value ? System.Windows.Visibility.Visible : System.Windows.Visibility.Hidden;
            }
        }


        /// <summary>
        /// IsVoutVisible
        /// </summary>
        public bool isVoutVisible
        {
            set
            {
                label_Vout.Visibility = value ? System.Windows.Visibility.Visible : System.Windows.Visibility.Hidden;
            }
        }

        /// <summary>
        /// Value of the text box when it got focus.
        /// </summary>
        public string OriginalValue { get; set; }

        #endregion

        #region Private methods

        /// <summary>
        /// Handles KeyUp event on the text_Component text box for all Text controls.
        /// On Escape, the text is restore to the original value.
        /// On Return and Tab, ElementValueChanged while be called to notifiy observers.
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void text_Component_KeyUp(object sender, KeyEventArgs e)
        {
            // Escape only restores the text and never notifies listeners. The key is left
            // unhandled.
            if (e.Key == System.Windows.Input.Key.Escape)
            {
                ((TextBox)sender).Text = this.OriginalValue;
            }
            else
            {
                TextBox tb = (TextBox)sender;

                // Boxes are matched by Name, so renaming text_PassbandGain in the XAML must be
                // mirrored here.
                if (tb.Name == this.text_PassbandGain.Name)
                {
                    // A gain edit is therefore reported with Tag "C1" and the capacitor's text.
                    // The edited gain reaches listeners only through the PassbandGain argument.
                    tb = this.text_C1;  // use capacitor just to get capacitor type value
                }

                if (e.Key == Key.Return || e.Key == Key.Tab)
                {
                    // Check that tag and name embed same element type
                    if (tb.Name.IndexOf(tb.Tag.ToString()) < 0)
                    {
                        // The check requires the Name to contain the Tag, e.g. "text_R1" contains
                        // "R1". Breaking that pairing in the XAML throws on the first Return or
                        // Tab in that box. A missing Tag throws as well.
                        throw new Exception(FilterProDT.Resources.MessagesResource.EXC_TAG_NAME_COMPONENT_MISMATCH_1
                            + tb.Tag.ToString()
                            + FilterProDT.Resources.MessagesResource.EXC_TAG_NAME_COMPONENT_MISMATCH_2
                            + tb.Name
                            + FilterProDT.Resources.MessagesResource.EXC_TAG_NAME_COMPONENT_MISMATCH_3
                            + this.ToString());
                    }

                    // FilterStage, FilterResponse and FilterTopology read label Content, which the
                    // XAML leaves unset. They must be assigned before Return or Tab, or ToString
                    // throws on null.
                    OnElementValueChanged(tb.Tag.ToString(),
                                            tb.Text,
                                            this.FilterStage,
                                            this.PassbandGain,
                                            this.FilterResponse,
                                            this.FilterTopology,
                                            _elementChanged);
                    // This is reached only if no listener throws. Marking the key handled keeps
                    // Return and Tab from bubbling to parent handlers.
                    e.Handled = true;
                }
            }

        }

        /// <summary>
        /// Restore original value from text box when losing focus.
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void text_Component_LostFocus(object sender, RoutedEventArgs e)
        {
            ((TextBox)sender).Text = this.OriginalValue;
        }

        /// <summary>
        /// On Got Focus, preserve the original value of the Textbox so that it can be restore if Escape is pressed.
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void text_Compenent_GotFocus(object sender, RoutedEventArgs e)
        {
            // All three boxes share one OriginalValue. WPF raises LostFocus on the old box before
            // GotFocus on the new one, so each box restores its own value before the next box
            // overwrites it.
            this.OriginalValue = ((TextBox)sender).Text;
        }

        #endregion
    }
}
