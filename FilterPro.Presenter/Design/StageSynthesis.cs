using System;
using System.Collections.Generic;
using System.Linq;
using FilterPro.Common;
using FilterPro.Common.Enumerations;
using FilterPro.Presenter.Properties;

namespace FilterPro.Presenter.Design
{
    /// <summary>
    /// Part values of one stage for a wanted f0, Q and gain. C1 is always the seed part; the other
    /// capacitors follow from it and the resistors are computed. Gain-setting resistors to ground
    /// (or the input-side ones of a divider) are 10 kΩ.
    /// </summary>
    internal static class StageSynthesis
    {
        public const double GainResistor = 10e3;

        private static readonly double[] e6 = { 1.0, 1.5, 2.2, 3.3, 4.7, 6.8 };

        /// <summary>
        /// Replaces the stage's elements by the circuit of StageCircuit.KindOf (set FilterStageGain
        /// first: exactly 1 selects a unity circuit) and stores the figures of the result. A
        /// band-stop MFB last stage keeps its summing resistors R4-R7. An f0 or Q that is no positive
        /// number (a stage whose edited parts are unstable) throws an ArgumentException.
        /// </summary>
        public static void Build(Filter filter, FilterStage stage, double f0, double q, double gain, double seedCap)
        {
            StageKind kind = StageCircuit.KindOf(filter, stage);
            if (!(f0 > 0 && f0 < double.PositiveInfinity) || (kind > StageKind.AllPass1 && !(q > 0 && q < double.PositiveInfinity)))
            {
                throw new ArgumentException(Resources.UNSTABLE_STAGE);
            }
            double c = seedCap > 0 ? seedCap : AutomaticCapacitor(f0);
            double w = 2 * Math.PI * f0;
            var parts = new List<Element>();
            Action<string, double> resistor = (id, value) => parts.Add(new Resistor { ID = id, Resistance = value });
            Action<string, double> capacitor = (id, value) => parts.Add(new Capacitor { ID = id, Capacitance = value });
            capacitor("C1", c);
            switch (kind)
            {
                case StageKind.LowPass1Unity:
                case StageKind.HighPass1Unity:
                    resistor("R1", 1 / (w * c));
                    break;
                case StageKind.LowPass1:
                case StageKind.HighPass1:
                    resistor("R1", 1 / (w * c));
                    resistor("R2", (CheckAmplifierGain(gain) - 1) * GainResistor);
                    resistor("R3", GainResistor);
                    break;
                case StageKind.LowPass1Differential:
                    resistor("R2", 1 / (w * c));
                    resistor("R1", 1 / (w * c * gain));
                    break;
                case StageKind.HighPass1Differential:
                    resistor("R1", 1 / (w * c));
                    resistor("R2", gain / (w * c));
                    break;
                case StageKind.AllPass1:
                    resistor("R1", GainResistor);
                    resistor("R2", 1 / (w * c));
                    resistor("R3", GainResistor);
                    gain = 1;
                    break;
                case StageKind.SallenKeyLowPassUnity:
                case StageKind.SallenKeyLowPass:
                    SallenKeyLowPass(resistor, capacitor, kind == StageKind.SallenKeyLowPass ? CheckAmplifierGain(gain) : 1, w, c, q);
                    break;
                case StageKind.SallenKeyHighPassUnity:
                case StageKind.SallenKeyHighPass:
                    SallenKeyHighPass(resistor, capacitor, kind == StageKind.SallenKeyHighPass ? CheckAmplifierGain(gain) : 1, w, c, q);
                    break;
                case StageKind.SallenKeyBandPass:
                    SallenKeyBandPass(resistor, capacitor, gain, w, c, q);
                    break;
                case StageKind.SallenKeyBandStop:
                    gain = SallenKeyBandStop(resistor, capacitor, gain, w, c, q, 2 * Math.PI * filter.filterSpec.CenterFrequency);
                    break;
                case StageKind.MfbLowPass:
                case StageKind.DifferentialMfbLowPass:
                    MfbLowPass(resistor, capacitor, kind == StageKind.DifferentialMfbLowPass, gain, w, c, q);
                    break;
                case StageKind.MfbHighPass:
                case StageKind.DifferentialMfbHighPass:
                    MfbHighPass(resistor, capacitor, kind == StageKind.DifferentialMfbHighPass, gain, w, c, q);
                    break;
                case StageKind.MfbBandPass:
                case StageKind.DifferentialMfbBandPass:
                    MfbBandPass(resistor, capacitor, kind == StageKind.DifferentialMfbBandPass, gain, w, c, q);
                    break;
                default:
                    gain = AllPass2(resistor, capacitor, gain, w, c, q);
                    break;
            }
            if (filter.filterType == FilterType.BandStop && kind == StageKind.MfbBandPass)
            {
                parts.AddRange(stage.ElementList.Where(e => e.ID == "R4" || e.ID == "R5" || e.ID == "R6" || e.ID == "R7"));
            }
            stage.ElementList = parts.OrderBy(e => e is Resistor).ThenBy(e => e.ID).ToList();
            StageCircuit.Analyse(filter, stage);
            // The wanted figures are kept where the circuit meets them (exactly 1.0 stays exactly 1.0).
            stage.FilterStageFrequency = f0;
            stage.FilterStageQ = kind <= StageKind.AllPass1 ? 0 : q;
            stage.FilterStageGain = gain;
        }

