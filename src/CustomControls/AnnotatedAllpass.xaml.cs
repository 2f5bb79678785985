/*
 * Registers three bool WPF dependency properties on this user control, for gain, passband
 * frequency and phase shift selection, so XAML bindings, styles and triggers can read and set
 * them. Each one pairs a static registered identifier with an instance wrapper that only forwards
 * to GetValue and SetValue, and the value lives in the WPF property system rather than in a field
 * of this class.
 */
#region System Namespaces
using System;
#endregion

#region User-Defined Namespaces
using System.Windows;
using System.Windows.Media.Animation;
using System.Windows.Controls;

#endregion

namespace FilterProDT.CustomControls
{
    /// <summary>
    /// Interaction logic for AnnotatedAllpass.xaml
    /// </summary>
    public partial class AnnotatedAllpass : UserControl, IAnnotate
    {
        #region Private Members

        /// <summary>
        /// Registered without metadata, so each flag starts at false; the name string passed to
        /// Register matches the wrapper property of the same name, which WPF relies on when XAML
        /// sets the property by name.
        /// </summary>
        public static DependencyProperty isGainSelectedProperty = DependencyProperty.Register("isGainSelected", typeof(bool), typeof(FilterProDT.CustomControls.AnnotatedAllpass));
        public static DependencyProperty isPassbandFrequencySelectedProperty = DependencyProperty.Register("isPassbandFrequencySelected", typeof(bool), typeof(FilterProDT.CustomControls.AnnotatedAllpass));
        public static DependencyProperty isPhaseShiftSelectedProperty = DependencyProperty.Register("isPhaseShiftSelected", typeof(bool), typeof(FilterProDT.CustomControls.AnnotatedAllpass));

        #endregion

        #region Constructors

        public AnnotatedAllpass()
        {
            // Loads the elements declared in the XAML half of this partial class; named elements
            // can be used only after it returns.
            InitializeComponent();
        }

        #endregion

        #region IAnnotate

        /// <summary>
        /// The accessors stay limited to GetValue and SetValue because bindings, styles and
        /// animations write the dependency property directly and bypass this wrapper; the bool cast
        /// holds because the registered default is false, never null.
        /// </summary>
        public bool isGainSelected
        {
            get { return (bool)GetValue(isGainSelectedProperty); }
            set { SetValue(isGainSelectedProperty, value); }
        }

        public bool isStopbandAttenuationSelected
        {
            get
            {
                throw new NotImplementedException();
            }
            set
            {
                throw new NotImplementedException();
            }
        }

        public bool isCenterFrequencySelected
        {
            get
            {
                throw new NotImplementedException();
            }
            set
            {
                throw new NotImplementedException();
            }
        }

        public bool isPassbandFrequencySelected
        {
            get { return (bool)GetValue(isPassbandFrequencySelectedProperty); }
            set { SetValue(isPassbandFrequencySelectedProperty, value); }
        }

        public bool isPassbandRippleSelected
        {
            get
            {
                throw new NotImplementedException();
            }
            set
            {
                throw new NotImplementedException();
            }
        }

        public bool isStopbandFrequencySelected
        {
            get
            {
                throw new NotImplementedException();
            }
            set
            {
                throw new NotImplementedException();
            }
        }

        public bool isPassbandBandwidthSelected
        {
            get
            {
                throw new NotImplementedException();
            }
            set
            {
                throw new NotImplementedException();
            }
        }

        public bool isStopbandBandwidthSelected
        {
            get
            {
                throw new NotImplementedException();
            }
            set
            {
                throw new NotImplementedException();
            }
        }

        public bool isPhaseShiftSelected
        {
            get { return (bool)GetValue(isPhaseShiftSelectedProperty); }
            set { SetValue(isPhaseShiftSelectedProperty, value); }
        }

        #endregion
    }
}
