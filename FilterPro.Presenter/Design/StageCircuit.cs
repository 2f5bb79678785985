using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using FilterPro.Common;
using FilterPro.Common.Enumerations;
using FilterPro.Presenter.Properties;
using NComplex = System.Numerics.Complex;

namespace FilterPro.Presenter.Design
{
    /// <summary>
    /// The stage circuits SchematicViewer draws.
    /// </summary>
    internal enum StageKind
    {
        LowPass1Unity,
        LowPass1,
        HighPass1Unity,
        HighPass1,
        LowPass1Differential,
        HighPass1Differential,
        AllPass1,
        SallenKeyLowPassUnity,
        SallenKeyLowPass,
        SallenKeyHighPassUnity,
        SallenKeyHighPass,
        SallenKeyBandPass,
        SallenKeyBandStop,
        MfbLowPass,
        MfbHighPass,
        MfbBandPass,
        DifferentialMfbLowPass,
        DifferentialMfbHighPass,
        DifferentialMfbBandPass,
        AllPass2
    }

    /// <summary>
    /// Circuit analysis of one stage from its part values, with ideal op-amps.
    /// </summary>
    internal static class StageCircuit
    {
        /// <summary>
        /// Each circuit as "part node node [xK]; ...; OA plus minus out". Node 0 is ground, 1 the
        /// input, the output is the last op-amp's. A fully differential stage is analysed as its
        /// half circuit (same differential gain); a part joining the two halves is marked x2 (its
        /// admittance to the virtual ground doubles).
        /// </summary>
        private static readonly Dictionary<StageKind, string> netlists = new Dictionary<StageKind, string>
        {
            // R1 then C1 to ground, buffered; the gain is 1 + R2/R3.
            { StageKind.LowPass1Unity, "R1 1 2; C1 2 0; OA 2 3 3" },
            { StageKind.LowPass1, "R1 1 2; C1 2 0; R2 3 4; R3 4 0; OA 2 4 3" },
            { StageKind.HighPass1Unity, "C1 1 2; R1 2 0; OA 2 3 3" },
            { StageKind.HighPass1, "C1 1 2; R1 2 0; R2 3 4; R3 4 0; OA 2 4 3" },
            // Inverting: R1 in, R2 || C1 feedback (low-pass); C1 and R1 in series, R2 feedback (high-pass).
            { StageKind.LowPass1Differential, "R1 1 4; R2 4 3; C1 4 3; OA 0 4 3" },
            { StageKind.HighPass1Differential, "C1 1 2; R1 2 4; R2 4 3; OA 0 4 3" },
            // R1 in and R3 feedback on the inverting input, R2 and C1 on the other: (1 - sR2C1)/(1 + sR2C1) when R3 = R1.
            { StageKind.AllPass1, "R1 1 4; R3 4 3; R2 1 6; C1 6 0; OA 6 4 3" },
            // Sallen-Key: low-pass R1, R2 in series, C1 feedback, C2 to ground; high-pass C1, C2 in
            // series, R2 feedback, R1 to ground; gain 1 + R4/R3.
            { StageKind.SallenKeyLowPassUnity, "R1 1 2; R2 2 6; C1 2 3; C2 6 0; OA 6 3 3" },
            { StageKind.SallenKeyLowPass, "R1 1 2; R2 2 6; C1 2 3; C2 6 0; R3 4 0; R4 3 4; OA 6 4 3" },
            { StageKind.SallenKeyHighPassUnity, "C1 1 2; C2 2 6; R2 2 3; R1 6 0; OA 6 3 3" },
            { StageKind.SallenKeyHighPass, "C1 1 2; C2 2 6; R2 2 3; R1 6 0; R3 4 0; R4 3 4; OA 6 4 3" },
            // R1 in, C1 to ground, C2 to the + input with R3 to ground, R2 feedback; gain 1 + R5/R4.
            { StageKind.SallenKeyBandPass, "R1 1 2; C1 2 0; C2 2 6; R3 6 0; R2 2 3; R4 4 0; R5 3 4; OA 6 4 3" },
            // Notch: an MFB band-pass core (R1 in, C1 to the - input, C2 feedback, R2 feedback, R3 and
            // C3 setting the notch against the poles) whose + input takes R5/(R4+R5) of the input.
            { StageKind.SallenKeyBandStop, "R1 1 2; C1 2 4; C2 2 3; C3 2 0; R2 4 3; R3 4 0; R4 1 6; R5 6 0; OA 6 4 3" },
            // MFB low-pass: R1 in, C1 to ground, R2 feedback, R3 to the - input, C2 feedback there.
            { StageKind.MfbLowPass, "R1 1 2; C1 2 0; R2 2 3; R3 2 4; C2 4 3; OA 0 4 3" },
            { StageKind.DifferentialMfbLowPass, "R1 1 2; C2 2 0 x2; R2 2 3; R3 2 4; C1 4 3; OA 0 4 3" },
            // MFB high-pass: C1 in, R1 to ground, C3 feedback, C2 to the - input, R2 feedback there.
            { StageKind.MfbHighPass, "C1 1 2; R1 2 0; C3 2 3; C2 2 4; R2 4 3; OA 0 4 3" },
            { StageKind.DifferentialMfbHighPass, "C1 1 2; R1 2 0 x2; C3 2 3; C2 2 4; R2 4 3; OA 0 4 3" },
            // MFB band-pass: R1 in, R3 to ground, C1 feedback, C2 to the - input, R2 feedback there.
            { StageKind.MfbBandPass, "R1 1 2; R3 2 0; C1 2 3; C2 2 4; R2 4 3; OA 0 4 3" },
            { StageKind.DifferentialMfbBandPass, "R1 1 2; R3 2 0 x2; C1 2 3; C2 2 4; R2 4 3; OA 0 4 3" },
            // The band-pass core again, the + input at R5/(R4+R5) of the input: an all-pass of that gain.
            { StageKind.AllPass2, "R1 1 2; R3 2 0; C1 2 4; C2 2 3; R2 4 3; R4 1 6; R5 6 0; OA 6 4 3" }
        };

