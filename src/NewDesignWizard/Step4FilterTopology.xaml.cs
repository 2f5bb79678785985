/*
 * A wizard page for choosing a filter topology. The filter type and order are stored as strings.
 * When the page loads, SetDefaultValues shows only the radio buttons valid for that order and type
 * and makes sure one of them is checked. The load handler then calls the handler of whichever
 * button is checked. Each handler copies that button's Tag into the filterTopology dependency
 * property and swaps the schematic template in imageContentControl to match the filter type, or
 * clears it.
 */
using System.Windows;
using System.Windows.Controls;

namespace FilterProDT.NewDesignWizard
{
    /// <summary>
    /// Interaction logic for Step4FilterTopology.xaml
    /// </summary>
    public partial class Step4FilterTopology : UserControl
    {
        /// <summary>
        /// These are compared as exact, case-sensitive strings against literals such as "1",
        /// "Allpass" and "Lowpass".
        /// </summary>
        string _filterType;        
        string _filterOrder;
        /// <summary>
        /// Holds the Tag text of the checked radio button, a FilterTopology name such as "SallenKey".
        /// </summary>
        public static DependencyProperty filterTopologyProperty = DependencyProperty.Register(
                                             "filterTopology",
                                             typeof(string),
                                             typeof(Step4FilterTopology));


        /// <summary>
        /// Because this is a dependency property, its value can be bound or watched from outside.
        /// The wrapper only forwards to GetValue and SetValue.
        /// </summary>
        public string filterTopology
        {
            get { return (string)GetValue(filterTopologyProperty); }
            set { SetValue(filterTopologyProperty, value); }
        }


        /// <summary>
        /// This and filterOrder are set-only. They take effect only when
        /// Step4FilterTopology1_Loaded next runs SetDefaultValues.
        /// </summary>
        public string filterType
        {
            set { _filterType = value; }
        }

        public string filterOrder
        {
            set { _filterOrder = value; }
        }
        public Step4FilterTopology()
        {
            InitializeComponent();
        }

        public Step4FilterTopology(string ftype, string fOrder)
            : this()
        {

            _filterType = ftype;
            _filterOrder = fOrder;
        }

        /// <summary>
        /// Order "1" offers only the two real-pole choices. Any other order string, including null,
        /// is treated as a higher order, which offers MFB, MFB differential and usually Sallen-Key.
        /// The filter type then removes the choices it cannot use and picks a default if nothing
        /// visible is checked.
        /// </summary>
        private void SetDefaultValues()
        {
            if (_filterOrder == "1")
            {
                this.rbSallenKey.Visibility = Visibility.Collapsed;                
                this.rbMultipleFeedback.Visibility = Visibility.Collapsed;
                this.rbMultipleFeedbackFD.Visibility = Visibility.Collapsed;

                this.rbRealPole.Visibility = Visibility.Visible;
                this.rbRealPoleFD.Visibility = Visibility.Visible;

                // Allpass at order 1 has no differential real-pole option. The button is also
                // unchecked, so a hidden choice cannot stay selected.
                if (this._filterType == "Allpass")
                {
                    this.rbRealPoleFD.Visibility = Visibility.Collapsed;
                    this.rbRealPoleFD.IsChecked = false;
                }

                // An existing real-pole choice is kept. For example, Lowpass with rbRealPoleFD
                // checked stays differential, while Allpass clears it above and falls back to
                // rbRealPole. The casts require IsChecked to be non-null.
                if (!(bool)this.rbRealPole.IsChecked && !(bool)this.rbRealPoleFD.IsChecked)
                {
                    this.rbRealPole.IsChecked = true;                    
                }
               
            }

            else
            {
                this.rbMultipleFeedback.Visibility = Visibility.Visible;
                this.rbMultipleFeedbackFD.Visibility = Visibility.Visible;

                this.rbRealPole.Visibility = Visibility.Collapsed;
                this.rbRealPoleFD.Visibility = Visibility.Collapsed;

                // Every higher-order type except Allpass can use Sallen-Key.
                if (this._filterType != "Allpass")
                {
                    this.rbSallenKey.Visibility = Visibility.Visible;

                    if (_filterType == "Bandstop")
                    {
                        // Bandstop has no differential MFB option, so that button is hidden and
                        // unchecked, as in the order-1 Allpass case.
                        this.rbMultipleFeedbackFD.Visibility = Visibility.Collapsed;
                        this.rbMultipleFeedbackFD.IsChecked = false;
                    }

                    // This only defaults to Sallen-Key when none of the three higher-order buttons
                    // is checked. A user's earlier choice survives reloading the page.
                    if (!(bool)this.rbSallenKey.IsChecked && !(bool)this.rbMultipleFeedback.IsChecked
                        && !(bool)this.rbMultipleFeedbackFD.IsChecked)
                    {
                        this.rbSallenKey.IsChecked = true;                        
                    }                   
                }

                else
                {
                    // Higher-order Allpass allows only MFB. It is checked unconditionally, so any
                    // earlier choice is replaced.
                    this.rbSallenKey.Visibility = Visibility.Collapsed;
                    this.rbMultipleFeedbackFD.Visibility = Visibility.Collapsed;

                    this.rbMultipleFeedback.IsChecked = true;
                    
                }
            }
        }
        /// <summary>
        /// The checked button's handler is called directly, so filterTopology and the schematic are
        /// set even when no Checked event fires, for example when the button was already checked.
        /// The checks run in a fixed order, and the first checked button wins.
        /// </summary>
        private void Step4FilterTopology1_Loaded(object sender, RoutedEventArgs e)
        {
            SetDefaultValues();
            
            if ((bool)this.rbSallenKey.IsChecked)                    
                rbSallenKey_Checked(sender, e);

            else if ((bool)this.rbMultipleFeedback.IsChecked)                            
                rbMultipleFeedback_Checked(sender, e);

            else if ((bool)this.rbRealPole.IsChecked)                                
                rbRealPole_Checked(sender, e);

            else if ((bool)this.rbMultipleFeedbackFD.IsChecked)                             
                rbMultipleFeedbackFD_Checked(sender, e);

            else if ((bool)this.rbRealPoleFD.IsChecked)
                rbRealPoleFD_Checked(sender, e);
        }

