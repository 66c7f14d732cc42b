/*
 * Text-only description of a futures contract, from symbol, root and exchange through trading
 * hours, sizes, tick and point values, margin and daily limit; every field is a string, so nothing
 * here is parsed or validated.
 */
namespace FinanceLib
{
    public class FuturesSpecification
    {
        public string Symbol { get; set; }
        public string Root { get; set; }
        public string ExchangeCode { get; set; }
        public string FuturesCategory { get; set; }
        public string ContractName { get; set; }
        public string TradingHours { get; set; }
        public string ContractSize { get; set; }
        public string MonthsTraded { get; set; }
        public string TickValue { get; set; }
        public string PointValue { get; set; }
        public string OptionsUnitValue { get; set; }
        public string ExchangeMargin { get; set; }
        public string ExchangeSymbol { get; set; }
        public string DailyLimit { get; set; }
    }
}