        /// <summary>
        /// The circuit SchematicViewer draws for this stage.
        /// </summary>
        public static StageKind KindOf(Filter filter, FilterStage stage)
        {
            FilterType type = filter.filterType;
            FilterTopology topology = filter.filterTopology;
            bool unity = stage.FilterStageGain == 1;
            if (filter.filterSpec.IsOddNumberedPoles && stage.FilterStageNumber == 1)
            {
                if (topology == FilterTopology.Differential || topology == FilterTopology.DifferentialMFB)
                {
                    return type == FilterType.LowPass ? StageKind.LowPass1Differential : type == FilterType.HighPass ? StageKind.HighPass1Differential : StageKind.AllPass1;
                }
                if (type == FilterType.LowPass)
                {
                    return unity ? StageKind.LowPass1Unity : StageKind.LowPass1;
                }
                return type == FilterType.HighPass ? (unity ? StageKind.HighPass1Unity : StageKind.HighPass1) : StageKind.AllPass1;
            }
            if (type == FilterType.AllPass)
            {
                return StageKind.AllPass2;
            }
            switch (topology)
            {
                case FilterTopology.SallenKey:
                    switch (type)
                    {
                        case FilterType.LowPass:
                            return unity ? StageKind.SallenKeyLowPassUnity : StageKind.SallenKeyLowPass;
                        case FilterType.HighPass:
                            return unity ? StageKind.SallenKeyHighPassUnity : StageKind.SallenKeyHighPass;
                        case FilterType.BandPass:
                            return StageKind.SallenKeyBandPass;
                        default:
                            return StageKind.SallenKeyBandStop;
                    }
                case FilterTopology.MFB:
                    return type == FilterType.LowPass ? StageKind.MfbLowPass : type == FilterType.HighPass ? StageKind.MfbHighPass : StageKind.MfbBandPass;
                case FilterTopology.DifferentialMFB:
                    return type == FilterType.LowPass ? StageKind.DifferentialMfbLowPass : type == FilterType.HighPass ? StageKind.DifferentialMfbHighPass
                        : type == FilterType.BandPass ? StageKind.DifferentialMfbBandPass : StageKind.MfbBandPass;
                default:
                    throw new InvalidOperationException(string.Format(CultureInfo.CurrentCulture, Resources.FIRST_ORDER_TOPOLOGY, topology));
            }
        }