        private void rbSallenKey_Checked(object sender, RoutedEventArgs e)
        {
            // The Tag must be set on each button, because a null Tag would throw on ToString.
            this.filterTopology = this.rbSallenKey.Tag.ToString();

            // The field is null until InitializeComponent has connected it, so a Checked event
            // raised earlier skips the image update but still records the topology.
            if (imageContentControl != null)
            {
                // FindResource throws if a key is missing. A filter type with no Sallen-Key
                // schematic gets a null template, which leaves the image area empty.
                if (_filterType == "Lowpass")
                    imageContentControl.Template = (ControlTemplate)this.FindResource("imgSKlowpass");
                else if (_filterType == "Highpass")
                    imageContentControl.Template = (ControlTemplate)this.FindResource("imgSKhighpass");
                else if (_filterType == "Bandpass")
                    imageContentControl.Template = (ControlTemplate)this.FindResource("imgSKbandpass");
                else if (_filterType == "Bandstop")
                    imageContentControl.Template = (ControlTemplate)this.FindResource("imgSKbandstop");
                else if (_filterType == "Allpass")
                    imageContentControl.Template = (ControlTemplate)this.FindResource("imgSKallpass");
                else
                    imageContentControl.Template = null;
            }
            
            // Marking the event handled stops the routed Checked event from bubbling to ancestor
            // elements.
            e.Handled = true;
        }

        private void rbMultipleFeedback_Checked(object sender, RoutedEventArgs e)
        {
            this.filterTopology = this.rbMultipleFeedback.Tag.ToString();

            if (imageContentControl != null)
            {
                if (_filterType == "Lowpass")
                    imageContentControl.Template = (ControlTemplate)this.FindResource("imgMFBlowpass");
                else if (_filterType == "Highpass")
                    imageContentControl.Template = (ControlTemplate)this.FindResource("imgMFBhighpass");
                else if (_filterType == "Bandpass")
                    imageContentControl.Template = (ControlTemplate)this.FindResource("imgMFBbandpass");
                else if (_filterType == "Bandstop")
                    imageContentControl.Template = (ControlTemplate)this.FindResource("imgMFBbandstop");
                else if (_filterType == "Allpass")
                    imageContentControl.Template = (ControlTemplate)this.FindResource("imgMFBallpass");
                else
                    imageContentControl.Template = null;
            }
            e.Handled = true;
        }

        /// <summary>
        /// There is no real-pole schematic for Bandpass or Bandstop, so those types get a null
        /// template.
        /// </summary>
        private void rbRealPole_Checked(object sender, RoutedEventArgs e)
        {
            this.filterTopology = this.rbRealPole.Tag.ToString();
            if (imageContentControl != null)
            {
                if (_filterType == "Lowpass")
                    imageContentControl.Template = (ControlTemplate)this.FindResource("lowPass1PoleUnityGain");
                else if (_filterType == "Highpass")
                    imageContentControl.Template = (ControlTemplate)this.FindResource("highPass1PoleUnityGain");
                else if (_filterType == "Allpass")
                    imageContentControl.Template = (ControlTemplate)this.FindResource("allPass1Pole");
                else
                    imageContentControl.Template = null;
            }
            e.Handled = true;
        }

        /// <summary>
        /// There are no differential MFB schematics for Bandstop or Allpass, which matches
        /// SetDefaultValues hiding this button for those types.
        /// </summary>
        private void rbMultipleFeedbackFD_Checked(object sender, RoutedEventArgs e)
        {
            this.filterTopology = this.rbMultipleFeedbackFD.Tag.ToString();

            if (imageContentControl != null)
            {
                if (_filterType == "Lowpass")
                    imageContentControl.Template = (ControlTemplate)this.FindResource("lowPass2PoleDifferentialMFB");
                else if (_filterType == "Highpass")
                    imageContentControl.Template = (ControlTemplate)this.FindResource("highPass2PoleDifferentialMFB");
                else if (_filterType == "Bandpass")
                    imageContentControl.Template = (ControlTemplate)this.FindResource("bandpassDifferentialMFB");
                else
                    imageContentControl.Template = null;
            }

            e.Handled = true;
        }

        /// <summary>
        /// Only Lowpass and Highpass have differential single-pole schematics. Allpass never
        /// reaches this handler through the defaults, because the button is hidden for it.
        /// </summary>
        private void rbRealPoleFD_Checked(object sender, RoutedEventArgs e)
        {
            this.filterTopology = this.rbRealPoleFD.Tag.ToString();
            if (imageContentControl != null)
            {
                if (_filterType == "Lowpass")
                    imageContentControl.Template = (ControlTemplate)this.FindResource("lowPassDifferential1Pole");
                else if (_filterType == "Highpass")
                    imageContentControl.Template = (ControlTemplate)this.FindResource("highPassDifferential1Pole");
                else
                    imageContentControl.Template = null;
            }
            e.Handled = true;
        }

        /// <summary>
        /// Marking Click handled stops clicks inside the panel from bubbling further up the tree.
        /// </summary>
        private void StackPanel_Click(object sender, RoutedEventArgs e)
        {
            e.Handled = true;
        }
    }
}
