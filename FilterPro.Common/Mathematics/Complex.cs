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
    }
}
