using System;
using System.Collections.Generic;
using System.Linq;
using FilterPro.Common;
using FilterPro.Common.Enumerations;
using FilterPro.Presenter.Properties;
using Complex = FilterPro.Common.Mathematics.Complex;
using NComplex = System.Numerics.Complex;

namespace FilterPro.Presenter.Design
{
    /// <summary>
    /// Synthesis of whole filters: order, stage targets from the prototype, part values, curves.
    /// </summary>
    internal static class DesignEngine
    {
        /// <summary>
        /// The one frequency grid of every curve: 1 Hz to 100 MHz, 100 points per decade.
        /// </summary>
        public static readonly double[] Frequencies = Enumerable.Range(0, 801).Select(k => Math.Pow(10, k / 100.0)).ToArray();

        /// <summary>
        /// A one- or two-pole section of the design: f0 (Hz) and Q (0 for one pole).
        /// </summary>
        private sealed class Section
        {
            public bool OnePole;
            public double Frequency;
            public double Q;
        }

        /// <summary>
        /// Pole count 1..10: the forced one, or the lowest that meets the stopband attenuation at
        /// the stopband frequency (band types: bandwidth, even counts); all-pass: the lowest at which
        /// no pole has to give more than 90° at the passband frequency. 0 when more than 10 would be
        /// needed or the spec cannot be met.
        /// </summary>
        public static int RequiredOrder(FilterSpec spec, FilterType type, FilterResponse response)
        {
            if (spec.ForcePoles && spec.NumberOfPoles > 0)
            {
                return spec.NumberOfPoles;
            }
            if (type == FilterType.AllPass)
            {
                double phase = RequiredPhase(spec);
                int poles = Math.Max(1, (int)Math.Ceiling(phase / (Math.PI / 2) - 1e-9));
                return phase > 0 && poles <= FilterSpec.MaximumNumberOfPoles ? poles : 0;
            }
            bool band = type == FilterType.BandPass || type == FilterType.BandStop;
            double omega = StopbandRatio(spec, type);
            for (int n = 1; (band ? 2 * n : n) <= FilterSpec.MaximumNumberOfPoles; n++)
            {
                if (spec.StopbandAttenuation == 0 || (omega > 1 && 20 * Math.Log10(Prototype.Magnitude(Prototype.Poles(response, n), omega)) <= spec.StopbandAttenuation))
                {
                    return band ? 2 * n : n;
                }
            }
            return 0;
        }

        /// <summary>
        /// A wizard candidate: the response at its required order with the ideal curves (no
        /// topology yet); null when the response needs more than 10 poles.
        /// </summary>
        public static Filter BuildCandidate(FilterSpec spec, FilterType type, FilterResponse response)
        {
            FilterSpec design = spec.Clone();
            int order = RequiredOrder(design, type, response);
            if (order == 0 || !HasFrequencies(design, type))
            {
                return null;
            }
            design.NumberOfPoles = order;
            if (Prototype.Ripple(response) > 0)
            {
                design.PassbandRipple = Prototype.Ripple(response);
            }
            var filter = new Filter { filterSpec = design, filterType = type, filterResponse = response };
            List<Rational> parts = Sections(design, type, response).Select(section => Ideal(type, section, design.CenterFrequency)).ToList();
            SetCurves(filter, parts, 0, Gain(design) / Reference(type, parts, design.CenterFrequency));
            return filter;
        }

