/*
 * Formats values for String.Format, passing ordinary format strings through and sending formats
 * that start with "basecode" to FuturesUtil.CalculateDisplayValue.
 */
using System;

namespace FinanceLib
{
    public class CommodityValueFormatProvider : IFormatProvider, ICustomFormatter
    {
        public static string BaseCodeFormatPrefix = "basecode";
        public object GetFormat(Type formatType) { return this; }
        public string Format(string format, object arg, IFormatProvider formatProvider)
        {
            if (arg == null) { return ""; }
            // A blank format falls back to F0, so 2.7 prints as "3".
            if (string.IsNullOrWhiteSpace(format)) { format = "F0"; }
            if (format.StartsWith(BaseCodeFormatPrefix))
            {
                // For "basecode4" the remaining "4" selects 32nds.
                return FuturesUtil.CalculateDisplayValue(Convert.ToDouble(arg), format.Substring(BaseCodeFormatPrefix.Length));
            }
            return string.Format("{0:" + format + "}", arg);
        }
    }
}