        /// <summary>
        /// H(s) of the stage circuit from its part values.
        /// </summary>
        public static Rational Response(Filter filter, FilterStage stage)
        {
            string[][] lines = netlists[KindOf(filter, stage)].Split(';').Select(line => line.Trim().Split(' ')).ToArray();
            var nodes = lines.SelectMany(line => line.Skip(1).Take(3)).Where(node => node.Length == 1 && node != "0" && node != "1").Distinct().ToList();
            int size = nodes.Count;
            var matrix = new Polynomial[size, size];
            var rhs = new Polynomial[size];
            for (int i = 0; i < size; i++)
            {
                rhs[i] = Polynomial.Zero;
                for (int j = 0; j < size; j++)
                {
                    matrix[i, j] = Polynomial.Zero;
                }
            }
            // Nodal equations: current leaving each node through its parts is zero.
            foreach (string[] line in lines.Where(line => line[0] != "OA"))
            {
                Element element = stage.GetElementByID(line[0]);
                double scale = line.Length > 3 ? double.Parse(line[3].Substring(1), CultureInfo.InvariantCulture) : 1;
                Polynomial y = element is Capacitor
                    ? new Polynomial(0, ((Capacitor)element).Capacitance * scale)
                    : new Polynomial(scale / ((Resistor)element).Resistance);
                Stamp(matrix, rhs, nodes, line[1], line[2], y);
                Stamp(matrix, rhs, nodes, line[2], line[1], y);
            }
            // An op-amp's output equation is replaced by "+ input = - input".
            string output = null;
            foreach (string[] line in lines.Where(line => line[0] == "OA"))
            {
                output = line[3];
                int row = nodes.IndexOf(output);
                for (int j = 0; j < size; j++)
                {
                    matrix[row, j] = Polynomial.Zero;
                }
                rhs[row] = Polynomial.Zero;
                AddInput(matrix, rhs, nodes, row, line[1], 1.0);
                AddInput(matrix, rhs, nodes, row, line[2], -1.0);
            }
            int column = nodes.IndexOf(output);
            var numeratorMatrix = (Polynomial[,])matrix.Clone();
            for (int i = 0; i < size; i++)
            {
                numeratorMatrix[i, column] = rhs[i];
            }
            return new Rational(Determinant(numeratorMatrix), Determinant(matrix));
        }

        /// <summary>
        /// Sets the stage's f0, Q (0 for a one-pole stage), gain (exactly 1 for the unity
        /// circuits), bandwidth (band types) and required GBW from its part values.
        /// </summary>
        public static void Analyse(Filter filter, FilterStage stage)
        {
            StageKind kind = KindOf(filter, stage);
            Rational h = Response(filter, stage);
            Polynomial d = h.Denominator;
            double w0, q;
            if (d.Degree == 1)
            {
                w0 = d[0] / d[1];
                q = 0;
            }
            else
            {
                w0 = Math.Sqrt(d[0] / d[2]);
                q = Math.Sqrt(d[0] * d[2]) / d[1];
            }
            double gain;
            switch (kind)
            {
                case StageKind.LowPass1Unity:
                case StageKind.HighPass1Unity:
                case StageKind.SallenKeyLowPassUnity:
                case StageKind.SallenKeyHighPassUnity:
                case StageKind.AllPass1:
                    gain = 1.0;
                    break;
                case StageKind.HighPass1:
                case StageKind.HighPass1Differential:
                case StageKind.SallenKeyHighPass:
                case StageKind.MfbHighPass:
                case StageKind.DifferentialMfbHighPass:
                    gain = Math.Abs(h.Numerator[d.Degree] / d[d.Degree]);
                    break;
                case StageKind.SallenKeyBandPass:
                case StageKind.MfbBandPass:
                case StageKind.DifferentialMfbBandPass:
                    gain = h.Evaluate(new NComplex(0, w0)).Magnitude;
                    break;
                default:
                    gain = Math.Abs(h.Numerator[0] / d[0]);
                    break;
            }
            stage.FilterStageFrequency = w0 / (2 * Math.PI);
            stage.FilterStageQ = q;
            stage.FilterStageGain = gain;
            bool band = filter.filterType == FilterType.BandPass || filter.filterType == FilterType.BandStop;
            stage.FilterStageBandwidth = band && q > 0 ? stage.FilterStageFrequency / q : 0;
            stage.FilterStageGBW = 100 * NoiseGain(kind, stage) * stage.FilterStageFrequency * (q > 0 ? Math.Max(q, 1) : 1);
        }

