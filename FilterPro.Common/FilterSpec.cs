using System;
using System.ComponentModel;

namespace FilterPro.Common
{
    /// <summary>
    /// What the user asks of a filter. 0 means "not set" for every number. Frequencies and bandwidths
    /// are in Hz, attenuations in dB (negative, e.g. -3 and -45), Gain in V/V, PhaseDelay in seconds,
    /// PhaseShift in degrees (NaN allowed). A setter given a value no filter can have throws an
    /// ArgumentException whose message is shown to the user.
    /// </summary>
    [Serializable]
    public class FilterSpec : INotifyPropertyChanged
    {
        public const int MaximumNumberOfPoles = 10;

        private double _gain;
        private double _passbandRipple;
        private double _cornerFrequencyAttenuation;
        private double _stopbandAttenuation;
        private double _passbandFrequency;
        private double _centerFrequency;
        private double _stopbandFrequency;
        private double _passbandBandwidth;
        private double _stopbandBandwidth;
        private double _phaseDelay;
        private double _phaseShift;
        private int _numberOfPoles;
        private bool _forcePoles;

        [field: NonSerialized]
        public event PropertyChangedEventHandler PropertyChanged;

        public double Gain
        {
            get { return _gain; }
            set { SetValue(ref _gain, CheckNotNegative(value, "The gain must be a positive number of V/V."), "Gain"); }
        }

        public double PassbandRipple
        {
            get { return _passbandRipple; }
            set { SetValue(ref _passbandRipple, CheckNotNegative(value, "The passband ripple must be a positive number of dB."), "PassbandRipple"); }
        }

        public double CornerFrequencyAttenuation
        {
            get { return _cornerFrequencyAttenuation; }
            set { SetValue(ref _cornerFrequencyAttenuation, CheckNotPositive(value, "The corner frequency attenuation must be given as a negative number of dB, e.g. -3."), "CornerFrequencyAttenuation"); }
        }

        public double StopbandAttenuation
        {
            get { return _stopbandAttenuation; }
            set { SetValue(ref _stopbandAttenuation, CheckNotPositive(value, "The stopband attenuation must be given as a negative number of dB, e.g. -45."), "StopbandAttenuation"); }
        }

        public double PassbandFrequency
        {
            get { return _passbandFrequency; }
            set { SetValue(ref _passbandFrequency, CheckNotNegative(value, "The passband frequency must be a positive number of Hz."), "PassbandFrequency"); }
        }

        public double CenterFrequency
        {
            get { return _centerFrequency; }
            set { SetValue(ref _centerFrequency, CheckNotNegative(value, "The center frequency must be a positive number of Hz."), "CenterFrequency"); }
        }

        public double StopbandFrequency
        {
            get { return _stopbandFrequency; }
            set { SetValue(ref _stopbandFrequency, CheckNotNegative(value, "The stopband frequency must be a positive number of Hz."), "StopbandFrequency"); }
        }

        public double PassbandBandwidth
        {
            get { return _passbandBandwidth; }
            set { SetValue(ref _passbandBandwidth, CheckNotNegative(value, "The passband bandwidth must be a positive number of Hz."), "PassbandBandwidth"); }
        }

        public double StopbandBandwidth
        {
            get { return _stopbandBandwidth; }
            set { SetValue(ref _stopbandBandwidth, CheckNotNegative(value, "The stopband bandwidth must be a positive number of Hz."), "StopbandBandwidth"); }
        }

        /// <summary>
        /// All-pass delay in seconds.
        /// </summary>
        public double PhaseDelay
        {
            get { return _phaseDelay; }
            set { SetValue(ref _phaseDelay, CheckNotNegative(value, "The phase delay must be a positive number of seconds."), "PhaseDelay"); }
        }

        /// <summary>
        /// All-pass phase shift in degrees; any value, NaN included (it is set outside a binding).
        /// </summary>
        public double PhaseShift
        {
            get { return _phaseShift; }
            set { SetValue(ref _phaseShift, value, "PhaseShift"); }
        }

        /// <summary>
        /// Filter order, 1 to 10 (0 = not set yet).
        /// </summary>
        public int NumberOfPoles
        {
            get { return _numberOfPoles; }
            set
            {
                if (value < 0 || value > MaximumNumberOfPoles)
                {
                    throw new ArgumentException("The number of poles must be between 1 and " + MaximumNumberOfPoles + ".");
                }
                if (_numberOfPoles == value)
                {
                    return;
                }
                _numberOfPoles = value;
                OnPropertyChanged("NumberOfPoles");
                OnPropertyChanged("FilterOrder");
                OnPropertyChanged("NumberOfStages");
                OnPropertyChanged("IsOddNumberedPoles");
            }
        }

        /// <summary>
        /// The order the user picks: the same number as NumberOfPoles; setting it forces that number
        /// of poles.
        /// </summary>
        public int FilterOrder
        {
            get { return NumberOfPoles; }
            set
            {
                NumberOfPoles = value;
                ForcePoles = value > 0;
            }
        }

        /// <summary>
        /// True when the design uses NumberOfPoles instead of the order the stopband needs.
        /// </summary>
        public bool ForcePoles
        {
            get { return _forcePoles; }
            set
            {
                if (_forcePoles != value)
                {
                    _forcePoles = value;
                    OnPropertyChanged("ForcePoles");
                }
            }
        }

        /// <summary>
        /// One stage per pole pair, the odd pole a stage of its own.
        /// </summary>
        public int NumberOfStages
        {
            get { return (_numberOfPoles + 1) / 2; }
        }

        public bool IsOddNumberedPoles
        {
            get { return _numberOfPoles % 2 == 1; }
        }

        /// <summary>
        /// A copy with the same values and no subscribers.
        /// </summary>
        public FilterSpec Clone()
        {
            var copy = (FilterSpec)MemberwiseClone();
            copy.PropertyChanged = null;
            return copy;
        }

        private static double CheckNotNegative(double value, string message)
        {
            if (double.IsNaN(value) || double.IsInfinity(value) || value < 0)
            {
                throw new ArgumentException(message);
            }
            return value;
        }

        private static double CheckNotPositive(double value, string message)
        {
            if (double.IsNaN(value) || double.IsInfinity(value) || value > 0)
            {
                throw new ArgumentException(message);
            }
            return value;
        }

        private void SetValue(ref double field, double value, string propertyName)
        {
            if (field.Equals(value))
            {
                return;
            }
            field = value;
            OnPropertyChanged(propertyName);
        }

        private void OnPropertyChanged(string propertyName)
        {
            PropertyChangedEventHandler handler = PropertyChanged;
            if (handler != null)
            {
                handler(this, new PropertyChangedEventArgs(propertyName));
            }
        }
    }
}
