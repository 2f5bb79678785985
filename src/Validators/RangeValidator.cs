/*
 * Validates text input as a value parsed by the user-friendly deformatter and accepts it only
 * within the inclusive range Min to Max.
 */
using System;
using System.Globalization;
using System.Windows.Controls;

namespace FilterProDT.Validators
{
    public class RangeValidator : ValidationRule
    {
        private double _min;
        private double _max;

        public double Min
        {
            get { return _min; }
            set { _min = value; }
        }

        public double Max
        {
            get { return _max; }
            set { _max = value; }
        }

        /// <summary>
        /// Empty text leaves number null and reports the range message; a null or non-string value
        /// throws inside the try and reports the exception text.
        /// </summary>
        public override ValidationResult Validate(object value, CultureInfo cultureInfo)
        {
            var number = default(double?);
            try
            {
                if (value.ToString().Length > 0)
                {
                    number = FilterPro.Common.Mathematics.DeFormatter.ConvertFromUserFriendlyValue((string)value);
                    // object.Equals treats NaN as equal to NaN, so this catches a NaN result,
                    // which the range comparisons below would otherwise let through.
                    if (object.Equals(number, double.NaN))
                    {
                        return new ValidationResult(false, "Illegal character(s)");
                    }
                }
            }
            catch (Exception ex)
            {
                return new ValidationResult(false,
                    "Illegal characters or " + ex.Message);
            }
            if (!number.HasValue)
            {
                return new ValidationResult(false,
                    "Please enter a value in the range: " + Min + " to " + Max + ".");
            }
            if ((number < Min) || (number > Max))
            {
                return new ValidationResult(false,
                    "Please enter a value in the range: " + Min + " to " + Max + ".");
            }
            return new ValidationResult(true, null);
        }
    }
}
