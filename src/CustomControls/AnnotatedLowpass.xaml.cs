/*
 * Holds the annotated lowpass control's selection flags, one boolean per filter parameter. Five
 * flags are registered WPF dependency properties whose CLR wrappers only get and set through the
 * property system. The flags for center frequency, the two bandwidths and phase shift are plain
 * properties that read false and discard writes, so reading them is harmless and setting them has
 * no effect.
 */
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media.Animation;

namespace FilterProDT.CustomControls {
    using FilterPro.Common;

    /// <summary>
    /// Interaction logic for AnnotatedLowpass.xaml
    /// </summary>
    public partial class AnnotatedLowpass : UserControl, IAnnotate {
        #region dependency properties
        /// <summary>
        /// Registered without metadata, so the default is false and no change callback runs; the
        /// registered name matches the wrapper property, which XAML and bindings rely on.
        /// </summary>
        public static DependencyProperty isGainSelectedProperty =
            DependencyProperty.Register("isGainSelected", typeof(bool), typeof(AnnotatedLowpass));
        public bool isGainSelected {
            get { return (bool)GetValue(isGainSelectedProperty); }
            set { SetValue(isGainSelectedProperty, value); }
        }

        public static DependencyProperty isStopbandAttenuationSelectedProperty =
            DependencyProperty.Register("isStopbandAttenuationSelected", typeof(bool), typeof(AnnotatedLowpass));
        public bool isStopbandAttenuationSelected {
            get { return (bool)GetValue(isStopbandAttenuationSelectedProperty); }
            set { SetValue(isStopbandAttenuationSelectedProperty, value); }
        }

        /// <summary>
        /// Center frequency has no place on a lowpass response, so this reads false and ignores
        /// assignments instead of storing a value.
        /// </summary>
        public bool isCenterFrequencySelected {
            get {
                return false;
            }
            set {
            }
        }

        public static DependencyProperty isPassbandFrequencySelectedProperty =
            DependencyProperty.Register("isPassbandFrequencySelected", typeof(bool), typeof(AnnotatedLowpass));
        public bool isPassbandFrequencySelected {
            get { return (bool)GetValue(isPassbandFrequencySelectedProperty); }
            set { SetValue(isPassbandFrequencySelectedProperty, value); }
        }

        public static DependencyProperty isPassbandRippleSelectedProperty =
            DependencyProperty.Register("isPassbandRippleSelected", typeof(bool), typeof(AnnotatedLowpass));
        public bool isPassbandRippleSelected {
            get { return (bool)GetValue(isPassbandRippleSelectedProperty); }
            set { SetValue(isPassbandRippleSelectedProperty, value); }
        }

        public static DependencyProperty isStopbandFrequencySelectedProperty =
            DependencyProperty.Register("isStopbandFrequencySelected", typeof(bool), typeof(AnnotatedLowpass));
        public bool isStopbandFrequencySelected {
            get { return (bool)GetValue(isStopbandFrequencySelectedProperty); }
            set { SetValue(isStopbandFrequencySelectedProperty, value); }
        }

        /// <summary>
        /// Like the center frequency flag, the passband and stopband bandwidth and phase shift
        /// flags are fixed at false and drop any assigned value.
        /// </summary>
        public bool isPassbandBandwidthSelected {
            get {
                return false;
            }
            set {
            }
        }

        public bool isStopbandBandwidthSelected {
            get {
                return false;
            }
            set {
            }
        }

        public bool isPhaseShiftSelected {
            get {
                return false;
            }
            set {
            }
        }
        #endregion

        /// <summary>
        /// Builds the control's content from its XAML; no flag is set here, so all of them start at
        /// false.
        /// </summary>
        public AnnotatedLowpass() {
            InitializeComponent();
        }
    }
}
