/*
 * Checks the shared helpers: engineering values formatted with SI prefixes and unit symbols and
 * parsed back again, NaN from DeFormatter on any text it cannot read in full, a deep Filter.Clone,
 * the range checks in FilterSpec, and the corner attenuation that CommonUtils reads from a sampled
 * transfer function.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using FilterPro.Common;
using FilterPro.Common.Enumerations;
using FilterPro.Common.Mathematics;
using Xunit;

namespace FilterPro.Tests
{
    public class CommonTests
    {
        [Fact]
        public void FormatterOutputReadsBackThroughDeFormatter()
        {
            // The inputs are written in the current culture, so the expected capacitor text uses
            // that culture's decimal separator and the test holds under any culture.
            string decimalPoint = CultureInfo.CurrentCulture.NumberFormat.NumberDecimalSeparator;
            string capacitor = Formatter.FormatCapacitorValueUserFriendly(4.7e-9.ToString(CultureInfo.CurrentCulture));
            // 999.96 Ω rounds up to 1000 and carries into the next prefix, which gives "1kΩ"
            // rather than "1000Ω".
            string resistor = Formatter.FormatResistorValueUserFriendly(999.96.ToString(CultureInfo.CurrentCulture));
            string delay = Formatter.ConvertToUserFriendlyValue(0.000175.ToString(CultureInfo.CurrentCulture), ElectricalUnitTypes.Time);

            Assert.Equal("4" + decimalPoint + "7nF", capacitor);
            Assert.Equal("1k\u03A9", resistor);
            Assert.Equal("175\u00B5s", delay);
            Assert.Equal(4.7e-9, DeFormatter.ConvertFromUserFriendlyValue(capacitor), 1e-15);
            Assert.Equal(1000, DeFormatter.ConvertFromUserFriendlyValue(resistor), 1e-9);
            Assert.Equal(0.000175, DeFormatter.ConvertFromUserFriendlyValue(delay), 1e-12);
            // Parsing also accepts a space between the number and the prefix, a unit after the
            // prefix, and exponent notation.
            Assert.Equal(1e3, DeFormatter.ConvertFromUserFriendlyValue("1 kHz"), 1e-9);
            Assert.Equal(1e-8, DeFormatter.ConvertFromUserFriendlyValue("1E-08"), 1e-20);
        }

        /// <summary>
        /// Partial text such as "1e", "1kk" or "12abc" must give NaN for the whole string, not the
        /// value of the part that can be read.
        /// </summary>
        [Theory]
        [InlineData(null)]
        [InlineData("")]
        [InlineData("-")]
        [InlineData("1e")]
        [InlineData("k")]
        [InlineData("1kk")]
        [InlineData("12abc")]
        public void DeFormatterGivesNaNOnBadOrPartialText(string text)
        {
            Assert.True(double.IsNaN(DeFormatter.ConvertFromUserFriendlyValue(text)));
        }

        [Fact]
        public void CloneIsIndependentOfTheOriginal()
        {
            // Data goes into every part Clone has to copy: the path, the spec, a stage holding an
            // element, and both response dictionaries.
            var filter = new Filter { DiskLocation = "/tmp/a.fpd", filterName = "a" };
            filter.filterSpec.PassbandFrequency = 1000;
            var stage = new FilterStage { FilterStageNumber = 1 };
            stage.ElementList.Add(new Resistor { ID = "R1", Resistance = 1000 });
            filter.filterStageList.Add(stage);
            filter.TransferFunction[1000] = new Complex(1, 0);
            filter.GroupDelay[1000] = 100;

            var copy = (Filter)filter.Clone();
            ((Resistor)copy.GetFilterStageByNumber(1).GetElementByID("R1")).Resistance = 2000;
            copy.filterSpec.PassbandFrequency = 2000;
            copy.filterStageList.Clear();
            copy.TransferFunction[1000] = new Complex(2, 0);
            copy.GroupDelay[1000] = 200;

            Assert.Equal("/tmp/a.fpd", copy.DiskLocation);
            Assert.Equal(1000, ((Resistor)filter.GetFilterStageByNumber(1).GetElementByID("R1")).Resistance);
            Assert.Equal(1000, filter.filterSpec.PassbandFrequency);
            Assert.Equal(1, Complex.Abs(filter.TransferFunction[1000]));
            Assert.Equal(100, filter.GroupDelay[1000]);
        }

        [Fact]
        public void FilterSpecRejectsImpossibleValuesButAcceptsNotSetAndDefaults()
        {
            var spec = new FilterSpec();
            var error = Assert.Throws<ArgumentException>(() => spec.PassbandFrequency = -1);
            Assert.Contains("passband frequency", error.Message);
            // .NET adds the parameter name to Message when an ArgumentException carries one, so
            // this assertion passes only for the bare sentence.
            Assert.DoesNotContain("Parameter", error.Message);
            Assert.Throws<ArgumentException>(() => spec.StopbandAttenuation = 45);
            Assert.Throws<ArgumentException>(() => spec.FilterOrder = 11);

            // Zero and NaN count as values not yet set, so they are accepted although -1 is
            // refused; attenuation is negative dB, so -45 passes where +45 did not.
            spec.PassbandFrequency = 0;
            spec.StopbandAttenuation = -45;
            spec.CornerFrequencyAttenuation = -3;
            spec.PhaseShift = double.NaN;
            spec.FilterOrder = 5;

            Assert.Equal(0, spec.PassbandFrequency);
        }

        [Fact]
        public void CornerAttenuationOfSecondOrderButterworthIsMinus3dB()
        {
            var filter = new Filter { filterType = FilterType.LowPass };
            filter.filterSpec.PassbandFrequency = 1000;
            var curve = new Dictionary<double, Complex>();
            // 297 points at 37 per decade span 1 Hz to 100 MHz, and i = 111 gives exactly 10^3 =
            // 1000 Hz, so the corner lies on the grid.
            for (int i = 0; i <= 8 * 37; i++)
            {
                double f = Math.Pow(10, i / 37.0);
                var s = new System.Numerics.Complex(0, f / 1000);
                // A second-order Butterworth normalised to 1 kHz: at s = j the denominator is j√2,
                // so |H| = 1/√2, which is -3.01 dB.
                System.Numerics.Complex h = 1 / (s * s + Math.Sqrt(2) * s + 1);
                curve[f] = new Complex(h.Real, h.Imaginary);
            }
            filter.TransferFunction = curve;

            Assert.Equal(-3.01, CommonUtils.CalculateCornerFrequencyAttenuation(filter), 2);
        }
    }
}
