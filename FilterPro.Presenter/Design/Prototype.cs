using System;
using System.Collections.Generic;
using System.Linq;
using FilterPro.Common.Enumerations;
using NComplex = System.Numerics.Complex;

namespace FilterPro.Presenter.Design
{
    /// <summary>
    /// Normalised all-pole low-pass prototypes: DC gain 1 and -3 dB at ω = 1 rad/s.
    /// </summary>
    internal static class Prototype
    {
        private static readonly Dictionary<Tuple<FilterResponse, int>, NComplex[]> cache = new Dictionary<Tuple<FilterResponse, int>, NComplex[]>();

        /// <summary>
        /// Poles of the response at order n (complex ones in conjugate pairs).
        /// </summary>
        public static NComplex[] Poles(FilterResponse response, int n)
        {
            NComplex[] poles;
            lock (cache)
            {
                if (cache.TryGetValue(Tuple.Create(response, n), out poles))
                {
                    return poles;
                }
            }
            switch (response)
            {
                case FilterResponse.Butterworth:
                    poles = Enumerable.Range(1, n).Select(k => NComplex.FromPolarCoordinates(1, Math.PI * (2 * k + n - 1) / (2 * n))).ToArray();
                    break;
                case FilterResponse.Bessel:
                    poles = BesselPolynomial(n).Roots();
                    break;
                case FilterResponse.Gaussian_6dB:
                    poles = TransitionalGaussian(n, 6);
                    break;
                case FilterResponse.Gaussian_12dB:
                    poles = TransitionalGaussian(n, 12);
                    break;
                case FilterResponse.Linear_Phase_05:
                    poles = EquirippleDelay(n, 0.5);
                    break;
                case FilterResponse.Linear_Phase_005:
                    poles = EquirippleDelay(n, 0.05);
                    break;
                default:
                    poles = Chebyshev(n, Ripple(response));
                    break;
            }
            // A real pole computed from angles keeps a rounding-size imaginary part: drop it.
            poles = ScaleToCorner(poles.Select(p => Math.Abs(p.Imaginary) < 1e-9 * p.Magnitude ? new NComplex(p.Real, 0) : p).ToArray());
            lock (cache)
            {
                cache[Tuple.Create(response, n)] = poles;
            }
            return poles;
        }

        public static double Ripple(FilterResponse response)
        {
            switch (response)
            {
                case FilterResponse.Chebyshev_05dB:
                    return 0.5;
                case FilterResponse.Chebyshev_1dB:
                    return 1;
                case FilterResponse.Chebyshev_2dB:
                    return 2;
                case FilterResponse.Chebyshev_3dB:
                    return 3;
                default:
                    return 0;
            }
        }

        /// <summary>
        /// |H(jω)| / |H(0)| of the all-pole filter with these poles.
        /// </summary>
        public static double Magnitude(NComplex[] poles, double omega)
        {
            double m = 1;
            foreach (NComplex p in poles)
            {
                m *= p.Magnitude / (new NComplex(0, omega) - p).Magnitude;
            }
            return m;
        }

        private static NComplex[] Chebyshev(int n, double rippleDb)
        {
            double epsilon = Math.Sqrt(Math.Pow(10, rippleDb / 10) - 1);
            double a = Asinh(1 / epsilon) / n;
            return Enumerable.Range(1, n).Select(k =>
            {
                double theta = Math.PI * (2 * k - 1) / (2 * n);
                return new NComplex(-Math.Sinh(a) * Math.Sin(theta), Math.Cosh(a) * Math.Cos(theta));
            }).ToArray();
        }

        /// <summary>
        /// The reverse Bessel polynomial θn(s) = Σ (2n-k)! / (2^(n-k) k! (n-k)!) s^k.
        /// </summary>
        private static Polynomial BesselPolynomial(int n)
        {
            var c = new double[n + 1];
            for (int k = 0; k <= n; k++)
            {
                c[k] = Factorial(2 * n - k) / (Math.Pow(2, n - k) * Factorial(k) * Factorial(n - k));
            }
            return new Polynomial(c);
        }

