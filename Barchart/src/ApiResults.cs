/*
 * Plain settable properties with no logic, one namespace per kind of reply, so that the same class
 * names ApiResult and Result can stand for different calls. Each reply wraps its rows in an array
 * named results. Status, with its numeric code and message, stands on its own.
 */
using System;

// The OnDemand API's JSON replies, as OndemandApi deserialises them; names follow the JSON fields.
namespace Barchart
{
    public class Status
    {
        public int code { get; set; }
        public string message { get; set; }
    }

    public class SymbolSearchResult
    {
        public Symbol[] results { get; set; }
    }

    public class Symbol
    {
        public string symbol { get; set; }
        public string name { get; set; }
        public string exchange { get; set; }
        public string type { get; set; }
    }
}

namespace Barchart.Quotes
{
    public class QuotesResult
    {
        public Quote[] results { get; set; }
    }

    public class Quote
    {
        public string symbol { get; set; }
        public string name { get; set; }
        public string flag { get; set; }
        /// <summary>
        /// Nullable, so a price missing or null in the JSON stays null instead of reading as 0.
        /// </summary>
        public double? lastPrice { get; set; }
        public double? netChange { get; set; }
        public double? open { get; set; }
        public double? high { get; set; }
        public double? low { get; set; }
        public double? close { get; set; }
        public double? previousClose { get; set; }
        public double? settlement { get; set; }
        public uint? volume { get; set; }
        /// <summary>
        /// Not nullable, so an absent timestamp leaves the DateTimeOffset default, the first day of
        /// year 1.
        /// </summary>
        public DateTimeOffset tradeTimestamp { get; set; }
    }
}

namespace Barchart.History
{
    public class ApiResult
    {
        public Result[] results { get; set; }
    }

    public class Result
    {
        public DateTimeOffset timestamp { get; set; }
        /// <summary>
        /// Unlike Quote's prices these are not nullable, so a bar missing open or close reads as 0.
        /// </summary>
        public double open { get; set; }
        public double close { get; set; }
    }
}

namespace Barchart.InstrumentDefinition
{
    public class ApiResult
    {
        public Result[] results { get; set; }
    }

    public class Result
    {
        public string symbolHistorical { get; set; }
        public string symbolName { get; set; }
        public string exchange { get; set; }
        public string baseCode { get; set; }
        public string guid { get; set; }
        public string id { get; set; }
        /// <summary>
        /// An int here, while FuturesSpec.pointValue is a string.
        /// </summary>
        public int pointValue { get; set; }
        public DateTime symbolExpiration { get; set; }
    }
}

namespace Barchart.FuturesSpecs
{
    public class FutureSpecsResult
    {
        public FuturesSpec[] results { get; set; }
    }

    /// <summary>
    /// Every value is a string, numbers and sizes included, so callers must parse what they need
    /// themselves.
    /// </summary>
    public class FuturesSpec
    {
        public string symbol { get; set; }
        public string root { get; set; }
        public string exchange { get; set; }
        public string exchangeSymbol { get; set; }
        public string futuresCategory { get; set; }
        public string contractName { get; set; }
        public string monthsTraded { get; set; }
        public string ContractSize { get; set; }
        public string tickValue { get; set; }
        public string pointValue { get; set; }
        public string optionsUnitValue { get; set; }
        public string exchangeMargin { get; set; }
        public string dailyLimit { get; set; }
    }
}