        /// <summary>
        /// The E6 value nearest (on a log scale) to the capacitor that makes R about 10 kΩ at f0.
        /// </summary>
        public static double AutomaticCapacitor(double f0)
        {
            double ideal = 1 / (2 * Math.PI * f0 * GainResistor);
            double decade = Math.Pow(10, Math.Floor(Math.Log10(ideal)));
            return e6.Concat(new[] { 10.0 }).Select(v => v * decade).OrderBy(v => Math.Abs(Math.Log(v / ideal))).First();
        }

        private static double CheckAmplifierGain(double gain)
        {
            if (gain < 1)
            {
                throw new ArgumentException(Resources.NON_INVERTING_GAIN_BELOW_ONE);
            }
            return gain;
        }

        /// <summary>
        /// Normalised r = R·ω·C1 and C2 = C1/n: r1·r2 = n and 1/Q = r1(1/n + 1 - K) + 1/r1. n is the
        /// smallest ratio (at least 1) that keeps the roots real with some margin.
        /// </summary>
        private static void SallenKeyLowPass(Action<string, double> resistor, Action<string, double> capacitor, double k, double w, double c, double q)
        {
            double margin = 0.2 / (q * q);
            double n = Math.Max(1, 1 / (margin + k - 1));
            double beta = 1 / n + 1 - k;
            double r1 = Math.Abs(beta) < 1e-12 ? q : (1 / q - Math.Sqrt(1 / (q * q) - 4 * beta)) / (2 * beta);
            capacitor("C2", c / n);
            resistor("R1", r1 / (w * c));
            resistor("R2", n / r1 / (w * c));
            AmplifierGain(resistor, k, "R3", "R4");
        }

        /// <summary>
        /// Equal capacitors; with g = G/(ωC): g1·g2 = 1 and 2·g1 + (1 - K)/g1 = 1/Q (g1 for R1 to
        /// ground, g2 for the feedback R2).
        /// </summary>
        private static void SallenKeyHighPass(Action<string, double> resistor, Action<string, double> capacitor, double k, double w, double c, double q)
        {
            double g1 = (1 / q + Math.Sqrt(1 / (q * q) - 8 * (1 - k))) / 4;
            capacitor("C2", c);
            resistor("R1", 1 / (g1 * w * c));
            resistor("R2", g1 / (w * c));
            AmplifierGain(resistor, k, "R3", "R4");
        }

        /// <summary>
        /// Equal capacitors; with S = G1 + G2 = y·ωC and G3 = ωC/y: y + 2/y = (1 + m·A)/Q for
        /// G2 = m·G1, and the amplifier gain K = A/(Q·g1) gives the centre gain A.
        /// </summary>
        private static void SallenKeyBandPass(Action<string, double> resistor, Action<string, double> capacitor, double a, double w, double c, double q)
        {
            double sum = Math.Max(3, 1 / q + 1);
            double m = (sum * q - 1) / a;
            double y = (sum - Math.Sqrt(sum * sum - 8)) / 2;
            double g1 = y / (1 + m);
            capacitor("C2", c);
            resistor("R1", 1 / (g1 * w * c));
            resistor("R2", 1 / (m * g1 * w * c));
            resistor("R3", y / (w * c));
            resistor("R4", GainResistor);
            resistor("R5", (a / (q * g1) - 1) * GainResistor);
        }

        /// <summary>
        /// Notch at wz with poles (w, Q); C1 = C2 = C, C3 = x·C, G3 = r·G2:
        /// (wz/w)² = (1 + r)/(1 + x), G1/G2 = Q²(2 + x)², k/(1 - k) = Q²(2 + x)/(1 + r) for the
        /// divider k = R5/(R4 + R5), DC gain k(1 + r). x is solved for the wanted DC gain; a gain
        /// the circuit cannot reach gives the nearest one it can. Returns the DC gain.
        /// </summary>
        private static double SallenKeyBandStop(Action<string, double> resistor, Action<string, double> capacitor, double gain, double w, double c, double q, double wz)
        {
            double rho = wz * wz / (w * w);
            double q2 = q * q;
            double xMin = Math.Max(0, 1 / rho - 1) + 0.05;
            double a = rho * q2, b = 3 * rho * q2 - gain * (rho + q2), d = 2 * rho * q2 - gain * (rho + 2 * q2);
            double x = (-b + Math.Sqrt(b * b - 4 * a * d)) / (2 * a);
            if (double.IsNaN(x) || x < xMin)
            {
                x = xMin;
            }
            double r = rho * (1 + x) - 1;
            double g2 = w * c / (q * (2 + x));
            double u = q2 * (2 + x) / (1 + r);
            double k = u / (1 + u);
            capacitor("C2", c);
            capacitor("C3", x * c);
            resistor("R1", 1 / (g2 * q2 * (2 + x) * (2 + x)));
            resistor("R2", 1 / g2);
            resistor("R3", 1 / (r * g2));
            resistor("R4", GainResistor * (1 - k) / k);
            resistor("R5", GainResistor);
            double reached = k * (1 + r);
            return Math.Abs(reached - gain) < 1e-9 * gain ? gain : reached;
        }