        /// <summary>
        /// Transitional Gaussian to A dB, computed: 1/|H(jω)|² = P(ω²) follows the Gaussian
        /// exp(ω² ln2) maximally flat at DC (its series to the power n/2) and meets it exactly at
        /// the A dB point; the one remaining term c·ω^2n (like a Butterworth's) makes the response
        /// fall off faster than the Gaussian beyond that point. The poles are the left-half-plane
        /// roots of P(-s²).
        /// </summary>
        private static NComplex[] TransitionalGaussian(int n, double attenuationDb)
        {
            double a = Math.Log(2);
            double x = attenuationDb / (10 * Math.Log10(2));
            var c = new double[n + 1];
            double series = 0;
            for (int k = 0; k <= n / 2; k++)
            {
                c[k] = Math.Pow(a, k) / Factorial(k);
                series += c[k] * Math.Pow(x, k);
            }
            c[n] += (Math.Pow(10, attenuationDb / 10) - series) / Math.Pow(x, n);
            // ω² = x is a root of P, so s = ±sqrt(-x); the stable one has a negative real part.
            return new Polynomial(c).Roots().Select(r =>
            {
                NComplex s = NComplex.Sqrt(-r);
                return s.Real > 0 ? -s : s;
            }).ToArray();
        }

        /// <summary>
        /// Linear phase with a phase error of at most ±rippleDegrees, computed: the all-pole filter
        /// whose phase equals that of a unit delay, arg D(jω) = ω, at n Chebyshev-spaced frequencies
        /// of the band 0..Ω, with Ω as wide as the ripple allows (so the error swings nearly
        /// equally between -ε and +ε over the band). Followed from the Bessel filter (Ω → 0) by
        /// widening Ω step by step.
        /// </summary>
        private static NComplex[] EquirippleDelay(int n, double rippleDegrees)
        {
            Polynomial bessel = BesselPolynomial(n);
            if (n < 2)
            {
                return bessel.Roots();
            }
            double epsilon = rippleDegrees * Math.PI / 180;
            // Unknowns: d1..dn of D(s) = 1 + d1 s + ... + dn s^n.
            double[] x = Enumerable.Range(1, n).Select(k => bessel[k] / bessel[0]).ToArray();
            // Start where the Bessel filter's own error is a small part of the ripple.
            double band = 0.05;
            while (MaxError(x, n, band) < epsilon / 100)
            {
                band *= 1.1;
            }
            double[] lastGood = x;
            double lastBand = band;
            while (band < 20)
            {
                double[] next = SolveAt(x, n, Nodes(n, band), new double[n]);
                if (next == null || MaxError(next, n, band) > epsilon)
                {
                    // Narrow down between the last band within the ripple and this one.
                    double low = lastBand, high = band;
                    for (int i = 0; i < 24; i++)
                    {
                        double mid = 0.5 * (low + high);
                        double[] trial = SolveAt(lastGood, n, Nodes(n, mid), new double[n]);
                        if (trial == null || MaxError(trial, n, mid) > epsilon)
                        {
                            high = mid;
                        }
                        else
                        {
                            low = mid;
                            lastGood = trial;
                        }
                    }
                    break;
                }
                lastGood = x = next;
                lastBand = band;
                band *= 1.05;
            }
            return new Polynomial(new[] { 1.0 }.Concat(lastGood).ToArray()).Roots();
        }

        private static double[] Nodes(int n, double band)
        {
            return Enumerable.Range(1, n).Select(k => band * Math.Cos(Math.PI * (2 * k - 1) / (4 * n))).ToArray();
        }

        private static double MaxError(double[] x, int n, double band)
        {
            double max = 0;
            for (int k = 1; k <= 100; k++)
            {
                max = Math.Max(max, Math.Abs(PhaseError(x, n, band * k / 100)));
            }
            return max;
        }

        /// <summary>
        /// e(ω) = arg D(jω) - ω, the phase unwrapped by following it up from ω = 0.
        /// </summary>
        private static double PhaseError(double[] x, int n, double w)
        {
            double phase = 0, previous = 0;
            const int steps = 64;
            for (int k = 1; k <= steps; k++)
            {
                double omega = w * k / steps;
                double re = 1, im = 0, power = 1;
                for (int i = 1; i <= n; i++)
                {
                    power *= omega;
                    switch (i % 4)
                    {
                        case 1: im += x[i - 1] * power; break;
                        case 2: re -= x[i - 1] * power; break;
                        case 3: im -= x[i - 1] * power; break;
                        default: re += x[i - 1] * power; break;
                    }
                }
                double angle = Math.Atan2(im, re);
                double delta = angle - previous;
                delta -= 2 * Math.PI * Math.Round(delta / (2 * Math.PI));
                phase += delta;
                previous = angle;
            }
            return phase - w;
        }

