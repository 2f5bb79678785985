/*
 * Real-coefficient polynomials in s and ratios of them, used for stage transfer functions and
 * prototype pole sets. A Polynomial never changes after construction: each operator builds a new
 * coefficient array, and the constructor trims trailing zeros so Degree is the true degree.
 * StageCircuit takes determinants of Polynomial matrices and wraps them in a Rational, which
 * cancels common powers of s and makes the denominator's leading coefficient positive. Prototype
 * uses Roots to get poles, and Rational.Slope gives the phase slope from logarithmic derivatives.
 */
using System;
using System.Linq;
using NComplex = System.Numerics.Complex;

namespace FilterPro.Presenter.Design
{
    /// <summary>
    /// A polynomial in s with real coefficients, lowest power first.
    /// </summary>
    internal sealed class Polynomial
    {
        public static readonly Polynomial Zero = new Polynomial(0.0);
        public static readonly Polynomial One = new Polynomial(1.0);

        private readonly double[] _c;

        /// <summary>
        /// Trailing zeros are dropped, but one coefficient is always kept: (1, 2, 0, 0) gives
        /// degree 1, and (0, 0) or an empty array gives {0} of degree 0. The input array is copied.
        /// </summary>
        public Polynomial(params double[] coefficients)
        {
            int n = coefficients.Length;
            while (n > 1 && coefficients[n - 1] == 0)
            {
                n--;
            }
            _c = new double[Math.Max(n, 1)];
            Array.Copy(coefficients, _c, n);
        }

        public int Degree
        {
            get { return _c.Length - 1; }
        }

        /// <summary>
        /// Powers above the degree read as 0, which lets + index both operands up to the longer
        /// length.
        /// </summary>
        public double this[int power]
        {
            get { return power < _c.Length ? _c[power] : 0.0; }
        }

        public static Polynomial operator +(Polynomial a, Polynomial b)
        {
            var c = new double[Math.Max(a._c.Length, b._c.Length)];
            for (int i = 0; i < c.Length; i++)
            {
                c[i] = a[i] + b[i];
            }
            return new Polynomial(c);
        }

        public static Polynomial operator -(Polynomial a, Polynomial b)
        {
            return a + b * -1.0;
        }

        public static Polynomial operator *(Polynomial a, Polynomial b)
        {
            var c = new double[a._c.Length + b._c.Length - 1];
            for (int i = 0; i < a._c.Length; i++)
            {
                for (int j = 0; j < b._c.Length; j++)
                {
                    c[i + j] += a._c[i] * b._c[j];
                }
            }
            return new Polynomial(c);
        }

        public static Polynomial operator *(Polynomial a, double k)
        {
            return new Polynomial(a._c.Select(x => x * k).ToArray());
        }

        public NComplex Evaluate(NComplex s)
        {
            NComplex sum = NComplex.Zero;
            // Horner's rule from the highest power: for 1 + 2s + 3s² at s = 2, the sum runs 3, 8,
            // 17.
            for (int i = _c.Length - 1; i >= 0; i--)
            {
                sum = sum * s + _c[i];
            }
            return sum;
        }

        public Polynomial Derivative()
        {
            if (_c.Length == 1)
            {
                return Zero;
            }
            var d = new double[_c.Length - 1];
            for (int i = 1; i < _c.Length; i++)
            {
                d[i - 1] = i * _c[i];
            }
            return new Polynomial(d);
        }

        /// <summary>
        /// Lowest power with a coefficient that is not (relatively) zero.
        /// </summary>
        public int LowestPower()
        {
            // The cutoff is relative to the largest coefficient, and the loop stops at Degree, so
            // a polynomial of all zeros reports power 0.
            double scale = _c.Max(x => Math.Abs(x));
            int k = 0;
            while (k < Degree && Math.Abs(_c[k]) <= 1e-12 * scale)
            {
                k++;
            }
            return k;
        }

        /// <summary>
        /// Divides by s^k (the k lowest coefficients are dropped).
        /// </summary>
        public Polynomial ShiftDown(int k)
        {
            return k == 0 ? this : new Polynomial(_c.Skip(k).ToArray());
        }

