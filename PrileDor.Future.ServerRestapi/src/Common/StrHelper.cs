namespace PrileDor.Future.ServerRestapi.Common
{
    using System;

    /// <summary>
    /// Parses numeric text that may use exponent notation such as "2.1E2" (210) or
    /// "1.0034020520616454E-05". Both parse paths use the current thread culture, so the decimal
    /// separator depends on it.
    /// </summary>
    public class StrHelper
    {
        public static decimal ToDecimal(string value)
        {
            decimal result = 0.0M;

            /*SYSTEM.ARGUMENTEXCEPTION:
             * Number styles like System.Globalization.NumberStyles.AllowExponent
              * and System.Globalization.NumberStyles.Float (which includes
             * preceding and trailing spaces and a positive or negative sign)
              * are not allowed. This method will report a OverflowException if
             *s
              * represents a value that is less than System.Decimal.MinValue or greater
              * than System.Decimal.MaxValue.
              2.1E2*/
            if (value.ToUpper().Contains("E"))
            {
                result = decimal.Parse(value.ToString(), System.Globalization.NumberStyles.Float);
            }
            else
            {
                result = Convert.ToDecimal(value);
            }

            return result;
        }

        public static double ToDouble(string value)
        {
            double result = 0;

            /*SYSTEM.ARGUMENTEXCEPTION:
             * Number styles like System.Globalization.NumberStyles.AllowExponent
              * and System.Globalization.NumberStyles.Float (which includes
             * preceding and trailing spaces and a positive or negative sign)
              * are not allowed. This method will report a OverflowException if
             *s
              * represents a value that is less than System.Decimal.MinValue or greater
              * than System.Decimal.MaxValue.1.0034020520616454E-05
              2.1E2*/
            if (value.Contains("E"))
            {
                result = double.Parse(value.ToString(), System.Globalization.NumberStyles.Float);
            }
            else
            {
                result = Convert.ToDouble(value);
            }

            return result;
        }

        public static string ToString(object obj)
        {
            // null maps to "" so callers can test for empty instead of null.
            return obj == null ? "" : obj.ToString();
        }
    }
}
