/*
 * Drives DesignPresenter through a test view that records error messages instead of showing them.
 * BuildFilterList fills filterList with candidate designs for a spec, and BuildFilterParameters
 * turns the chosen response and topology into view.filter. The tests check filter orders against
 * closed-form formulas, check stage parts against their design equations, and read the response
 * from TransferFunction at sampled frequencies. Grid(x) computes 10^x as a frequency key, and a
 * dictionary lookup finds it only when it equals a sampled frequency exactly.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using FilterPro.Common;
using FilterPro.Common.Enumerations;
using FilterPro.Common.Mathematics;
using FilterPro.Presenter.Design;
using Xunit;

namespace FilterPro.Tests
{
    public class DesignEngineTests
    {
        /// <summary>
        /// The presenter reads its inputs (type, spec, response, topology) and writes its outputs
        /// (filter, filterList) through plain properties; ShowErrorMessage only stores the message,
        /// so a test can assert that none was shown.
        /// </summary>
        internal sealed class TestDesignView : IDesignView
        {
            public readonly List<string> Errors = new List<string>();

            public TestDesignView(FilterType type)
            {
                filterType = type;
                // Gain 1 V/V and -45 dB stopband attenuation are the starting spec that each test
                // overrides where needed.
                filterSpec = new FilterSpec { Gain = 1, StopbandAttenuation = -45 };
            }

            public void ShowErrorMessage(string message, string title)
            {
                Errors.Add(message);
            }

            public FilterType filterType { get; set; }

            public FilterSpec filterSpec { get; set; }

            public FilterResponse filterResponse { get; set; }

            public FilterTopology filterTopology { get; set; }

            public Filter filter { get; set; }

            public IList<Filter> filterList { get; set; }
        }

        private static TestDesignView LowPass()
        {
            var view = new TestDesignView(FilterType.LowPass);
            // A 1 kHz passband and a 5 kHz stopband give the stopband ratio of 5 used in the order
            // formulas below.
            view.filterSpec.PassbandFrequency = 1000;
            view.filterSpec.StopbandFrequency = 5000;
            return view;
        }

        private static Filter Finish(TestDesignView view, FilterResponse response, FilterTopology topology)
        {
            view.filterResponse = response;
            view.filterTopology = topology;
            new DesignPresenter(view).BuildFilterParameters();
            return view.filter;
        }

        private static double Db(Filter filter, double hz)
        {
            // The frequency must equal a sampled key exactly; otherwise the dictionary lookup
            // throws.
            return DecibelsConverter.ConvertDecToDB(Complex.Abs(filter.TransferFunction[hz]));
        }

        private static double Grid(double exponent)
        {
            return Math.Pow(10, exponent);
        }

        private static void AssertElements(FilterStage stage, params string[] ids)
        {
            // Element IDs are compared as sorted sets, so their order in the stage does not
            // matter; every resistance or capacitance must then be positive.
            Assert.Equal(ids.OrderBy(id => id), stage.ElementList.Select(e => e.ID).OrderBy(id => id));
            Assert.All(stage.ElementList, e => Assert.True((e is Resistor ? ((Resistor)e).Resistance : ((Capacitor)e).Capacitance) > 0));
        }

        [Fact]
        public void LowPassSpecListsButterworthAtClosedFormOrderAndChebyshevOneLower()
        {
            TestDesignView view = LowPass();

            new DesignPresenter(view).BuildFilterList();

            var list = Assert.IsType<List<Filter>>(view.filterList);
            // Butterworth order for 45 dB at ratio 5 with 3.01 dB at the edge: log10(31621.8 /
            // 1.0) / (2 log10 5) = 4.5 / 1.398 ≈ 3.22, rounded up to 4.
            double butterworth = Math.Ceiling(Math.Log10((Math.Pow(10, 4.5) - 1) / (Math.Pow(10, 0.30103) - 1)) / (2 * Math.Log10(5)));
            double ratio = Math.Sqrt((Math.Pow(10, 4.5) - 1) / (Math.Pow(10, 0.1) - 1));
            // Chebyshev 1 dB order is acosh(ratio) / acosh(5), with acosh x = ln(x + √(x² − 1)):
            // ratio ≈ 349.5, so 6.55 / 2.29 ≈ 2.86, rounded up to 3.
            double chebyshev = Math.Ceiling(Math.Log(ratio + Math.Sqrt(ratio * ratio - 1)) / Math.Log(5 + Math.Sqrt(24)));
            Filter butterworthCandidate = list.Single(f => f.filterResponse == FilterResponse.Butterworth);
            Filter chebyshevCandidate = list.Single(f => f.filterResponse == FilterResponse.Chebyshev_1dB);
            Assert.Equal(butterworth, butterworthCandidate.filterSpec.FilterOrder);
            Assert.Equal(chebyshev, chebyshevCandidate.filterSpec.FilterOrder);
            Assert.Equal(butterworth - 1, chebyshev);
            Assert.Equal(1, chebyshevCandidate.filterSpec.PassbandRipple);
            // The Butterworth passband frequency is its -3 dB point, and 10^3.7 ≈ 5012 Hz, a
            // sampled frequency just past the 5 kHz stopband edge, must already be 45 dB down.
            Assert.Equal(-3.01, Db(butterworthCandidate, 1000), 2);
            Assert.True(Db(butterworthCandidate, Grid(3.7)) <= -45);
            // Each candidate's group delay is keyed by the same frequencies as the first
            // candidate's transfer function, so all candidates share one grid.
            Assert.All(list, f => Assert.Equal(list[0].TransferFunction.Keys, f.GroupDelay.Keys));
            Assert.False(view.filterSpec.ForcePoles);
            Assert.Empty(view.Errors);
        }

        [Fact]
        public void SpecNeedingMoreThanTenPolesListsNothing()
        {
            TestDesignView view = LowPass();
            // At ratio 1.1 and -100 dB, Butterworth would need 121 poles and Chebyshev 1 dB would
            // need 29, so the list stays empty and no error is shown.
            view.filterSpec.StopbandFrequency = 1100;
            view.filterSpec.StopbandAttenuation = -100;

            new DesignPresenter(view).BuildFilterList();

            Assert.Empty(view.filterList);
            Assert.Empty(view.Errors);
        }

        [Fact]
        public void SecondOrderButterworthSallenKeyUnityGainMeetsF0AndQFromItsParts()
        {
            TestDesignView view = LowPass();
            view.filterSpec.FilterOrder = 2;
            // SeedCap is a shared setting, so it is set back to 0 in finally even when the design
            // throws.
            FilterPro.Common.Properties.Settings.Default.SeedCap = 10e-9;
            Filter filter;
            try
            {
                filter = Finish(view, FilterResponse.Butterworth, FilterTopology.SallenKey);
            }
            finally
            {
                FilterPro.Common.Properties.Settings.Default.SeedCap = 0;
            }

            FilterStage stage = Assert.Single(filter.filterStageList);
            AssertElements(stage, "C1", "C2", "R1", "R2");
            Assert.Equal(1.0, stage.FilterStageGain);
            double c1 = ((Capacitor)stage.GetElementByID("C1")).Capacitance, c2 = ((Capacitor)stage.GetElementByID("C2")).Capacitance;
            double r1 = ((Resistor)stage.GetElementByID("R1")).Resistance, r2 = ((Resistor)stage.GetElementByID("R2")).Resistance;
            // The first capacitor takes the seed value, and the assertions below check the other
            // parts against f0 and Q.
            Assert.Equal(10e-9, c1);
            // f0 = 1/(2π√(R1R2C1C2)) must be 1 kHz, and Q = √(R1R2C1C2)/(C2(R1+R2)) must be 1/√2 ≈
            // 0.7071, the second-order Butterworth Q.
            Assert.Equal(1000, 1 / (2 * Math.PI * Math.Sqrt(r1 * r2 * c1 * c2)), 6);
            Assert.Equal(Math.Sqrt(0.5), Math.Sqrt(r1 * r2 * c1 * c2) / (c2 * (r1 + r2)), 6);
            Assert.Equal(-3.01, Db(filter, 1000), 2);
            // 0 dB at 1 Hz shows unity gain in the passband.
            Assert.Equal(0, Db(filter, 1), 4);
        }

        [Fact]
        public void HighPassSallenKeyWithGainUsesTheNonUnityCircuit()
        {
            var view = new TestDesignView(FilterType.HighPass);
            // A gain of 4 V/V is about 12.04 dB; a 10 kHz passband over a 2 kHz stopband is again
            // ratio 5, so four poles result, as for the low pass.
            view.filterSpec.Gain = 4;
            view.filterSpec.PassbandFrequency = 10000;
            view.filterSpec.StopbandFrequency = 2000;

            Filter filter = Finish(view, FilterResponse.Butterworth, FilterTopology.SallenKey);

            Assert.Equal(4, filter.filterSpec.NumberOfPoles);
            // Each stage has R3 and R4 in addition to the four parts of the unity-gain circuit.
            Assert.All(filter.filterStageList, stage => AssertElements(stage, "C1", "C2", "R1", "R2", "R3", "R4"));
            // Levels are relative to the gain: 12.04 dB at 10 MHz, 3.01 dB less at 10 kHz, and at
            // least 45 dB less at 10^3.3 ≈ 1995 Hz inside the stopband.
            Assert.Equal(DecibelsConverter.ConvertDecToDB(4.0), Db(filter, Grid(7)), 3);
            Assert.Equal(DecibelsConverter.ConvertDecToDB(4.0) - 3.01, Db(filter, 10000), 2);
            Assert.True(Db(filter, Grid(3.3)) <= DecibelsConverter.ConvertDecToDB(4.0) - 45);
        }

        [Fact]
        public void BandPassMfbPeaksAtCentreAndMeetsTheStopband()
        {
            var view = new TestDesignView(FilterType.BandPass);
            view.filterSpec.CenterFrequency = 1000;
            view.filterSpec.PassbandBandwidth = 100;
            view.filterSpec.StopbandBandwidth = 1000;

            Filter filter = Finish(view, FilterResponse.Butterworth, FilterTopology.MFB);

            // A stopband-to-passband bandwidth ratio of 10 gives a Butterworth prototype of
            // ceil(4.5 / 2) = 3 poles, which the band-pass mapping doubles to 6, built as three
            // stages.
            Assert.Equal(6, filter.filterSpec.NumberOfPoles);
            Assert.Equal(3, filter.filterStageList.Count);
            Assert.All(filter.filterStageList, stage => AssertElements(stage, "C1", "C2", "R1", "R2", "R3"));
            // Each stage's bandwidth equals its centre frequency divided by its Q.
            Assert.All(filter.filterStageList, stage => Assert.Equal(stage.FilterStageFrequency / stage.FilterStageQ, stage.FilterStageBandwidth, 6));
            Assert.Equal(0, Db(filter, 1000), 3);
            // The grid points just outside the stopband edges (618 Hz and 1618 Hz).
            Assert.True(Db(filter, Grid(2.79)) <= -45);
            Assert.True(Db(filter, Grid(3.21)) <= -45);
        }

        [Fact]
        public void BandStopMfbEndsWithItsSubtractorResistorsAndNotchesAtCentre()
        {
            var view = new TestDesignView(FilterType.BandStop);
            view.filterSpec.CenterFrequency = 1000;
            view.filterSpec.PassbandBandwidth = 1000;
            view.filterSpec.StopbandBandwidth = 100;
            view.filterSpec.FilterOrder = 4;
            // A ripple of 1 is given, but the Chebyshev 3 dB response is chosen; the last
            // assertion shows that the response's ripple replaces it.
            view.filterSpec.PassbandRipple = 1;

            Filter filter = Finish(view, FilterResponse.Chebyshev_3dB, FilterTopology.MFB);

            Assert.Equal(2, filter.filterStageList.Count);
            AssertElements(filter.GetFilterStageByNumber(1), "C1", "C2", "R1", "R2", "R3");
            // Only the last stage carries R4 to R7 beside the five parts of an MFB stage.
            AssertElements(filter.GetFilterStageByNumber(2), "C1", "C2", "R1", "R2", "R3", "R4", "R5", "R6", "R7");
            // The response must be flat at 0 dB at 10 Hz and 100 kHz and at least 40 dB down at
            // the 1 kHz centre.
            Assert.Equal(0, Db(filter, 10), 2);
            Assert.Equal(0, Db(filter, Grid(5)), 2);
            Assert.True(Db(filter, 1000) <= -40);
            // The notch lies on the grid: its delay continues the curve beside it.
            double beside = (filter.GroupDelay[Grid(2.99)] + filter.GroupDelay[Grid(3.01)]) / 2;
            // The tolerance is 5% of the neighbours' mean delay.
            Assert.Equal(beside, filter.GroupDelay[1000], 0.05 * Math.Abs(beside));
            Assert.Equal(3, filter.filterSpec.PassbandRipple);
        }

        [Fact]
        public void AllPassMeetsThePhaseAtThePassbandFrequencyWithAFlatGain()
        {
            var view = new TestDesignView(FilterType.AllPass);
            view.filterSpec.PassbandFrequency = 1000;
            // The phase must be -360 · 1000 · 0.000175 = -63 degrees at 1 kHz.
            view.filterSpec.PhaseDelay = 0.000175;
            view.filterSpec.FilterOrder = 3;

            Filter filter = Finish(view, FilterResponse.Bessel, FilterTopology.MFB);

            // Order 3 is built as a stage with one capacitor followed by a stage with two.
            AssertElements(filter.GetFilterStageByNumber(1), "C1", "R1", "R2", "R3");
            AssertElements(filter.GetFilterStageByNumber(2), "C1", "C2", "R1", "R2", "R3", "R4", "R5");
            Assert.Equal(1.0, filter.GetFilterStageByNumber(1).FilterStageGain);
            Assert.Equal(-360 * 1000 * 0.000175, RadiansConverter.ConvertRadiansToDegrees(Complex.Arg(filter.TransferFunction[1000])), 1);
            double level = Db(filter, 10);
            // The magnitude at 1 kHz and at 100 kHz must match the 10 Hz level to three decimals.
            Assert.All(new[] { 1000, Grid(5) }, hz => Assert.Equal(level, Db(filter, hz), 3));
            Assert.True(filter.GroupDelay[10] > 0);
        }

        [Fact]
        public void GainBelowOneOnSallenKeyIsRefusedWithAReadableMessage()
        {
            TestDesignView view = LowPass();
            view.filterSpec.Gain = 0.5;
            view.filterResponse = FilterResponse.Butterworth;
            view.filterTopology = FilterTopology.SallenKey;

            // The presenter throws instead of reporting through ShowErrorMessage, and view.filter
            // stays null.
            var error = Assert.Throws<ArgumentException>(() => new DesignPresenter(view).BuildFilterParameters());

            Assert.Contains("MFB", error.Message);
            Assert.Null(view.filter);
        }
    }
}