        /// <summary>
        /// Newton steps on the pole parameters so that e(w[i]) = target[i].
        /// </summary>
        private static double[] SolveAt(double[] x, int n, double[] w, double[] target)
        {
            x = (double[])x.Clone();
            for (int iteration = 0; iteration < 50; iteration++)
            {
                var f = new double[n];
                var jacobian = new double[n, n];
                for (int i = 0; i < n; i++)
                {
                    f[i] = PhaseError(x, n, w[i]) - target[i];
                }
                for (int j = 0; j < n; j++)
                {
                    double h = 1e-7 * Math.Max(Math.Abs(x[j]), 1e-3);
                    double keep = x[j];
                    x[j] = keep + h;
                    for (int i = 0; i < n; i++)
                    {
                        jacobian[i, j] = (PhaseError(x, n, w[i]) - target[i] - f[i]) / h;
                    }
                    x[j] = keep;
                }
                double[] step = Solve(jacobian, f);
                if (step == null)
                {
                    return null;
                }
                double damping = 1;
                for (int j = 0; j < n; j++)
                {
                    if (Math.Abs(step[j]) * damping > 0.2 * Math.Abs(x[j]))
                    {
                        damping = 0.2 * Math.Abs(x[j]) / Math.Abs(step[j]);
                    }
                }
                for (int j = 0; j < n; j++)
                {
                    x[j] -= damping * step[j];
                }
                if (step.Max(v => Math.Abs(v)) < 1e-13)
                {
                    break;
                }
            }
            return x;
        }

        private static double[] Solve(double[,] a, double[] b)
        {
            int n = b.Length;
            var m = (double[,])a.Clone();
            var v = (double[])b.Clone();
            for (int col = 0; col < n; col++)
            {
                int pivot = col;
                for (int row = col + 1; row < n; row++)
                {
                    if (Math.Abs(m[row, col]) > Math.Abs(m[pivot, col]))
                    {
                        pivot = row;
                    }
                }
                if (Math.Abs(m[pivot, col]) < 1e-300)
                {
                    return null;
                }
                for (int k = 0; k < n; k++)
                {
                    double t = m[col, k];
                    m[col, k] = m[pivot, k];
                    m[pivot, k] = t;
                }
                double tv = v[col];
                v[col] = v[pivot];
                v[pivot] = tv;
                for (int row = col + 1; row < n; row++)
                {
                    double factor = m[row, col] / m[col, col];
                    for (int k = col; k < n; k++)
                    {
                        m[row, k] -= factor * m[col, k];
                    }
                    v[row] -= factor * v[col];
                }
            }
            var result = new double[n];
            for (int row = n - 1; row >= 0; row--)
            {
                double sum = v[row];
                for (int k = row + 1; k < n; k++)
                {
                    sum -= m[row, k] * result[k];
                }
                result[row] = sum / m[row, row];
            }
            return result;
        }

        /// <summary>
        /// Scales the poles so that the magnitude is -3 dB at ω = 1.
        /// </summary>
        private static NComplex[] ScaleToCorner(NComplex[] poles)
        {
            double half = Math.Sqrt(0.5);
            double high = 0.5;
            while (Magnitude(poles, high) > half)
            {
                high *= 2;
            }
            double low = high / 2;
            for (int i = 0; i < 200 && high - low > 1e-15 * high; i++)
            {
                double mid = 0.5 * (low + high);
                if (Magnitude(poles, mid) > half)
                {
                    low = mid;
                }
                else
                {
                    high = mid;
                }
            }
            double corner = 0.5 * (low + high);
            return poles.Select(p => p / corner).ToArray();
        }

        private static double Asinh(double x)
        {
            return Math.Log(x + Math.Sqrt(x * x + 1));
        }

        private static double Factorial(int k)
        {
            double f = 1;
            for (int i = 2; i <= k; i++)
            {
                f *= i;
            }
            return f;
        }
    }
}
