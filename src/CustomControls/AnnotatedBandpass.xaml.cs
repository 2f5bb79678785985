/*
 * Provides a user control whose boolean flags mark which filter parameters are selected for
 * annotation, and implements IAnnotate with them. Six flags are registered dependency properties
 * with CLR wrappers, so XAML bindings, styles and triggers can read and set them. The passband
 * frequency, stopband frequency and phase shift flags have no backing property and throw
 * NotSupportedException on both get and set.
 */
using System.Windows;
using System.Windows.Controls;
using FilterPro.Common;

namespace FilterProDT.CustomControls
{
    /// <summary>
    /// Interaction logic for AnnotatedBandpass.xaml
    /// </summary>
    public partial class AnnotatedBandpass : UserControl, IAnnotate
    {
        /// <summary>
        /// Each property is registered without metadata, so each flag starts at false. Each
        /// registered name matches its wrapper property, which lets XAML resolve it.
        /// </summary>
        public static DependencyProperty isGainSelectedProperty = DependencyProperty.Register("isGainSelected", typeof(bool), typeof(AnnotatedBandpass));
        public static DependencyProperty isStopbandAttenuationSelectedProperty = DependencyProperty.Register("isStopbandAttenuationSelected", typeof(bool), typeof(AnnotatedBandpass));
        public static DependencyProperty isCenterFrequencySelectedProperty = DependencyProperty.Register("isCenterFrequencySelected", typeof(bool), typeof(AnnotatedBandpass));
        public static DependencyProperty isPassbandRippleSelectedProperty = DependencyProperty.Register("isPassbandRippleSelected", typeof(bool), typeof(AnnotatedBandpass));
        public static DependencyProperty isPassbandBandwidthSelectedProperty = DependencyProperty.Register("isPassbandBandwidthSelected", typeof(bool), typeof(AnnotatedBandpass));
        public static DependencyProperty isStopbandBandwidthSelectedProperty = DependencyProperty.Register("isStopbandBandwidthSelected", typeof(bool), typeof(AnnotatedBandpass));

        /// <summary>
        /// The wrappers only forward to GetValue and SetValue. Bindings and styles set the
        /// dependency property directly and skip the wrapper, so logic added to a setter here would
        /// not run for them.
        /// </summary>
        public bool isGainSelected
        {
            get { return (bool)GetValue(isGainSelectedProperty); }
            set { SetValue(isGainSelectedProperty, value); }
        }

        public bool isStopbandAttenuationSelected
        {
            get { return (bool)GetValue(isStopbandAttenuationSelectedProperty); }
            set { SetValue(isStopbandAttenuationSelectedProperty, value); }
        }

        public bool isCenterFrequencySelected
        {
            get { return (bool)GetValue(isCenterFrequencySelectedProperty); }
            set { SetValue(isCenterFrequencySelectedProperty, value); }
        }

        /// <summary>
        /// This flag has no dependency property behind it. Any read or write, including one made
        /// through IAnnotate, throws NotSupportedException.
        /// </summary>
        public bool isPassbandFrequencySelected
        {
            get
            {
                throw new System.NotSupportedException();
            }
            set
            {
                throw new System.NotSupportedException();
            }
        }

        public bool isPassbandRippleSelected
        {
            get { return (bool)GetValue(isPassbandRippleSelectedProperty); }
            set { SetValue(isPassbandRippleSelectedProperty, value); }
        }

        public bool isStopbandFrequencySelected
        {
            get
            {
                throw new System.NotSupportedException();
            }
            set
            {
                throw new System.NotSupportedException();
            }
        }

        /// <summary>
        /// Like the passband and stopband frequency flags, phase shift selection is not supported
        /// and throws on any access.
        /// </summary>
        public bool isPhaseShiftSelected
        {
            get
            {
                throw new System.NotSupportedException();
            }
            set
            {
                throw new System.NotSupportedException();
            }
        }

        public bool isPassbandBandwidthSelected
        {
            get { return (bool)GetValue(isPassbandBandwidthSelectedProperty); }
            set { SetValue(isPassbandBandwidthSelectedProperty, value); }
        }

        public bool isStopbandBandwidthSelected
        {
            get { return (bool)GetValue(isStopbandBandwidthSelectedProperty); }
            set { SetValue(isStopbandBandwidthSelectedProperty, value); }
        }

        /// <summary>
        /// Loads the XAML layout. The flags need no setup beyond their registered defaults.
        /// </summary>
        public AnnotatedBandpass()
        {
            this.InitializeComponent();
        }
    }
}
