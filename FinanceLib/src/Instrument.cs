/*
 * Data holder for a tradable instrument, pairing string identifiers, symbol, exchange and base
 * code with an expiration date and an integer point value.
 */
using System;

namespace FinanceLib
{
    public class Instrument
    {
        public string Guid { get; set; }
        public string Id { get; set; }
        public string Symbol { get; set; }
        public string Name { get; set; }
        public DateTime Expiration { get; set; }
        public string Exchange { get; set; }
        public string BaseCode { get; set; }
        public int PointValue { get; set; }
    }
}
