/*
 * Tests how the design presenter handles edits to a finished Sallen-Key low-pass design.
 * OpenSallenKeyLowPass runs the wizard presenter to build the filter, then opens it in a fake main
 * view with its own presenter. Each edit goes through RebuildFilterStageParameters or
 * SetResistorTolerance. A good edit should replace ActiveFilter with a new Filter that keeps the
 * file metadata and is marked unsaved. Its component values, f0, Q, gain and transfer function
 * must match closed-form figures computed here. Bad edits should raise one error through
 * ShowMessage and leave the same Filter object in place.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using FilterPro.Common;
using FilterPro.Common.Enumerations;
using FilterPro.Common.Mathematics;
using FilterPro.Presenter.Design;
using Xunit;

namespace FilterPro.Tests
{
    public class StageEditTests
    {
        internal sealed class TestMainView : IMainView
        {
            public readonly List<string> Errors = new List<string>();

            public Filter ActiveFilter { get; set; }

            public void ShowMessage(string message, string title, bool isError)
            {
                // Any message the presenter shows that is not an error fails the test, so
                // successful edits must stay silent.
                Assert.True(isError);
                Errors.Add(message);
            }

            public DesignPresenter Presenter { get; set; }
        }

        /// <summary>
        /// A Butterworth Sallen-Key low-pass (1 kHz) as the wizard finishes it, open in a main view as a
        /// saved design.
        /// </summary>
        internal static TestMainView OpenSallenKeyLowPass(int order)
        {
            var wizard = new DesignEngineTests.TestDesignView(FilterType.LowPass)
            {
                filterResponse = FilterResponse.Butterworth,
                filterTopology = FilterTopology.SallenKey
            };
            wizard.filterSpec.PassbandFrequency = 1000;
            wizard.filterSpec.StopbandFrequency = 5000;
            wizard.filterSpec.FilterOrder = order;
            // The wizard presenter fills wizard.filter. A second presenter, bound to the main
            // view, then handles the edits.
            new DesignPresenter(wizard).BuildFilterParameters();
            var view = new TestMainView { ActiveFilter = wizard.filter };
            view.Presenter = new DesignPresenter(view);
            view.ActiveFilter.DiskLocation = "C:\\designs\\lp.fpd";
            // The CRLF and markup characters let the tests check that Notes is carried over
            // verbatim.
            view.ActiveFilter.Notes = "first line\r\nsecond <b>line</b> & more";
            view.ActiveFilter.filterName = "lp";
            // Marked as saved so the tests can see that an edit gives a new, unsaved filter while
            // the old one stays saved.
            view.ActiveFilter.IsFilterSaved = true;
            return view;
        }

        internal static double Value(FilterStage stage, string id)
        {
            Element element = stage.GetElementByID(id);
            // Any element that is not a Resistor is cast to Capacitor, so another element type
            // would throw.
            return element is Resistor ? ((Resistor)element).Resistance : ((Capacitor)element).Capacitance;
        }

        /// <summary>
        /// What a stage control sends on Return: the box's tag and text and the gain box's text.
        /// </summary>
        private static void Edit(TestMainView view, string id, string text, string gain)
        {
            var data = new UIFilterDataChanged(id, text, "1", gain, "Butterworth", "SallenKey");
            view.Presenter.RebuildFilterStageParameters(null, new DataEventArgs<UIFilterDataChanged>(data));
        }

        private static string GainText(FilterStage stage)
        {
            // The current culture is used so the presenter can parse the gain text back in the
            // same format.
            return stage.FilterStageGain.ToString(CultureInfo.CurrentCulture);
        }

        /// <summary>
        /// f0 and Q of a unity-gain Sallen-Key low-pass (C1 feedback, C2 to ground) from its parts.
        /// </summary>
        private static void SallenKeyFigures(FilterStage stage, out double f0, out double q)
        {
            // Example: R1 = R2 = 10k, C1 = 22n and C2 = 11n give a product of 2.42e-8 with root
            // 1.556e-4. Then f0 = 1/(2π·1.556e-4) ≈ 1023 Hz and Q = 1.556e-4/(11n·20k) ≈ 0.707.
            double product = Value(stage, "R1") * Value(stage, "R2") * Value(stage, "C1") * Value(stage, "C2");
            f0 = 1 / (2 * Math.PI * Math.Sqrt(product));
            q = Math.Sqrt(product) / (Value(stage, "C2") * (Value(stage, "R1") + Value(stage, "R2")));
        }

        private static double SecondOrderMagnitude(double hz, double f0, double q)
        {
            double x = hz / f0;
            // This is the unity-DC-gain second-order low-pass, |H| = 1/√((1−x²)² + (x/Q)²). At x =
            // 1 it equals Q, so Q = 0.707 gives −3.01 dB.
            return 1 / Math.Sqrt((1 - x * x) * (1 - x * x) + x * x / (q * q));
        }

        [Fact]
        public void EditingR1ReanalysesTheStageFromItsPartsAndKeepsTheFile()
        {
            TestMainView view = OpenSallenKeyLowPass(2);
            Filter before = view.ActiveFilter;
            FilterStage old = before.GetFilterStageByNumber(1);

            Edit(view, "R1", "22k", GainText(old));

            Filter after = view.ActiveFilter;
            FilterStage stage = after.GetFilterStageByNumber(1);
            // The presenter swaps in a new Filter object rather than changing the open one; the
            // later checks rely on before keeping its old state.
            Assert.NotSame(before, after);
            Assert.Equal(22000, Value(stage, "R1"));
            Assert.Equal(Value(old, "R2"), Value(stage, "R2"));
            Assert.Equal(Value(old, "C1"), Value(stage, "C1"));
            Assert.Equal(Value(old, "C2"), Value(stage, "C2"));
            double f0, q;
            SallenKeyFigures(stage, out f0, out q);
            Assert.Equal(f0, stage.FilterStageFrequency, 6);
            Assert.Equal(q, stage.FilterStageQ, 9);
            // Gain text equal to the current gain keeps the stage at unity.
            Assert.Equal(1.0, stage.FilterStageGain);
            Assert.Equal(SecondOrderMagnitude(1000, f0, q), Complex.Abs(after.TransferFunction[1000]), 9);
            // The new curve is sampled at the same frequencies as the old one.
            Assert.Equal(before.TransferFunction.Keys, after.TransferFunction.Keys);
            Assert.Equal("C:\\designs\\lp.fpd", after.DiskLocation);
            Assert.Equal(before.Notes, after.Notes);
            Assert.Equal("lp", after.filterName);
            Assert.False(after.IsFilterSaved);
            Assert.True(before.IsFilterSaved);
            Assert.NotEqual(22000, Value(old, "R1"));
            Assert.Empty(view.Errors);
        }

        [Fact]
        public void GainAboveOneOnUnityStageGivesTheNonUnityCircuit()
        {
            TestMainView view = OpenSallenKeyLowPass(2);
            FilterStage old = view.ActiveFilter.GetFilterStageByNumber(1);
            // C1 is sent back in its own formatted form, so this edit changes only the gain.
            string c1 = Formatter.FormatCapacitorValueUserFriendly(Value(old, "C1").ToString(CultureInfo.CurrentCulture));

            Edit(view, "C1", c1, 2.5.ToString(CultureInfo.CurrentCulture));

            Filter after = view.ActiveFilter;
            FilterStage stage = after.GetFilterStageByNumber(1);
            // Gain above one adds R3 and R4, with R4/R3 = gain − 1 = 1.5.
            Assert.Equal(new[] { "C1", "C2", "R1", "R2", "R3", "R4" }, stage.ElementList.Select(e => e.ID).OrderBy(id => id));
            Assert.Equal(2.5, stage.FilterStageGain);
            Assert.Equal(1.5, Value(stage, "R4") / Value(stage, "R3"), 9);
            Assert.Equal(Value(old, "C1"), Value(stage, "C1"));
            // Near DC the magnitude equals the stage gain of 2.5.
            Assert.Equal(2.5, Complex.Abs(after.TransferFunction[1]), 4);
            // Divided by the gain, the response is still −3.01 dB at 1 kHz, so the corner
            // frequency stays put.
            Assert.Equal(-3.01, DecibelsConverter.ConvertDecToDB(Complex.Abs(after.TransferFunction[1000]) / 2.5), 2);
            Assert.False(after.IsFilterSaved);
        }

        [Fact]
        public void ValueThatIsNoNumberIsReportedAndTheDesignStays()
        {
            TestMainView view = OpenSallenKeyLowPass(2);
            Filter before = view.ActiveFilter;
            double r1 = Value(before.GetFilterStageByNumber(1), "R1");

            Edit(view, "R1", "abc", GainText(before.GetFilterStageByNumber(1)));

            // Exactly one error is raised, and the same Filter stays active with R1 unchanged and
            // still saved.
            Assert.Single(view.Errors);
            Assert.Same(before, view.ActiveFilter);
            Assert.Equal(r1, Value(before.GetFilterStageByNumber(1), "R1"));
            Assert.True(before.IsFilterSaved);
        }

        [Fact]
        public void GainEditOnAStageMadeUnstableIsReportedAndTheDesignStays()
        {
            TestMainView view = OpenSallenKeyLowPass(2);
            string c1 = Formatter.FormatCapacitorValueUserFriendly(Value(view.ActiveFilter.GetFilterStageByNumber(1), "C1").ToString(CultureInfo.CurrentCulture));
            Edit(view, "C1", c1, "2");
            // A 1M R4 after a gain of 2 drives the stage's Q below zero without any error, as the
            // single-error check below confirms.
            Edit(view, "R4", "1M", GainText(view.ActiveFilter.GetFilterStageByNumber(1)));
            Filter unstable = view.ActiveFilter;
            Assert.True(unstable.GetFilterStageByNumber(1).FilterStageQ < 0);

            Edit(view, "C1", c1, "1");

            // The unity-gain request on the negative-Q stage is the only edit reported.
            Assert.Single(view.Errors);
            Assert.Same(unstable, view.ActiveFilter);
        }

        [Fact]
        public void E12MovesEveryResistorOntoE12AndTheCurveFollows()
        {
            // An order of three gives a one-pole stage 1 and a two-pole stage 2, which the curve
            // check below relies on.
            TestMainView view = OpenSallenKeyLowPass(3);
            Filter before = view.ActiveFilter;
            double[] e12 = { 10, 12, 15, 18, 22, 27, 33, 39, 47, 56, 68, 82 };

            view.Presenter.SetResistorTolerance("E12");

            Filter after = view.ActiveFilter;
            Assert.Equal(StandardValuePrefferedValueSeries.E12, after.resistorTolerance);
            Assert.Equal(before.capacitorTolerance, after.capacitorTolerance);
            foreach (FilterStage stage in after.filterStageList)
            {
                FilterStage old = before.GetFilterStageByNumber(stage.FilterStageNumber);
                foreach (Element element in stage.ElementList)
                {
                    double value = Value(stage, element.ID), original = Value(old, element.ID);
                    if (element is Resistor)
                    {
                        // This scales the value to a two-digit mantissa. Example: 4700 has
                        // floor(log10) = 3, so it is divided by 10² to give 47. Rounding to nine
                        // digits removes floating-point noise before the lookup.
                        double mantissa = value / Math.Pow(10, Math.Floor(Math.Log10(value)) - 1);
                        Assert.Contains(Math.Round(mantissa, 9), e12);
                        Assert.True(Math.Abs(value - original) <= 0.1 * original);
                    }
                    else
                    {
                        // Only resistors move; every capacitor keeps its exact value.
                        Assert.Equal(original, value);
                    }
                }
            }
            FilterStage onePole = after.GetFilterStageByNumber(1), twoPole = after.GetFilterStageByNumber(2);
            double f1 = 1 / (2 * Math.PI * Value(onePole, "R1") * Value(onePole, "C1")), f0, q;
            SallenKeyFigures(twoPole, out f0, out q);
            Assert.Equal(f1, onePole.FilterStageFrequency, 6);
            Assert.Equal(f0, twoPole.FilterStageFrequency, 6);
            // The expected curve is the two-pole magnitude times the one-pole magnitude, 1/√(1 +
            // (f/f1)²), both from the snapped parts.
            double expected = SecondOrderMagnitude(1000, f0, q) / Math.Sqrt(1 + (1000 / f1) * (1000 / f1));
            Assert.Equal(expected, Complex.Abs(after.TransferFunction[1000]), 9);
            // The magnitude at 1 kHz must differ from the original at six decimal places, so the
            // transfer function is recomputed.
            Assert.NotEqual(Complex.Abs(before.TransferFunction[1000]), Complex.Abs(after.TransferFunction[1000]), 6);
            Assert.False(after.IsFilterSaved);
            Assert.Equal(before.DiskLocation, after.DiskLocation);
        }
    }
}
