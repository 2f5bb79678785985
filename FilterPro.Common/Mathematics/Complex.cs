using System;

namespace FilterPro.Common.Mathematics
{
    /// <summary>
    /// Complex number for transfer functions: H(j2πf) of a stage or of the whole cascade.
    /// </summary>
    [Serializable]
    public struct Complex
    {
        public Complex(double real, double imaginary)
        {
            Real = real;
            Imaginary = imaginary;
        }

        public double Real { get; set; }

        public double Imaginary { get; set; }

        /// <summary>
        /// Magnitude.
        /// </summary>
        public static double Abs(Complex value)
        {
            return Math.Sqrt(value.Real * value.Real + value.Imaginary * value.Imaginary);
        }

        /// <summary>
        /// Argument in radians, in (-π, π].
        /// </summary>
        public static double Arg(Complex value)
        {
            double angle = Math.Atan2(value.Imaginary, value.Real);
            return angle <= -Math.PI ? Math.PI : angle;
        }

        public static Complex FromPolar(double magnitude, double phase)
        {
            return new Complex(magnitude * Math.Cos(phase), magnitude * Math.Sin(phase));
        }

        public static implicit operator Complex(double value)
        {
            return new Complex(value, 0);
        }

        public static Complex operator -(Complex a)
        {
            return new Complex(-a.Real, -a.Imaginary);
        }

        public static Complex operator +(Complex a, Complex b)
        {
            return new Complex(a.Real + b.Real, a.Imaginary + b.Imaginary);
        }

        public static Complex operator -(Complex a, Complex b)
        {
            return new Complex(a.Real - b.Real, a.Imaginary - b.Imaginary);
        }

        public static Complex operator *(Complex a, Complex b)
        {
            return new Complex(a.Real * b.Real - a.Imaginary * b.Imaginary, a.Real * b.Imaginary + a.Imaginary * b.Real);
        }

        public static Complex operator /(Complex a, Complex b)
        {
            double d = b.Real * b.Real + b.Imaginary * b.Imaginary;
            return new Complex((a.Real * b.Real + a.Imaginary * b.Imaginary) / d, (a.Imaginary * b.Real - a.Real * b.Imaginary) / d);
        }

        public override string ToString()
        {
            return "(" + Real + ", " + Imaginary + ")";
        }
    }
}