        /// <summary>
        /// The finished design of the response in the topology, with parts and curves.
        /// </summary>
        public static Filter Synthesize(FilterSpec spec, FilterType type, FilterResponse response, FilterTopology topology)
        {
            FilterSpec design = spec.Clone();
            if (!HasFrequencies(design, type))
            {
                throw new ArgumentException(type == FilterType.BandPass || type == FilterType.BandStop
                    ? Resources.CENTER_FREQUENCY_AND_BANDWIDTH_NOT_SET
                    : Resources.PASSBAND_FREQUENCY_NOT_SET);
            }
            int order = RequiredOrder(design, type, response);
            if (order == 0)
            {
                throw new InvalidOperationException(type == FilterType.AllPass ? Resources.PHASE_NOT_SET : Resources.ORDER_GREATERTHAN_TEN);
            }
            design.NumberOfPoles = order;
            if (Prototype.Ripple(response) > 0)
            {
                design.PassbandRipple = Prototype.Ripple(response);
            }
            var filter = new Filter
            {
                filterSpec = design,
                filterType = type,
                filterResponse = response,
                filterTopology = topology,
                resistorTolerance = StandardValuePrefferedValueSeries.E96,
                capacitorTolerance = StandardValuePrefferedValueSeries.E24
            };
            List<Section> sections = Sections(design, type, response);
            List<double> gains = StageGains(filter, sections);
            double gain = Gain(design);
            double seed = FilterPro.Common.Properties.Settings.Default.SeedCap;
            double reached = 1;
            for (int i = 0; i < sections.Count; i++)
            {
                Section section = sections[i];
                bool differential = topology == FilterTopology.Differential || topology == FilterTopology.DifferentialMFB;
                var stage = new FilterStage
                {
                    FilterStageNumber = i + 1,
                    FilterStageTopology = section.OnePole ? (differential ? FilterTopology.Differential : FilterTopology.SinglePole) : topology
                };
                filter.filterStageList.Add(stage);
                // A Sallen-Key notch may not reach its share of the gain: the later stages make up for it.
                stage.FilterStageGain = type == FilterType.BandStop && topology == FilterTopology.SallenKey ? Math.Pow(gain / reached, 1.0 / (sections.Count - i)) : gains[i];
                StageSynthesis.Build(filter, stage, section.Frequency, section.Q, stage.FilterStageGain, seed);
                reached *= stage.FilterStageGain;
            }
            if (IsBandStopMfb(filter))
            {
                // The summing stage after the last band-pass: Vin - chain, times the gain.
                FilterStage last = filter.filterStageList.Last();
                bool adder = sections.Count % 2 == 1;
                last.ElementList.Add(new Resistor { ID = "R4", Resistance = StageSynthesis.GainResistor });
                last.ElementList.Add(new Resistor { ID = "R5", Resistance = adder ? StageSynthesis.GainResistor : gain * StageSynthesis.GainResistor });
                last.ElementList.Add(new Resistor { ID = "R6", Resistance = adder ? gain * StageSynthesis.GainResistor : StageSynthesis.GainResistor });
                if (!adder)
                {
                    last.ElementList.Add(new Resistor { ID = "R7", Resistance = gain * StageSynthesis.GainResistor });
                }
            }
            ComputeCurves(filter);
            return filter;
        }

        /// <summary>
        /// TransferFunction and GroupDelay (µs) on the grid from the stages' part values.
        /// </summary>
        public static void ComputeCurves(Filter filter)
        {
            List<Rational> parts = filter.filterStageList.OrderBy(stage => stage.FilterStageNumber).Select(stage => StageCircuit.Response(filter, stage)).ToList();
            double direct = 0, chain = 1;
            if (IsBandStopMfb(filter))
            {
                // Adder (odd stage count, inverting chain): Vout = -(R6/R4) Vin - (R6/R5) Vchain.
                // Subtractor: Vout = (1 + R5/R4) R7/(R6 + R7) Vin - (R5/R4) Vchain.
                FilterStage last = filter.filterStageList.Last();
                double r4 = StageCircuit.Value(last, "R4"), r5 = StageCircuit.Value(last, "R5"), r6 = StageCircuit.Value(last, "R6");
                if (parts.Count % 2 == 1)
                {
                    direct = -r6 / r4;
                    chain = -r6 / r5;
                }
                else
                {
                    double r7 = StageCircuit.Value(last, "R7");
                    direct = (1 + r5 / r4) * r7 / (r6 + r7);
                    chain = -r5 / r4;
                }
            }
            SetCurves(filter, parts, direct, chain);
        }

        /// <summary>
        /// Curves of H = direct + chain · Π parts.
        /// </summary>
        private static void SetCurves(Filter filter, List<Rational> parts, double direct, double chain)
        {
            var transferFunction = new SortedDictionary<double, Complex>();
            var groupDelay = new SortedDictionary<double, double>();
            foreach (double hz in Frequencies)
            {
                NComplex change;
                NComplex h = Point(parts, direct, chain, hz, out change);
                // d ln H/dω = (dH/dω) / H; its imaginary part is the phase slope. On a zero of H right on
                // the grid (a notch) the phase jumps and has no slope: the delay just beside it is taken.
                double delay = -(change / h).Imaginary;
                if (!(h.Magnitude > 1e-9 * change.Magnitude * 2 * Math.PI * hz))
                {
                    NComplex beside = Point(parts, direct, chain, hz * (1 + 1e-6), out change);
                    delay = -(change / beside).Imaginary;
                }
                transferFunction[hz] = new Complex(h.Real, h.Imaginary);
                groupDelay[hz] = double.IsNaN(delay) ? 0 : delay * 1e6;
            }
            filter.TransferFunction = transferFunction;
            filter.GroupDelay = groupDelay;
        }

