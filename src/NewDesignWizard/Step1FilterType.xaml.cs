/*
 * Wizard step where the user picks a filter type with five radio buttons. On load, the filterType
 * dependency property checks the matching button. Each button's Checked handler then writes that
 * button's Tag text back into filterType, so the property carries the choice out of the step. The
 * selection-changed handler shows only the preview image for the checked button.
 */
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Media;

namespace FilterProDT.NewDesignWizard
{
    /// <summary>
    /// Interaction logic for Step1FilterType.xaml
    /// </summary>
    public partial class Step1FilterType : UserControl
    
    {
        /// <summary>
        /// Registered without metadata, so its default is null, which the Loaded handler treats as
        /// lowpass.
        /// </summary>
        public static DependencyProperty filterTypeProperty = DependencyProperty.Register("filterType", typeof(string), typeof(Step1FilterType));

        /// <summary>
        /// Keep this wrapper to GetValue/SetValue only, because bindings and XAML set the property
        /// through the dependency system and bypass this setter.
        /// </summary>
        public string filterType
        {
            get { return (string)GetValue(filterTypeProperty); }
            set { SetValue(filterTypeProperty, value); }
        }

        public Step1FilterType()
        {
            InitializeComponent();
            // A new ScaleTransform starts at scale (1,1), so the grid looks unchanged.
            imageGrid.RenderTransform = new ScaleTransform();
        }

        /// <summary>
        /// Buttons are tested in the order highpass, bandpass, bandstop, allpass, and anything else
        /// (including none checked) counts as lowpass. Each branch hides the other four images and
        /// shows one, so exactly one preview stays visible. Hidden keeps an image's layout space,
        /// unlike Collapsed.
        /// </summary>
        private void ftList_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            if (rbHighpass.IsChecked == true)
            {
                ftImageLP.Visibility = System.Windows.Visibility.Hidden;
                ftImageBP.Visibility = System.Windows.Visibility.Hidden;
                ftImageBS.Visibility = System.Windows.Visibility.Hidden;
                ftImageAP.Visibility = System.Windows.Visibility.Hidden;
                ftImageHP.Visibility = System.Windows.Visibility.Visible;
            }
            else if (rbBandpass.IsChecked == true)
            {
                ftImageLP.Visibility = System.Windows.Visibility.Hidden;
                ftImageHP.Visibility = System.Windows.Visibility.Hidden;
                ftImageBS.Visibility = System.Windows.Visibility.Hidden;
                ftImageAP.Visibility = System.Windows.Visibility.Hidden;
                ftImageBP.Visibility = System.Windows.Visibility.Visible;
            }
            else if (rbBandstop.IsChecked == true)
            {
                ftImageLP.Visibility = System.Windows.Visibility.Hidden;
                ftImageHP.Visibility = System.Windows.Visibility.Hidden;
                ftImageBP.Visibility = System.Windows.Visibility.Hidden;
                ftImageAP.Visibility = System.Windows.Visibility.Hidden;
                ftImageBS.Visibility = System.Windows.Visibility.Visible;
            }
            else if (rbAllpass.IsChecked == true)
            {
                ftImageLP.Visibility = System.Windows.Visibility.Hidden;
                ftImageHP.Visibility = System.Windows.Visibility.Hidden;
                ftImageBS.Visibility = System.Windows.Visibility.Hidden;
                ftImageBP.Visibility = System.Windows.Visibility.Hidden;
                ftImageAP.Visibility = System.Windows.Visibility.Visible;
            }
            else
            {
                ftImageHP.Visibility = System.Windows.Visibility.Hidden;
                ftImageBP.Visibility = System.Windows.Visibility.Hidden;
                ftImageBS.Visibility = System.Windows.Visibility.Hidden;
                ftImageAP.Visibility = System.Windows.Visibility.Hidden;
                ftImageLP.Visibility = System.Windows.Visibility.Visible;
            }
        }

        /// <summary>
        /// Setting IsChecked raises Checked only when the value actually changes, and the
        /// rb…_Checked handlers copy the Tag into filterType. Any value other than the four names,
        /// null included, checks lowpass.
        /// </summary>
        private void Step1FilterType_Loaded(object sender, RoutedEventArgs e)
        {
            if (filterType == "Highpass")
            {
                rbHighpass.IsChecked = true;
            }
            else if (filterType == "Bandpass")
            {
                rbBandpass.IsChecked = true;
            }
            else if (filterType == "Bandstop")
            {
                rbBandstop.IsChecked = true;
            }
            else if(filterType == "Allpass")
            {
                rbAllpass.IsChecked = true;
            }
            else
            {
                rbLowpass.IsChecked = true;
            }
        }

        private void rbLowpass_Checked(object sender, RoutedEventArgs e)
        {
            // Tag.ToString() throws if Tag is null. The Tag strings must match the names compared
            // in Loaded, or a reopened step falls back to lowpass.
            filterType = rbLowpass.Tag.ToString();
        }

        private void rbHighpass_Checked(object sender, RoutedEventArgs e)
        {
            filterType = rbHighpass.Tag.ToString();
        }

        private void rbBandpass_Checked(object sender, RoutedEventArgs e)
        {
            filterType = rbBandpass.Tag.ToString();
        }

        private void rbBandstop_Checked(object sender, RoutedEventArgs e)
        {
            filterType = rbBandstop.Tag.ToString();
        }

        private void rbAllpass_Checked(object sender, RoutedEventArgs e)
        {
            filterType = rbAllpass.Tag.ToString();
        }

        private void imageGrid_MouseWheel(object sender, MouseWheelEventArgs e)
        {
        }
    }
}