        /// <summary>
        /// All complex roots (Durand-Kerner on the monic polynomial, polished by Newton steps).
        /// </summary>
        public NComplex[] Roots()
        {
            int n = Degree;
            if (n < 1)
            {
                return new NComplex[0];
            }
            double lead = _c[n];
            var a = _c.Select(x => x / lead).ToArray();
            // For a monic polynomial, all roots lie within 1 + max|a_i| of the origin (Cauchy
            // bound); Math.Min with an estimate from the constant term can only shrink the
            // starting circle.
            double radius = 1 + a.Take(n).Max(x => Math.Abs(x));
            radius = Math.Min(radius, 2 * Math.Pow(Math.Abs(a[0]) + 1e-300, 1.0 / n) + 1);
            var z = new NComplex[n];
            for (int i = 0; i < n; i++)
            {
                // Distinct guesses are spaced evenly on the circle and turned by 0.4 rad, so none
                // lies on the real axis.
                z[i] = NComplex.FromPolarCoordinates(radius, 2 * Math.PI * i / n + 0.4);
            }
            var monic = new Polynomial(a);
            // Each Durand-Kerner sweep updates z in place, so later roots use the guesses already
            // moved; the loop stops after 2000 sweeps or once the largest relative step is below
            // 1e-15.
            for (int iteration = 0; iteration < 2000; iteration++)
            {
                double change = 0;
                for (int i = 0; i < n; i++)
                {
                    NComplex denominator = NComplex.One;
                    for (int j = 0; j < n; j++)
                    {
                        if (j != i)
                        {
                            denominator *= z[i] - z[j];
                        }
                    }
                    NComplex step = monic.Evaluate(z[i]) / denominator;
                    z[i] -= step;
                    change = Math.Max(change, step.Magnitude / (1 + z[i].Magnitude));
                }
                if (change < 1e-15)
                {
                    break;
                }
            }
            Polynomial derivative = monic.Derivative();
            for (int i = 0; i < n; i++)
            {
                // Three Newton steps per root sharpen it against the monic polynomial; a root
                // where the derivative is exactly zero is left as it is.
                for (int k = 0; k < 3; k++)
                {
                    NComplex d = derivative.Evaluate(z[i]);
                    if (d != NComplex.Zero)
                    {
                        z[i] -= monic.Evaluate(z[i]) / d;
                    }
                }
                // An imaginary part under 1e-9 of (1 + |z|) is set to zero, so real roots come
                // back exactly real.
                if (Math.Abs(z[i].Imaginary) < 1e-9 * (1 + z[i].Magnitude))
                {
                    z[i] = new NComplex(z[i].Real, 0);
                }
            }
            return z;
        }
    }

    /// <summary>
    /// H(s) = N(s) / D(s).
    /// </summary>
    internal sealed class Rational
    {
        public Rational(Polynomial numerator, Polynomial denominator)
        {
            // Example: N = s² and D = s + s² give k = 1, so H = s / (1 + s).
            int k = Math.Min(numerator.LowestPower(), denominator.LowestPower());
            // Common powers of s cancel; the sign goes to the numerator.
            double sign = denominator[denominator.Degree] < 0 ? -1 : 1;
            Numerator = numerator.ShiftDown(k) * sign;
            Denominator = denominator.ShiftDown(k) * sign;
        }

        public Polynomial Numerator { get; private set; }

        public Polynomial Denominator { get; private set; }

        public NComplex Evaluate(NComplex s)
        {
            return Numerator.Evaluate(s) / Denominator.Evaluate(s);
        }

        /// <summary>
        /// d ln H(jω) / dω at f: its imaginary part is the phase slope, so the group delay is
        /// minus that. A zero on the jω axis itself adds nothing.
        /// </summary>
        public NComplex Slope(double hz)
        {
            var s = new NComplex(0, 2 * Math.PI * hz);
            // dH/dω = j·H'(s), and H'/H = N'/N - D'/D. For H = 1/(1 + s) at 0 Hz, the result is
            // -j, so the group delay is 1 s.
            return NComplex.ImaginaryOne * (LogDerivative(Numerator, s) - LogDerivative(Denominator, s));
        }

        private static NComplex LogDerivative(Polynomial p, NComplex s)
        {
            // A zero of p at s, or a ratio that is not finite, contributes 0 instead of an
            // infinity.
            NComplex value = p.Evaluate(s);
            if (value == NComplex.Zero)
            {
                return NComplex.Zero;
            }
            NComplex d = p.Derivative().Evaluate(s) / value;
            return double.IsNaN(d.Real) || double.IsInfinity(d.Real) ? NComplex.Zero : d;
        }
    }
}