        /// <summary>
        /// H = direct + chain · Π parts at f, and dH/dω = chain · product · Σ d ln part/dω.
        /// </summary>
        private static NComplex Point(List<Rational> parts, double direct, double chain, double hz, out NComplex change)
        {
            var s = new NComplex(0, 2 * Math.PI * hz);
            NComplex product = NComplex.One, slope = NComplex.Zero;
            foreach (Rational part in parts)
            {
                product *= part.Evaluate(s);
                slope += part.Slope(hz);
            }
            change = chain * product * slope;
            return direct + chain * product;
        }

        private static bool IsBandStopMfb(Filter filter)
        {
            return filter.filterType == FilterType.BandStop && (filter.filterTopology == FilterTopology.MFB || filter.filterTopology == FilterTopology.DifferentialMFB);
        }

        private static double Gain(FilterSpec spec)
        {
            return spec.Gain > 0 ? spec.Gain : 1;
        }

        private static bool HasFrequencies(FilterSpec spec, FilterType type)
        {
            return type == FilterType.BandPass || type == FilterType.BandStop
                ? spec.CenterFrequency > 0 && spec.PassbandBandwidth > 0
                : spec.PassbandFrequency > 0;
        }

        /// <summary>
        /// Stopband edge over passband edge on the normalised low-pass axis.
        /// </summary>
        private static double StopbandRatio(FilterSpec spec, FilterType type)
        {
            switch (type)
            {
                case FilterType.LowPass:
                    return spec.PassbandFrequency > 0 ? spec.StopbandFrequency / spec.PassbandFrequency : 0;
                case FilterType.HighPass:
                    return spec.StopbandFrequency > 0 ? spec.PassbandFrequency / spec.StopbandFrequency : 0;
                case FilterType.BandPass:
                    return spec.PassbandBandwidth > 0 ? spec.StopbandBandwidth / spec.PassbandBandwidth : 0;
                default:
                    return spec.StopbandBandwidth > 0 ? spec.PassbandBandwidth / spec.StopbandBandwidth : 0;
            }
        }

        /// <summary>
        /// The all-pass phase lag wanted at the passband frequency, in radians (0 when not set).
        /// </summary>
        private static double RequiredPhase(FilterSpec spec)
        {
            if (spec.PhaseDelay > 0)
            {
                return 2 * Math.PI * spec.PassbandFrequency * spec.PhaseDelay;
            }
            return double.IsNaN(spec.PhaseShift) ? 0 : Math.Abs(spec.PhaseShift) * Math.PI / 180;
        }

        /// <summary>
        /// Sections of the prototype scaled and transformed to the spec, the one-pole section
        /// first, then by rising Q. Band-pass and band-stop: each prototype pole p gives the roots of
        /// s² - p·B·s + f0² = 0 (band-stop: 1/p for p).
        /// </summary>
        private static List<Section> Sections(FilterSpec spec, FilterType type, FilterResponse response)
        {
            bool band = type == FilterType.BandPass || type == FilterType.BandStop;
            NComplex[] poles = Prototype.Poles(response, band ? spec.NumberOfPoles / 2 : spec.NumberOfPoles);
            var sections = new List<Section>();
            foreach (NComplex p in poles.Where(p => p.Imaginary >= 0))
            {
                if (band)
                {
                    NComplex q = type == FilterType.BandPass ? p : 1 / p;
                    double f0 = spec.CenterFrequency, b = spec.PassbandBandwidth;
                    if (p.Imaginary == 0)
                    {
                        sections.Add(new Section { Frequency = f0, Q = f0 / (-q.Real * b) });
                        continue;
                    }
                    NComplex root = NComplex.Sqrt(q * q * b * b - 4 * f0 * f0);
                    foreach (NComplex s in new[] { (q * b + root) / 2, (q * b - root) / 2 })
                    {
                        sections.Add(new Section { Frequency = s.Magnitude, Q = s.Magnitude / (-2 * s.Real) });
                    }
                }
                else
                {
                    double scale = type == FilterType.AllPass ? AllPassScale(poles, spec.PassbandFrequency, RequiredPhase(spec)) : spec.PassbandFrequency;
                    double f = type == FilterType.HighPass ? scale / p.Magnitude : scale * p.Magnitude;
                    sections.Add(new Section { OnePole = p.Imaginary == 0, Frequency = f, Q = p.Imaginary == 0 ? 0 : p.Magnitude / (-2 * p.Real) });
                }
            }
            return sections.OrderBy(section => !section.OnePole).ThenBy(section => section.Q).ToList();
        }

