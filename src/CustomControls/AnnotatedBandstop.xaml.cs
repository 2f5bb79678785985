/*
 * Holds boolean selection flags for a band-stop user control, exposed through IAnnotate. Six of
 * the flags are dependency properties registered on this class, so XAML styles, triggers and
 * bindings can read and change them with change notification. The passband-frequency,
 * stopband-frequency and phase-shift flags are plain auto-properties that have neither.
 */
using System.Windows;
using System.Windows.Controls;

namespace FilterProDT.CustomControls
{
    /// <summary>
    /// Interaction logic for AnnotatedBandstop.xaml
    /// </summary>
    public partial class AnnotatedBandstop : UserControl, IAnnotate
    {
        /// <summary>
        /// Each property is registered without metadata, so it starts as false, the default of
        /// bool. The name string must match the wrapper property's name below, or XAML and bindings
        /// that use the name won't reach the same value.
        /// </summary>
        public static DependencyProperty isGainSelectedProperty = DependencyProperty.Register("isGainSelected", typeof(bool), typeof(AnnotatedBandstop));
        public static DependencyProperty isStopbandAttenuationSelectedProperty = DependencyProperty.Register("isStopbandAttenuationSelected", typeof(bool), typeof(AnnotatedBandstop));
        public static DependencyProperty isCenterFrequencySelectedProperty = DependencyProperty.Register("isCenterFrequencySelected", typeof(bool), typeof(AnnotatedBandstop));
        public static DependencyProperty isPassbandRippleSelectedProperty = DependencyProperty.Register("isPassbandRippleSelected", typeof(bool), typeof(AnnotatedBandstop));
        public static DependencyProperty isPassbandBandwidthSelectedProperty = DependencyProperty.Register("isPassbandBandwidthSelected", typeof(bool), typeof(AnnotatedBandstop));
        public static DependencyProperty isStopbandBandwidthSelectedProperty = DependencyProperty.Register("isStopbandBandwidthSelected", typeof(bool), typeof(AnnotatedBandstop));

        public AnnotatedBandstop()
        {
            InitializeComponent();
        }

        public bool isGainSelected
        {
            get
            {
                // The wrapper only forwards to GetValue and SetValue. WPF sets dependency
                // properties from XAML and bindings without calling these accessors, so any extra
                // logic placed here would be skipped in those cases.
                return (bool)GetValue(isGainSelectedProperty);
            }
            set
            {
                SetValue(isGainSelectedProperty, value);
            }
        }

        public bool isStopbandAttenuationSelected
        {
            get
            {
                return (bool)GetValue(isStopbandAttenuationSelectedProperty);
            }
            set
            {
                SetValue(isStopbandAttenuationSelectedProperty, value);
            }
        }

        public bool isCenterFrequencySelected
        {
            get
            {
                return (bool)GetValue(isCenterFrequencySelectedProperty);
            }
            set
            {
                SetValue(isCenterFrequencySelectedProperty, value);
            }
        }

        /// <summary>
        /// This is a plain auto-property, so changes raise no notification and it cannot be the
        /// target of a binding, unlike the dependency-property flags.
        /// </summary>
        public bool isPassbandFrequencySelected { get; set; }

        public bool isPassbandRippleSelected
        {
            get
            {
                return (bool)GetValue(isPassbandRippleSelectedProperty);
            }
            set
            {
                SetValue(isPassbandRippleSelectedProperty, value);
            }
        }

        public bool isStopbandFrequencySelected { get; set; }

        public bool isPhaseShiftSelected { get; set; }

        public bool isPassbandBandwidthSelected
        {
            get
            {
                return (bool)GetValue(isPassbandBandwidthSelectedProperty);
            }
            set
            {
                SetValue(isPassbandBandwidthSelectedProperty, value);
            }
        }

        public bool isStopbandBandwidthSelected
        {
            get
            {
                return (bool)GetValue(isStopbandBandwidthSelectedProperty);
            }
            set
            {
                SetValue(isStopbandBandwidthSelectedProperty, value);
            }
        }
    }
}
