/*
 * Unit tests for FinanceLib's static helpers and value types; none of them touch the database or
 * the UI. They cover range codes in Fn and guessing a range from two dates, the market calendar
 * and the Eastern-time clock, and futures month codes and price display in FuturesUtil. They also
 * cover RealtimeSymbol files and XML playlists, change notification on RealtimeValue, CSV symbol
 * lists on Stock, and how StockDataSummary merges points and indexes them by day, month, year and
 * hour.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.IO;
using System.Linq;
using System.Xml.Serialization;
using FinanceLib;
using Xunit;

namespace CommodityReader.Tests
{
    public class FinanceLibTests
    {
        [Fact]
        public void RangeCodesAndMarketTime()
        {
            Assert.Equal(Fn.RangeOption.FiveDays, Fn.GetRangeOption("5D"));
            Assert.Equal(TimeRange.Month1, Fn.GetTimeRange("1m"));
            // A span of about one calendar month is guessed as OneMonth.
            Assert.Equal(Fn.RangeOption.OneMonth, Fn.GetRangeOption(new DateTime(2020, 3, 2), new DateTime(2020, 4, 1)));
            Assert.True(Fn.IsClosedDay(new DateTime(2026, 7, 4)));
            // (110 − 100) / 100 = 0.1: the change is a fraction, compared to 10 decimal places.
            Assert.Equal(0.1, Fn.GetPercentChange(110, 100), 10);
            // One day past the Unix epoch is 86400 seconds.
            Assert.Equal(86400, Fn.ToUnixTimestamp(new DateTime(1970, 1, 2, 0, 0, 0, DateTimeKind.Utc)));
            // EstNow is read before the reference time, so it may lag slightly but should never be
            // ahead by more than a second.
            Assert.InRange((Fn.EstNow - TimeZoneInfo.ConvertTimeFromUtc(DateTime.UtcNow, Fn.EstZone)).TotalSeconds, -5, 1);
            // The opening boundary is inclusive: 9:29 is off hours and 9:30 is not.
            Assert.True(Fn.IsUsOffHours(new TimeSpan(9, 29, 0)));
            Assert.False(Fn.IsUsOffHours(new TimeSpan(9, 30, 0)));
        }

        [Fact]
        public void RangeCodesRefuseUnknownAndBlank()
        {
            Assert.Throws<ArgumentException>(() => Fn.GetRangeOption("3w"));
            // Whitespace is treated as a missing code (ArgumentNullException), while an unknown
            // code throws ArgumentException.
            Assert.Throws<ArgumentNullException>(() => Fn.GetRangeOption(" "));
            // GetTimeRange refuses "max" even though RangeOption has a Max value.
            Assert.Throws<ArgumentException>(() => Fn.GetTimeRange("max"));
        }

        [Theory]
        [InlineData(31, Fn.RangeOption.OneMonth)]
        [InlineData(35, Fn.RangeOption.Custom)]
        [InlineData(91, Fn.RangeOption.ThreeMonths)]
        [InlineData(365, Fn.RangeOption.OneYear)]
        [InlineData(1826, Fn.RangeOption.FiveYears)]
        [InlineData(4000, Fn.RangeOption.Max)]
        public void RangeGuessBands(int days, Fn.RangeOption expected)
        {
            var start = new DateTime(2010, 3, 2);
            Assert.Equal(expected, Fn.GetRangeOption(start, start.AddDays(days)));
            Assert.Equal(expected, Fn.GetRangeOption(start.AddDays(days), start));
        }

        [Fact]
        public void RangeGuessUnderADay()
        {
            // Ten hours across midnight gives T4Hours, while six hours within one day gives
            // OneDay.
            Assert.Equal(Fn.RangeOption.T4Hours, Fn.GetRangeOption(new DateTime(2020, 3, 2, 20, 0, 0), new DateTime(2020, 3, 3, 6, 0, 0)));
            Assert.Equal(Fn.RangeOption.OneDay, Fn.GetRangeOption(new DateTime(2020, 3, 2, 9, 0, 0), new DateTime(2020, 3, 2, 15, 0, 0)));
            // Saturday to Monday holds no trading day.
            Assert.Equal(Fn.RangeOption.OneDay, Fn.GetRangeOption(new DateTime(2020, 6, 6), new DateTime(2020, 6, 8)));
        }

        [Fact]
        public void ClosedDaysAreWeekendsAndFixedHolidays()
        {
            Assert.True(Fn.IsClosedDay(new DateTime(2026, 1, 1)));
            Assert.True(Fn.IsClosedDay(new DateTime(2026, 12, 25)));
            // This pair of dates is a weekend and is closed; the Monday after is open.
            Assert.True(Fn.IsClosedDay(new DateTime(2026, 12, 12)));
            Assert.True(Fn.IsClosedDay(new DateTime(2026, 12, 13)));
            Assert.False(Fn.IsClosedDay(new DateTime(2026, 12, 14)));
            // This is a weekday on a holiday that moves from year to year. It stays open because
            // only weekends and fixed-date holidays are closed.
            Assert.False(Fn.IsClosedDay(new DateTime(2026, 11, 26)));
        }

        [Fact]
        public void FuturesDisplay()
        {
            Assert.Equal("December", FuturesUtil.GetMonthName("Z"));
            // The month letter sits before the two-digit year, and FullYear turns "25" into
            // "2025".
            Assert.Equal("Dec 2025", FuturesUtil.GetContractMonthYear("ZCZ25", FuturesUtil.MonthNameStyle.Abbreviation, FuturesUtil.YearStyle.FullYear));
            Assert.Equal("March '26", FuturesUtil.GetContractMonthYear("KCH26", FuturesUtil.MonthNameStyle.FullName, FuturesUtil.YearStyle.Apostrophed));
            Assert.Equal("Jul", FuturesUtil.GetContractMonth("LEN26", FuturesUtil.MonthNameStyle.Abbreviation));
            Assert.Equal(2018, FuturesUtil.GetFullYear("ESZ18"));
            // Base code "4" means 32nds: 0.5 × 32 = 16, shown as "100'16".
            Assert.Equal("100'16", FuturesUtil.CalculateDisplayValue(100.5, "4"));
            Assert.Equal("100'16", string.Format(new CommodityValueFormatProvider(), "{0:basecode4}", 100.5));
            // With no base-code format, the provider rounds 3.7 to "4".
            Assert.Equal("4", string.Format(new CommodityValueFormatProvider(), "{0}", 3.7));
        }

        [Fact]
        public void FractionsRoundUpToTheNextWhole()
        {
            // 0.99 × 32 = 31.68 rounds up to 32. A whole 32nd carries into the integer part,
            // giving "101'0".
            Assert.Equal("101'0", FuturesUtil.GetFractionNotation(100.99, 32));
            // The fraction is taken from the magnitude: 0.25 × 8 = 2, and the sign stays on the
            // whole part.
            Assert.Equal("-2'2", FuturesUtil.GetFractionNotation(-2.25, 8));
            Assert.Equal("", FuturesUtil.GetFractionNotation(null, 8));
        }

        [Fact]
        public void DecimalBaseCodesAndZero()
        {
            // Code "8" rounds to a whole number, "A" to two decimals and "9" to one.
            Assert.Equal("1235", FuturesUtil.CalculateDisplayValue(1234.6, "8"));
            Assert.Equal("12.35", FuturesUtil.CalculateDisplayValue(12.346, "A"));
            Assert.Equal("-0.5", FuturesUtil.CalculateDisplayValue(-0.5, "9"));
            Assert.Equal("0", FuturesUtil.CalculateDisplayValue(0, "C"));
            // The optional last argument replaces the text shown for zero.
            Assert.Equal("unch", FuturesUtil.CalculateDisplayValue(0, "C", false, "unch"));
            // An unknown code falls back to the value's own ToString, so the result follows the
            // current culture.
            Assert.Equal(1.5.ToString(), FuturesUtil.CalculateDisplayValue(1.5, "unknown"));
            Assert.Equal("", FuturesUtil.CalculateDisplayValue(null, "A"));
        }

        [Fact]
        public void RealtimeSymbolFilesAndPlaylists()
        {
            string file = Path.GetTempFileName();
            var symbols = new ObservableCollection<RealtimeSymbol>
            {
                new RealtimeSymbol { Symbol = "ZCH26", Root = "", Limit = 1, BaseCode = "2" },
                new RealtimeSymbol { Symbol = "", Root = "KC", Limit = 3, BaseCode = "A" }
            };
            // Saving and loading a file keeps Symbol, Root, Limit and BaseCode, including empty
            // fields.
            RealtimeSymbol.SaveRealtimeSymbols(symbols, file);
            var loaded = RealtimeSymbol.LoadRealtimeSymbols(file);
            Assert.Equal(new[] { "ZCH26||1|2", "|KC|3|A" }, loaded.Select(s => $"{s.Symbol}|{s.Root}|{s.Limit}|{s.BaseCode}"));
            Assert.False(loaded[0].IsFromRoot);
            // A row with no symbol but a root counts as coming from the root.
            Assert.True(loaded[1].IsFromRoot);

            // DeepCopy is independent: changing the copy's Root leaves the loaded item unchanged.
            var copy = loaded[1].DeepCopy();
            copy.Root = "LE";
            Assert.Equal("KC", loaded[1].Root);

            var playlists = new RealtimeSymbolPlaylistCollection();
            playlists.Playlists.Add(new RealtimeSymbolPlaylist { Name = "Grains", Items = loaded });
            playlists.SelectedPlaylist = playlists.Playlists[0];
            var serializer = new XmlSerializer(typeof(RealtimeSymbolPlaylistCollection));
            var writer = new StringWriter();
            // Playlist items serialize as Item elements with a symbol attribute.
            serializer.Serialize(writer, playlists);
            Assert.Contains("<Item symbol=\"ZCH26\"", writer.ToString());
            var read = (RealtimeSymbolPlaylistCollection)serializer.Deserialize(new StringReader(writer.ToString()));
            // The selected playlist survives deserialization and is found again by name.
            Assert.Equal("Grains", read.SelectedPlaylist.Name);
            Assert.Equal("KC", read.SelectedPlaylist.Items[1].Root);
            File.Delete(file);
        }

        [Fact]
        public void SymbolFileLinesSkippedOrFailing()
        {
            string file = Path.GetTempFileName();
            // Fields are Symbol, Root, Limit and BaseCode. A single field or a blank line is
            // skipped, and an empty or missing Limit defaults to 1.
            File.WriteAllLines(file, new[] { "ONLYONE", " , ", "ABC,,,X", "ZSF26,ZS" });
            var loaded = RealtimeSymbol.LoadRealtimeSymbols(file);
            Assert.Equal(new[] { "ABC||1|X", "ZSF26|ZS|1|" }, loaded.Select(s => $"{s.Symbol}|{s.Root}|{s.Limit}|{s.BaseCode}"));

            File.WriteAllLines(file, new[] { "ABC,A,many" });
            // A Limit that is not a number throws FormatException out of the whole load rather
            // than skipping the line.
            Assert.Throws<FormatException>(() => RealtimeSymbol.LoadRealtimeSymbols(file));
            File.Delete(file);
        }

        [Fact]
        public void SelectedPlaylistIndexIsClamped()
        {
            var playlists = new RealtimeSymbolPlaylistCollection();
            playlists.Playlists.Add(new RealtimeSymbolPlaylist { Name = "A" });
            playlists.Playlists.Add(new RealtimeSymbolPlaylist { Name = "B" });
            // An index past the end is clamped to the last playlist, index 1.
            playlists.SelectedPlaylistIndex = 5;
            Assert.Equal("B", playlists.SelectedPlaylist.Name);
            Assert.Equal(1, playlists.SelectedPlaylistIndex);
            // Selecting a playlist that is not in the collection leaves nothing selected.
            playlists.SelectedPlaylist = new RealtimeSymbolPlaylist { Name = "elsewhere" };
            Assert.Null(playlists.SelectedPlaylist);
        }

        [Fact]
        public void QuoteData()
        {
            var value = new RealtimeValue();
            var changed = new List<string>();
            value.PropertyChanged += (s, e) => changed.Add(e.PropertyName);
            value.Value = 12.5;
            // Setting the same value again raises no second event, so only two names are recorded.
            value.Value = 12.5;
            value.DisplayChange = "+1";
            Assert.Equal(new[] { "Value", "DisplayChange" }, changed);

            // Empty entries in the CSV are dropped, and CsvSymbolList skips null stocks.
            var stocks = Stock.FromCsvSymbolList("ZCH26,,KCK26");
            stocks.Insert(1, null);
            Assert.Equal("ZCH26,KCK26", Stock.CsvSymbolList(stocks));
            Assert.Null(Stock.FromCsvSymbolList(" "));
            // ChangePercent is in percent: (110 − 100) / 100 × 100 = 10, unlike GetPercentChange's
            // fraction.
            Assert.Equal(10, new Stock { LastValue = 110, PreviousValue = 100 }.ChangePercent);

            Assert.Equal("ef", "abcdef".Right(2));
            Assert.Equal("abcd", "abcdef".RemoveRight(2));
            // Removing more characters than the string has yields "" rather than throwing.
            Assert.Equal("", "ab".RemoveRight(5));
        }

        [Fact]
        public void StockDataSummaryInsertAndMergeOrder()
        {
            var later = new StockDataSummary();
            later.Add(new StockDataPoint { Value = 3, ValueDate = new DateTime(2026, 2, 3, 10, 30, 0) }, true, true, true);
            later.Add(new StockDataPoint { Value = 4, ValueDate = new DateTime(2026, 2, 3, 11, 5, 0) }, true, true, true);
            var earlier = new StockDataSummary();
            earlier.Add(new StockDataPoint { Value = 1, ValueDate = new DateTime(2025, 12, 31, 15, 0, 0) }, true, true, true);

            // The earlier summary's point goes before the existing ones, so values read 1, 3, 4.
            later.Insert(earlier);

            Assert.Equal(new double[] { 1, 3, 4 }, later.Data.Select(p => p.Value));
            Assert.Equal(new[] { new DateTime(2025, 12, 31), new DateTime(2026, 2, 3) }, later.Days);
            // DayStarts holds the earliest point of each day.
            Assert.Equal(new[] { new DateTime(2025, 12, 31, 15, 0, 0), new DateTime(2026, 2, 3, 10, 30, 0) }, later.DayStarts);
            Assert.Equal(new[] { new DateTime(2025, 12, 1), new DateTime(2026, 2, 1) }, later.Months);
            Assert.Equal(new[] { 2025, 2026 }, later.Years);
            // Three distinct hours: two on one day (10 and 11) and one on the other (15).
            Assert.Equal(3, later.Hours.Count);
            Assert.Equal(new DateTime(2026, 2, 3, 11, 5, 0), later.LastDateTime);
            Assert.Equal(1, later.FirstValue);
            Assert.Equal(4, later.LastValue);
        }
    }
}