        /// <summary>
        /// The frequency scale (Hz per prototype unit) at which the all-pass D(-s)/D(s) lags by the
        /// wanted phase at f; the lag falls as the scale rises.
        /// </summary>
        private static double AllPassScale(NComplex[] poles, double f, double phase)
        {
            Func<double, double> lag = scale => 2 * poles.Sum(p => Math.Atan2(f - scale * p.Imaginary, -scale * p.Real) - Math.Atan2(-scale * p.Imaginary, -scale * p.Real));
            double low = Math.Log(f * 1e-6), high = Math.Log(f * 1e6);
            for (int i = 0; i < 200; i++)
            {
                double mid = 0.5 * (low + high);
                if (lag(Math.Exp(mid)) > phase)
                {
                    low = mid;
                }
                else
                {
                    high = mid;
                }
            }
            return Math.Exp(0.5 * (low + high));
        }

        /// <summary>
        /// Wanted gain of each stage. Low-/high-pass: the gain spread evenly (all exactly 1 for a
        /// unity design); below 1 only on stages that can attenuate (MFB and fully differential).
        /// Band-pass: centre gains whose product gives the gain at f0; band-stop MFB: the band-pass
        /// chain is 1 at f0 and the summing stage carries the gain; all-pass: the one-pole stage is 1.
        /// </summary>
        private static List<double> StageGains(Filter filter, List<Section> sections)
        {
            FilterType type = filter.filterType;
            FilterTopology topology = filter.filterTopology;
            double gain = Gain(filter.filterSpec);
            int n = sections.Count;
            if (type == FilterType.BandPass || type == FilterType.BandStop)
            {
                List<Rational> parts = sections.Select(section => Ideal(FilterType.BandPass, section, 0)).ToList();
                double reference = Reference(FilterType.BandPass, parts, filter.filterSpec.CenterFrequency);
                double total = type == FilterType.BandPass ? gain : 1;
                return sections.Select(section => Math.Pow(total / reference, 1.0 / n)).ToList();
            }
            if (type == FilterType.AllPass)
            {
                int twoPole = sections.Count(section => !section.OnePole);
                return sections.Select(section => section.OnePole ? 1 : Math.Pow(gain, 1.0 / twoPole)).ToList();
            }
            bool differential = topology == FilterTopology.Differential || topology == FilterTopology.DifferentialMFB;
            Func<Section, bool> canAttenuate = section => section.OnePole ? differential : differential || topology == FilterTopology.MFB;
            if (gain >= 1)
            {
                return sections.Select(section => Math.Pow(gain, 1.0 / n)).ToList();
            }
            int attenuating = sections.Count(canAttenuate);
            if (attenuating == 0)
            {
                throw new ArgumentException(Resources.GAIN_BELOW_ONE_NEEDS_MFB);
            }
            return sections.Select(section => canAttenuate(section) ? Math.Pow(gain, 1.0 / attenuating) : 1.0).ToList();
        }

        /// <summary>
        /// The ideal section response (unit gain at DC, at high frequency or at its centre).
        /// </summary>
        private static Rational Ideal(FilterType type, Section section, double notchHz)
        {
            double w = 2 * Math.PI * section.Frequency;
            if (section.OnePole)
            {
                var pole = new Polynomial(1, 1 / w);
                return new Rational(type == FilterType.LowPass ? Polynomial.One : type == FilterType.HighPass ? new Polynomial(0, 1 / w) : new Polynomial(1, -1 / w), pole);
            }
            double b = 1 / (w * section.Q), a = 1 / (w * w);
            var denominator = new Polynomial(1, b, a);
            switch (type)
            {
                case FilterType.LowPass:
                    return new Rational(Polynomial.One, denominator);
                case FilterType.HighPass:
                    return new Rational(new Polynomial(0, 0, a), denominator);
                case FilterType.BandPass:
                    return new Rational(new Polynomial(0, b), denominator);
                case FilterType.BandStop:
                    double wz = 2 * Math.PI * notchHz;
                    return new Rational(new Polynomial(1, 0, 1 / (wz * wz)), denominator);
                default:
                    return new Rational(new Polynomial(1, -b, a), denominator);
            }
        }

        /// <summary>
        /// |Π parts| where the filter's gain is read: at f0 for band-pass, 1 otherwise.
        /// </summary>
        private static double Reference(FilterType type, List<Rational> parts, double centerHz)
        {
            if (type != FilterType.BandPass)
            {
                return 1;
            }
            var s = new NComplex(0, 2 * Math.PI * centerHz);
            return parts.Aggregate(NComplex.One, (product, part) => product * part.Evaluate(s)).Magnitude;
        }
    }
}
