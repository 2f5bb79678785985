/*
 * Implements IAnnotate for the high-pass picture. Five of the nine selection flags are bool
 * dependency properties, so the XAML can bind or trigger on them and show which parameter box has
 * focus. The other four are fixed at false because a high-pass design has none of those
 * parameters. Setting a flag through its CLR property only calls SetValue, so any change
 * notification comes from the dependency property system.
 */
using System.Windows;
using System.Windows.Controls;

namespace FilterProDT.CustomControls
{
    /// <summary>
    /// Interaction logic for AnnotatedHighpass.xaml
    /// </summary>
    public partial class AnnotatedHighpass : UserControl, IAnnotate
    {
        #region dependency properties

        /// <summary>
        /// The five parameters a high-pass design asks for. The registered names equal the CLR
        /// property names; all default to false.
        /// </summary>
        public static DependencyProperty isGainSelectedProperty =
            DependencyProperty.Register("isGainSelected", typeof(bool), typeof(AnnotatedHighpass));
        public static DependencyProperty isStopbandAttenuationSelectedProperty =
            DependencyProperty.Register("isStopbandAttenuationSelected", typeof(bool), typeof(AnnotatedHighpass));
        public static DependencyProperty isPassbandFrequencySelectedProperty =
            DependencyProperty.Register("isPassbandFrequencySelected", typeof(bool), typeof(AnnotatedHighpass));
        public static DependencyProperty isPassbandRippleSelectedProperty =
            DependencyProperty.Register("isPassbandRippleSelected", typeof(bool), typeof(AnnotatedHighpass));
        public static DependencyProperty isStopbandFrequencySelectedProperty =
            DependencyProperty.Register("isStopbandFrequencySelected", typeof(bool), typeof(AnnotatedHighpass));

        #endregion

        #region IAnnotate

        public bool isGainSelected
        {
            // The unboxing cast holds because the property is registered as bool with no metadata,
            // so GetValue returns false until a value is set and never null.
            get { return (bool)GetValue(isGainSelectedProperty); }
            // XAML and bindings call SetValue directly, so logic added to this setter would not
            // run for them.
            set { SetValue(isGainSelectedProperty, value); }
        }

        public bool isStopbandAttenuationSelected
        {
            get { return (bool)GetValue(isStopbandAttenuationSelectedProperty); }
            set { SetValue(isStopbandAttenuationSelectedProperty, value); }
        }

        public bool isPassbandFrequencySelected
        {
            get { return (bool)GetValue(isPassbandFrequencySelectedProperty); }
            set { SetValue(isPassbandFrequencySelectedProperty, value); }
        }

        public bool isPassbandRippleSelected
        {
            get { return (bool)GetValue(isPassbandRippleSelectedProperty); }
            set { SetValue(isPassbandRippleSelectedProperty, value); }
        }

        public bool isStopbandFrequencySelected
        {
            get { return (bool)GetValue(isStopbandFrequencySelectedProperty); }
            set { SetValue(isStopbandFrequencySelectedProperty, value); }
        }

        /// <summary>
        /// A high-pass design has no centre frequency, bandwidths or phase shift: these flags are
        /// always false and ignore writes.
        /// </summary>
        public bool isCenterFrequencySelected
        {
            get { return false; }
            set { }
        }

        public bool isPassbandBandwidthSelected
        {
            get { return false; }
            set { }
        }

        public bool isStopbandBandwidthSelected
        {
            get { return false; }
            set { }
        }

        public bool isPhaseShiftSelected
        {
            get { return false; }
            set { }
        }

        #endregion

        public AnnotatedHighpass()
        {
            // InitializeComponent loads the XAML, which may bind to the flags above. The static
            // property fields are already registered by then, because static fields are
            // initialised before any instance constructor runs.
            InitializeComponent();
        }
    }
}