        /// <summary>
        /// Ground capacitor Cg, feedback capacitor Cf = c·Cg; with g = G/(ωCg): g2·g3 = c,
        /// g1 + g2 + g3 = 1/Q, g1 = K·g2. The fully differential stage's C1 is the feedback
        /// capacitor and its C2 joins the halves (Cg/2).
        /// </summary>
        private static void MfbLowPass(Action<string, double> resistor, Action<string, double> capacitor, bool differential, double k, double w, double c, double q)
        {
            double ratio = 0.2 / (q * q * (1 + k));
            double g2 = (1 / q + Math.Sqrt(1 / (q * q) - 4 * (1 + k) * ratio)) / (2 * (1 + k));
            double ground = differential ? c / ratio : c;
            capacitor("C2", differential ? ground / 2 : c * ratio);
            resistor("R1", 1 / (k * g2 * w * ground));
            resistor("R2", 1 / (g2 * w * ground));
            resistor("R3", g2 / (ratio * w * ground));
        }

        /// <summary>
        /// C1 = C2 = C, C3 = C/K: G2 = ωC/(Q(2K + 1)), G1 = ωC·Q(2K + 1)/K (R1 joins the halves in
        /// the fully differential stage).
        /// </summary>
        private static void MfbHighPass(Action<string, double> resistor, Action<string, double> capacitor, bool differential, double k, double w, double c, double q)
        {
            double g1 = w * c * q * (2 * k + 1) / k;
            capacitor("C2", c);
            capacitor("C3", c / k);
            resistor("R1", (differential ? 2 : 1) / g1);
            resistor("R2", q * (2 * k + 1) / (w * c));
        }

        /// <summary>
        /// C1 (feedback) = C, C2 = c·C: G2 = ωcC/(Q(1 + c)), G1 = A·ωC/Q, G1 + G3 = ωC·Q(1 + c); c
        /// grows past 1 only when the centre gain A needs it (R3 joins the halves in the fully
        /// differential stage).
        /// </summary>
        private static void MfbBandPass(Action<string, double> resistor, Action<string, double> capacitor, bool differential, double a, double w, double c, double q)
        {
            double ratio = Math.Max(1, 1.25 * a / (q * q) - 1);
            capacitor("C2", ratio * c);
            resistor("R1", q / (a * w * c));
            resistor("R2", q * (1 + ratio) / (w * c * ratio));
            resistor("R3", (differential ? 2 : 1) / (w * c * (q * (1 + ratio) - a / q)));
        }

        /// <summary>
        /// All-pass of gain k (below 1 in this circuit): C2 = c·C1, g2 = c/(Q(1 + c)),
        /// g1 + g3 = Q(1 + c), g1 = k(Q(1 + c) + 2c/Q). The gain is held below what c = 0.02 allows.
        /// Returns the gain.
        /// </summary>
        private static double AllPass2(Action<string, double> resistor, Action<string, double> capacitor, double gain, double w, double c, double q)
        {
            double q2 = q * q;
            double maximum = q2 * 1.02 / (q2 * 1.02 + 0.04);
            double k = Math.Min(gain, maximum);
            double room = 2 * k - q2 * (1 - k);
            double ratio = room > 0 ? Math.Min(1, 0.5 * q2 * (1 - k) / room) : 1;
            double g1 = k * (q * (1 + ratio) + 2 * ratio / q);
            capacitor("C2", ratio * c);
            resistor("R1", 1 / (g1 * w * c));
            resistor("R2", q * (1 + ratio) / (ratio * w * c));
            resistor("R3", 1 / ((q * (1 + ratio) - g1) * w * c));
            resistor("R4", GainResistor * (1 - k) / k);
            resistor("R5", GainResistor);
            return k;
        }

        private static void AmplifierGain(Action<string, double> resistor, double k, string ground, string feedback)
        {
            if (k != 1)
            {
                resistor(ground, GainResistor);
                resistor(feedback, (k - 1) * GainResistor);
            }
        }
    }
}
