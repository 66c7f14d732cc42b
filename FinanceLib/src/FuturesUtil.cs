/*
 * Turns futures symbols that end in a month code letter and a two-digit year, such as "ESZ18",
 * into month and year text, and formats prices by base code. GetContractMonth and
 * GetContractMonthYear cut the month code from the last three characters and look it up in the two
 * month-code dictionaries, with GetFullYear supplying four-digit years. CalculateDisplayValue
 * picks either a fixed-decimal format or GetFractionNotation, which writes a whole part and a
 * fraction numerator joined by an apostrophe.
 */
using System;
using System.Collections.Generic;

namespace FinanceLib
{
    public static class FuturesUtil
    {
        public enum MonthNameStyle
        {
            FullName,
            Abbreviation
        }

        public enum YearStyle
        {
            FullYear,
            Abbreviation,
            Apostrophed
        }

        /// <summary>
        /// Keys are case-sensitive codes and "Y" maps to "Cash"; the capacity of 8 is only an
        /// initial size, so all 13 entries fit.
        /// </summary>
        public static Dictionary<string, string> MonthNames = new Dictionary<string, string>(8)
        {{"F", "January"}, {"G", "February"}, {"H", "March"}, {"J", "April"}, {"K", "May"}, {"M", "June"}, {"N", "July"}, {"Q", "August"}, {"U", "September"}, {"V", "October"}, {"X", "November"}, {"Z", "December"}, {"Y", "Cash"}};

        public static Dictionary<string, string> MonthAbbreviations = new Dictionary<string, string>(8)
        {{"F", "Jan"}, {"G", "Feb"}, {"H", "Mar"}, {"J", "Apr"}, {"K", "May"}, {"M", "Jun"}, {"N", "Jul"}, {"Q", "Aug"}, {"U", "Sep"}, {"V", "Oct"}, {"X", "Nov"}, {"Z", "Dec"}, {"Y", "Cash"}};

        public static string GetMonthName(string monthCode)
        {
            // Blank codes return an empty string, but an unknown code returns null because
            // TryGetValue clears the out value on a miss; GetMonthAbbreviation behaves the same.
            string monthName = "";
            if (!string.IsNullOrWhiteSpace(monthCode))
            {
                MonthNames.TryGetValue(monthCode, out monthName);
            }
            return monthName;
        }

        public static string GetMonthAbbreviation(string monthCode)
        {
            string monthName = "";
            if (!string.IsNullOrWhiteSpace(monthCode))
            {
                MonthAbbreviations.TryGetValue(monthCode, out monthName);
            }
            return monthName;
        }

        /// <summary>
        /// Takes the last two characters as the year in the 2000s, so "ESZ18" gives 2018 and
        /// "ESZ25" gives 2025. Non-digits throw.
        /// </summary>
        public static int GetFullYear(string symbol)
        {
            // Symbols shorter than four characters give 0 rather than a year.
            if(string.IsNullOrWhiteSpace(symbol) || symbol.Length < 4) { return 0; }
            int year = Convert.ToInt32(symbol.Right(2));
            return 2000 + year;
        }

        public static string GetContractMonth(string symbol, MonthNameStyle nameStyle)
        {
            if(string.IsNullOrWhiteSpace(symbol) || symbol.Length < 4) { return ""; }
            // "ESZ18" yields "Z", giving "December" or "Dec".
            var monthCode = symbol.Right(3).RemoveRight(2);
            return nameStyle == MonthNameStyle.FullName ? GetMonthName(monthCode) : GetMonthAbbreviation(monthCode);
        }

        public static string GetContractMonthYear(string symbol, MonthNameStyle nameStyle, YearStyle yearStyle)
        {
            if(string.IsNullOrWhiteSpace(symbol) || symbol.Length < 4) { return ""; }
            var monthCode = symbol.Right(3).RemoveRight(2);
            var yearStr = symbol.Right(2);
            var monthName = nameStyle == MonthNameStyle.FullName ? GetMonthName(monthCode) : GetMonthAbbreviation(monthCode);            
            // "ESZ18" with Abbreviation gives "Dec 2018", "Dec 18" or "Dec '18" for the FullYear,
            // Abbreviation and Apostrophed year styles.
            if (yearStyle == YearStyle.FullYear)
            {
                yearStr = GetFullYear(symbol).ToString();
            }
            else if (yearStyle == YearStyle.Apostrophed)
            {
                yearStr = "'" + yearStr;
            }
            return monthName + " " + yearStr;
        }

        /// <summary>
        /// Null returns empty, and zero with displayZero false returns zeroValue. Codes "2" to "7"
        /// give 8ths through 256ths, "0" and "8" give no decimals, "9" and "A" to "F" give 1 to 7
        /// decimals, and other codes keep value.ToString().
        /// </summary>
        public static string CalculateDisplayValue(double? value, string baseCode, bool displayZero = true, string zeroValue = "")
        {
            if(!value.HasValue) { return ""; }
            string displayValue = value.ToString();

            if (!displayZero && value == 0)
            {
                return zeroValue;
            }

            switch (baseCode)
            {
                case "2":
                    displayValue = GetFractionNotation(value, 8);
                    break;
                case "3":
                    displayValue = GetFractionNotation(value, 16);
                    break;
                case "4":
                    displayValue = GetFractionNotation(value, 32);
                    break;
                case "5":
                    displayValue = GetFractionNotation(value, 64);
                    break;
                case "6":
                    displayValue = GetFractionNotation(value, 128);
                    break;
                case "7":
                    displayValue = GetFractionNotation(value, 256);
                    break;
                case "0":
                case "8":
                    // The third format section prints an exact zero as "0", and the current
                    // culture supplies the decimal separator; 3.14159 with "A" gives "3.14".
                    displayValue = string.Format("{0:0;-0;0}", value);
                    break;
                case "9":
                    displayValue = string.Format("{0:0.0;-0.0;0}", value);
                    break;
                case "A":
                    displayValue = string.Format("{0:0.00;-0.00;0}", value);
                    break;
                case "B":
                    displayValue = string.Format("{0:0.000;-0.000;0}", value);
                    break;
                case "C":
                    displayValue = string.Format("{0:0.0000;-0.0000;0}", value);
                    break;
                case "D":
                    displayValue = string.Format("{0:0.00000;-0.00000;0}", value);
                    break;
                case "E":
                    displayValue = string.Format("{0:0.000000;-0.000000;0}", value);
                    break;
                case "F":
                    displayValue = string.Format("{0:0.0000000;-0.0000000;0}", value);
                    break;
            }
            return displayValue;
        }

        /// <summary>
        /// Rounds the fraction of the absolute value to the nearest 1/denominator and leaves the
        /// numerator unreduced: 100.5 in 32nds gives "100'16", and -2.25 in 8ths gives "-2'2".
        /// Math.Round uses banker's rounding at exact halves.
        /// </summary>
        public static string GetFractionNotation(double? value, int denominator)
        {
            if(!value.HasValue) { return "";}
            
            string sign = "";
            if (value.Value < 0) { sign = "-";}
            double absValue = Math.Abs(value.Value);
            double intValue = Math.Truncate(absValue);
            double newFraction = absValue - intValue;
            int numerator = Convert.ToInt32(Math.Round(newFraction * denominator));

            //Adjust special case like 100.99 used to show like 100'31, now should fix to 101'0
            if (numerator == denominator)
            {                
                intValue++;
                numerator = 0;
            }
            return string.Format("{0}{1}'{2}", sign, intValue, numerator);
        }
    }
}
