using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using FilterPro.Common.Enumerations;
using FilterPro.Common.Mathematics;

namespace FilterPro.Common
{
    public static class CommonUtils
    {
        /// <summary>
        /// Chart legend per response; "%ripple%" is replaced with the filter's PassbandRipple.
        /// </summary>
        public static readonly IDictionary<FilterResponse, string> FilterResponseCollection = new Dictionary<FilterResponse, string>
        {
            { FilterResponse.Butterworth, "Butterworth" },
            { FilterResponse.Bessel, "Bessel" },
            { FilterResponse.Chebyshev_05dB, "Chebyshev %ripple% dB" },
            { FilterResponse.Chebyshev_1dB, "Chebyshev %ripple% dB" },
            { FilterResponse.Chebyshev_2dB, "Chebyshev %ripple% dB" },
            { FilterResponse.Chebyshev_3dB, "Chebyshev %ripple% dB" },
            { FilterResponse.Gaussian_6dB, "Gaussian to 6 dB" },
            { FilterResponse.Gaussian_12dB, "Gaussian to 12 dB" },
            { FilterResponse.Linear_Phase_05, "Linear Phase 0.5\u00B0" },
            { FilterResponse.Linear_Phase_005, "Linear Phase 0.05\u00B0" }
        };

        /// <summary>
        /// Tolerance text of each preferred value series.
        /// </summary>
        public static readonly IDictionary<StandardValuePrefferedValueSeries, string> ElementToleranceCollection = new Dictionary<StandardValuePrefferedValueSeries, string>
        {
            { StandardValuePrefferedValueSeries.E6, "20%" },
            { StandardValuePrefferedValueSeries.E12, "10%" },
            { StandardValuePrefferedValueSeries.E24, "5%" },
            { StandardValuePrefferedValueSeries.E48, "2%" },
            { StandardValuePrefferedValueSeries.E96, "1%" },
            { StandardValuePrefferedValueSeries.E192, "0.5%" }
        };

        /// <summary>
        /// Orders 1 to 10.
        /// </summary>
        public static readonly IList<int> FilterOrderCollection = new ReadOnlyCollection<int>(Enumerable.Range(1, FilterSpec.MaximumNumberOfPoles).ToList());

        /// <summary>
        /// Even orders 2 to 10 (band-pass and band-stop).
        /// </summary>
        public static readonly IList<int> FilterEvenOrderCollection = new ReadOnlyCollection<int>(Enumerable.Range(1, FilterSpec.MaximumNumberOfPoles / 2).Select(i => 2 * i).ToList());

        /// <summary>
        /// Largest value, NaN ignored (NaN when there is none).
        /// </summary>
        public static double GetMax(double[] values)
        {
            double max = double.NaN;
            foreach (double value in values)
            {
                if (!double.IsNaN(value) && (double.IsNaN(max) || value > max))
                {
                    max = value;
                }
            }
            return max;
        }

        /// <summary>
        /// Smallest value, NaN ignored (NaN when there is none).
        /// </summary>
        public static double GetMin(double[] values)
        {
            double min = double.NaN;
            foreach (double value in values)
            {
                if (!double.IsNaN(value) && (double.IsNaN(min) || value < min))
                {
                    min = value;
                }
            }
            return min;
        }

        /// <summary>
        /// Attenuation of the designed filter at its corner frequency, relative to the largest gain in
        /// its passband, in dB rounded to 2 decimals (about -3.01 for Butterworth). The corner is the
        /// passband frequency (low-pass, high-pass, all-pass) or the band edges around the center
        /// frequency set by the passband bandwidth (band-pass, band-stop; the mean of both edges).
        /// Read from TransferFunction, interpolated on log frequency; NaN without curve or corner.
        /// </summary>
        public static double CalculateCornerFrequencyAttenuation(Filter filter)
        {
            double[] frequencies = filter.TransferFunction.Keys.ToArray();
            double[] gains = filter.TransferFunction.Values.Select(h => DecibelsConverter.ConvertDecToDB(Complex.Abs(h))).ToArray();
            FilterSpec spec = filter.filterSpec;
            double lower, upper;
            if (filter.filterType == FilterType.BandPass || filter.filterType == FilterType.BandStop)
            {
                double halfBandwidth = spec.PassbandBandwidth / 2;
                lower = Math.Sqrt(halfBandwidth * halfBandwidth + spec.CenterFrequency * spec.CenterFrequency) - halfBandwidth;
                upper = lower + spec.PassbandBandwidth;
            }
            else
            {
                lower = upper = spec.PassbandFrequency;
            }
            if (frequencies.Length == 0 || lower <= 0)
            {
                return double.NaN;
            }
            double lowerGain = Interpolate(frequencies, gains, lower);
            double upperGain = Interpolate(frequencies, gains, upper);
            double passbandGain = Math.Max(lowerGain, upperGain);
            for (int i = 0; i < frequencies.Length; i++)
            {
                double f = frequencies[i];
                bool inPassband;
                switch (filter.filterType)
                {
                    case FilterType.LowPass: inPassband = f <= lower; break;
                    case FilterType.HighPass: inPassband = f >= lower; break;
                    case FilterType.BandPass: inPassband = f >= lower && f <= upper; break;
                    case FilterType.BandStop: inPassband = f <= lower || f >= upper; break;
                    default: inPassband = true; break;
                }
                if (inPassband && gains[i] > passbandGain)
                {
                    passbandGain = gains[i];
                }
            }
            return Math.Round((lowerGain + upperGain) / 2 - passbandGain, 2);
        }

        /// <summary>
        /// Gain in dB at a frequency, linear in log frequency between the neighbouring points.
        /// </summary>
        private static double Interpolate(double[] frequencies, double[] gains, double frequency)
        {
            int index = Array.BinarySearch(frequencies, frequency);
            if (index >= 0)
            {
                return gains[index];
            }
            index = ~index;
            if (index == 0)
            {
                return gains[0];
            }
            if (index == frequencies.Length)
            {
                return gains[frequencies.Length - 1];
            }
            double x0 = Math.Log10(frequencies[index - 1]), x1 = Math.Log10(frequencies[index]);
            double t = (Math.Log10(frequency) - x0) / (x1 - x0);
            return gains[index - 1] + t * (gains[index] - gains[index - 1]);
        }
    }
}
