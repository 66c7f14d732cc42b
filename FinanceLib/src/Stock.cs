/*
 * Quote record for a stock or other product: change values are derived from stored last and
 * previous values, and static helpers turn stock lists into comma-separated symbols and back. The
 * intraday region holds nullable session prices, display strings and a percent change computed
 * from IntradayCurrent and IntradayPrevious.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Runtime.Serialization;
using System.Xml.Serialization;

namespace FinanceLib
{
    [Serializable]
    public class Stock
    {
        public string Symbol { get; set; }
        public string RequestSymbol { get; set; }
        public string Name { get; set; }
        public override string ToString() { return Symbol + "  " + Name; }
        
        public string InstrumentType { get; set; }
        public string Exchange { get; set; }
        public string ExchangeCode { get; set; }
        public string Currency { get; set; }
        public double Change { get { return LastValue - PreviousValue; } }
        public string ChangeDisplay { get; set; }
        /// <summary>
        /// A percent, not a fraction as in Fn.GetPercentChange, rounded to two decimals: 105
        /// against 100 gives 5, and a zero previous value gives 0.
        /// </summary>
        public double ChangePercent { get { return PreviousValue == 0 ? 0 : Math.Round(((LastValue - PreviousValue) / PreviousValue) * 100, 2); } }
        public double LastValue { get; set; }
        public double PreviousValue { get; set; }
        public string PreviousValueDisplay { get; set; }
        public DateTime StartDate { get; set; }
        public DateTime EndDate { get; set; }

        public static string CsvSymbolList(List<Stock> stocks)
        {
            // Null entries are skipped and symbols are joined with bare commas.
            return string.Join(",", stocks.Where(stock => stock != null).Select(stock => stock.Symbol).ToList());
        }

        public static List<Stock> FromCsvSymbolList(string csvSymbols)
        {
            // Blank input returns null, not an empty list. Empty entries are dropped but spaces
            // are kept, so "AAPL,,MSFT" gives two stocks and "AAPL, MSFT" gives " MSFT".
            if (string.IsNullOrWhiteSpace(csvSymbols)) { return null; }
            var list = new List<Stock>();
            var symbols = csvSymbols.Split(new[] { ',' }, StringSplitOptions.RemoveEmptyEntries);
            for (var i = 0; i < symbols.Length; i++)
            {
                list.Add(new Stock { Symbol = symbols[i] });
            }
            return list;
        }

        #region ==========Intraday==========
        /// <summary>
        /// Stored as set, unlike the derived IntradayChangePercent below.
        /// </summary>
        public double IntradayChange { get; set; }
        public string IntradayChangeDisplay { get; set; }
        /// <summary>
        /// 0 whenever either intraday value is missing or the previous one is zero.
        /// </summary>
        public double IntradayChangePercent { get { return !IntradayPrevious.HasValue || !IntradayCurrent.HasValue || IntradayPrevious.Value == 0 ? 0 : Math.Round(((IntradayCurrent.Value - IntradayPrevious.Value) / IntradayPrevious.Value) * 100, 2); } }
        [DataMember]
        public double? Low { get; set; }
        [DataMember]
        public double? High { get; set; }
        [DataMember]
        public double? Open { get; set; }
        [DataMember]
        public double? Close { get; set; }
        [DataMember]
        public double? IntradayCurrent { get; set; }        
        public string IntradayCurrentDisplay { get; set; }
        [DataMember]
        public double? IntradayPrevious { get; set; }        
        public string IntradayPreviousDisplay { get; set; }
        [DataMember]
        public string Flag { get; set; }
        [DataMember]
        public double? Settlement { get; set; }
        [DataMember]
        public string BaseCode { get; set; }
        public DateTimeOffset CurrentTradeTimestamp { get; set; }
        /// <summary>
        /// Change over to using a nullable type to allow for the support of
        /// other products besides stocks.
        /// </summary>
        public uint? Volume { get; set; }
        #endregion
    }
}