        /// <summary>
        /// Gain of the op-amp's feedback network, which sets how much gain-bandwidth it needs.
        /// </summary>
        private static double NoiseGain(StageKind kind, FilterStage stage)
        {
            switch (kind)
            {
                case StageKind.LowPass1:
                case StageKind.HighPass1:
                    return 1 + Value(stage, "R2") / Value(stage, "R3");
                case StageKind.SallenKeyLowPass:
                case StageKind.SallenKeyHighPass:
                    return 1 + Value(stage, "R4") / Value(stage, "R3");
                case StageKind.SallenKeyBandPass:
                    return 1 + Value(stage, "R5") / Value(stage, "R4");
                case StageKind.AllPass1:
                    return 1 + Value(stage, "R3") / Value(stage, "R1");
                case StageKind.LowPass1Differential:
                case StageKind.HighPass1Differential:
                case StageKind.MfbLowPass:
                case StageKind.DifferentialMfbLowPass:
                    return 1 + Value(stage, "R2") / Value(stage, "R1");
                case StageKind.MfbHighPass:
                case StageKind.DifferentialMfbHighPass:
                    return 1 + Value(stage, "C1") / Value(stage, "C3");
                case StageKind.MfbBandPass:
                case StageKind.DifferentialMfbBandPass:
                case StageKind.SallenKeyBandStop:
                case StageKind.AllPass2:
                    return 1 + stage.FilterStageGain;
                default:
                    return 1;
            }
        }

        /// <summary>
        /// Resistance or capacitance of a part.
        /// </summary>
        public static double Value(FilterStage stage, string id)
        {
            Element element = stage.GetElementByID(id);
            return element is Capacitor ? ((Capacitor)element).Capacitance : ((Resistor)element).Resistance;
        }

        private static void Stamp(Polynomial[,] matrix, Polynomial[] rhs, List<string> nodes, string node, string other, Polynomial y)
        {
            int row = nodes.IndexOf(node);
            if (row < 0)
            {
                return;
            }
            matrix[row, row] += y;
            int column = nodes.IndexOf(other);
            if (column >= 0)
            {
                matrix[row, column] -= y;
            }
            else if (other == "1")
            {
                rhs[row] += y;
            }
        }

        private static void AddInput(Polynomial[,] matrix, Polynomial[] rhs, List<string> nodes, int row, string node, double sign)
        {
            int column = nodes.IndexOf(node);
            if (column >= 0)
            {
                matrix[row, column] += new Polynomial(sign);
            }
            else if (node == "1")
            {
                rhs[row] -= new Polynomial(sign);
            }
        }

        private static Polynomial Determinant(Polynomial[,] m)
        {
            int size = m.GetLength(0);
            if (size == 1)
            {
                return m[0, 0];
            }
            Polynomial sum = Polynomial.Zero;
            for (int j = 0; j < size; j++)
            {
                if (m[0, j].Degree == 0 && m[0, j][0] == 0)
                {
                    continue;
                }
                var minor = new Polynomial[size - 1, size - 1];
                for (int r = 1; r < size; r++)
                {
                    for (int c = 0, k = 0; c < size; c++)
                    {
                        if (c != j)
                        {
                            minor[r - 1, k++] = m[r, c];
                        }
                    }
                }
                Polynomial term = m[0, j] * Determinant(minor);
                sum = j % 2 == 0 ? sum + term : sum - term;
            }
            return sum;
        }
    }
}
