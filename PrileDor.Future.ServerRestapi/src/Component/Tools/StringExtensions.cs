using PrileDor.Future.ServerRestapi.Common;

namespace PrileDor.Component.Tools
{
    /// <summary>
    /// Number parsing on strings; StrHelper does the work, exponent forms included.
    /// </summary>
    public static class StringExtensions
    {
        public static decimal ToDecimal(this string value)
        {
            return StrHelper.ToDecimal(value);
        }

        public static double ToDouble(this string value)
        {
            return StrHelper.ToDouble(value);
        }
    }
}
