/*
 * Exercises the Barchart DataAccess wrapper from end to end: account details and request counters,
 * quotes, wildcard symbol resolution, symbol search, futures sorting, instrument definitions,
 * futures specifications, root symbols, history bars and the saving of raw replies. Each test gets
 * a DataAccess built in the constructor after StandIn.Start. Many tests read a module's
 * MonthlyRequests counter before and after their calls, which shows whether a result came from a
 * cache or from a new request. The counters are compared as deltas, so no test depends on the
 * absolute count.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Threading.Tasks;
using Barchart;
using FinanceLib;
using Xunit;

namespace CommodityReader.Tests
{
    public class BarchartTests
    {
        /// <summary>
        /// xUnit creates a new class instance for every test method, so each test gets its own
        /// DataAccess.
        /// </summary>
        private readonly DataAccess api;

        public BarchartTests()
        {
            // Runs before the DataAccess is constructed, because that constructor takes
            // StandIn.Key.
            StandIn.Start();
            api = new DataAccess(StandIn.Key);
        }

        /// <summary>
        /// Reads the MonthlyRequests counter of one enabled module, looked up by name. Single
        /// throws if the module is missing or listed twice. The account-details call made here is
        /// not counted under getQuote, since AccountDetails expects exactly two more requests after
        /// two quotes.
        /// </summary>
        private async Task<int> Answered(string module) =>
            (await api.GetAccountDetailsAsync()).EnabledModules.Single(m => m.Name == module).MonthlyRequests;

        [Fact]
        public async Task AccountDetails()
        {
            // The counter is read first, so the check below shows that each GetStockDetailAsync
            // call adds exactly one getQuote request.
            int before = await Answered("getQuote");
            await api.GetStockDetailAsync("ZCH27");
            await api.GetStockDetailAsync("KCH27");
            ApiAccessDetails details = await api.GetAccountDetailsAsync();
            Assert.Equal("Commodity Reader Stand-in", details.CompanyName);
            Assert.Equal(before + 2, details.EnabledModules.Single(m => m.Name == "getQuote").MonthlyRequests);
            // The first module's MonthName is compared with the full English name of the current
            // month, so a call in March expects "March". The fixed en-US culture keeps this check
            // independent of the machine's locale.
            Assert.Equal(DateTime.Today.ToString("MMMM", new System.Globalization.CultureInfo("en-US")), details.EnabledModules[0].MonthName);
            Assert.Contains(details.Exchanges, e => e.ExchangeCode == "CBOT" && e.AccessType == "realtime");
        }

        [Fact]
        public async Task RefusedKeyGivesNoDetailsOrQuotes()
        {
            // An unrecognised key does not throw; the account call and the quote call both return
            // null.
            var refused = new DataAccess("not-a-key");
            Assert.Null(await refused.GetAccountDetailsAsync());
            Assert.Null(await refused.GetStockDetailAsync("ZCH27"));
            // A blank key is rejected in the constructor itself, with InvalidOperationException.
            Assert.Throws<InvalidOperationException>(() => new DataAccess(" "));
        }

        [Fact]
        public async Task Quotes()
        {
            Stock corn = await api.GetStockDetailAsync("ZCH27");
            Assert.Equal("Corn", corn.Name);
            Assert.Equal(452.25, corn.IntradayCurrent);
            Assert.Equal(-1.0, corn.IntradayChange);
            Assert.NotNull(corn.Volume);

            // A comma-separated request returns only the symbols that were found, in request
            // order. NOPE is dropped rather than returned as null.
            List<Stock> several = await api.GetMultiStockDetailAsync("ZCH27,KCH27,NOPE");
            Assert.Equal(new[] { "ZCH27", "KCH27" }, several.Select(s => s.Symbol));

            // The list mixes a lower-case symbol, an unknown symbol and a null entry.
            // RefreshStockListAsync updates the entries in place, upper-casing the symbol and
            // filling LastValue. It returns only the entries it could not refresh, so the null
            // entry is not in the failed list.
            var list = new List<Stock> { new Stock { Symbol = "lez27" }, new Stock { Symbol = "NOPE" }, null };
            List<Stock> failed = await api.RefreshStockListAsync(list);
            Assert.Equal(new[] { "NOPE" }, failed.Select(s => s.Symbol));
            Assert.Equal("LEZ27", list[0].Symbol);
            Assert.Equal(201.4, list[0].LastValue);
        }

        [Fact]
        public async Task WildcardsResolvedAndCachedForTheDay()
        {
            int before = await Answered("getQuote");
            // ZC*1 and ZC*2 resolve to the first and second nearby contracts of the root. The
            // repeated ZC*1 lookup is served from the day's cache, so three calls cost only two
            // getQuote requests.
            Assert.Equal(StandIn.Front("ZC"), await api.GetRealSymbolAsync("ZC*1"));
            Assert.Equal(StandIn.Front("ZC", 2), await api.GetRealSymbolAsync("ZC*2"));
            Assert.Equal(StandIn.Front("ZC"), await api.GetRealSymbolAsync("ZC*1"));
            Assert.Equal(before + 2, await Answered("getQuote"));

            // A symbol that resolves to nothing is asked again next time.
            Assert.True(string.IsNullOrEmpty(await api.GetRealSymbolAsync("QQ*1")));
            // Each QQ*1 lookup costs one request, which gives before + 4: two requests from the ZC
            // lookups and two from here.
            Assert.True(string.IsNullOrEmpty(await api.GetRealSymbolAsync("QQ*1")));
            Assert.Equal(before + 4, await Answered("getQuote"));
        }

        [Fact]
        public async Task SymbolSearchWithTypeFilter()
        {
            // With only a search term, option symbols (those containing '|') are left out. The
            // results are sorted by the text after the first three characters and then by the full
            // symbol, so ZCH27 sorts on "27", its year.
            List<Stock> futures = await api.GetStockListAsync("corn");
            Assert.DoesNotContain(futures, s => s.Symbol.Contains("|"));
            Assert.Equal(futures.Select(s => s.Symbol).OrderBy(s => s.Substring(3)).ThenBy(s => s), futures.Select(s => s.Symbol));

            // A limit of 99 and empty filter strings lift the type filter, so option symbols such
            // as ZCH27|450C appear.
            List<Stock> all = await api.GetStockListAsync("corn", 99, "", "", "");
            Assert.Contains(all, s => s.Symbol == "ZCH27|450C");

            // The exchange filter is trimmed and matched without regard to case, so " cme "
            // returns entries whose Exchange is CME. The 2 caps the result count.
            List<Stock> cme = await api.GetStockListAsync("cattle", 2, " cme ");
            Assert.Equal(2, cme.Count);
            Assert.All(cme, s => Assert.Equal("CME", s.Exchange));
        }

        [Fact]
        public void FuturesSortByRootYearAndMonthWithYear00Last()
        {
            // Worked order: symbols are grouped by root, so ZC comes before ZS. Within ZC, year 27
            // comes before 28, and within a year H comes before Z. ZCZ00 sorts after every other
            // ZC year.
            var sorted = api.SortFutures(new[] { "ZCZ00", "ZSH27", "ZCZ27", "ZCH28", "ZCH27" }.Select(s => new Stock { Symbol = s }).ToList());
            Assert.Equal(new[] { "ZCH27", "ZCZ27", "ZCH28", "ZCZ00", "ZSH27" }, sorted.Select(s => s.Symbol));
        }

        [Fact]
        public async Task InstrumentsAndBaseCodes()
        {
            // Each instrument is flattened to its symbol, base code, point value and expiration,
            // so the two definitions are compared as strings in request order.
            List<Instrument> instruments = await api.GetInstrumentsAsync("ZCH27,LEG27");
            Assert.Equal(new[] { "ZCH27|2|50|2027-03-12", "LEG27|B|400|2027-02-26" },
                instruments.Select(i => $"{i.Symbol}|{i.BaseCode}|{i.PointValue}|{i.Expiration:yyyy-MM-dd}"));

            // The second GetBaseCode call for the same symbol is served from the cache, so only
            // one getInstrumentDefinition request is counted.
            int before = await Answered("getInstrumentDefinition");
            Assert.Equal("A", await api.GetBaseCode("KCK27"));
            Assert.Equal("A", await api.GetBaseCode("KCK27"));
            Assert.Equal(before + 1, await Answered("getInstrumentDefinition"));
        }

        [Fact]
        public async Task BaseCodeRetriedThroughTheFrontContract()
        {
            // ZCZ35 is not listed: its root's front contract gives the base code.
            Assert.Equal("2", await api.GetBaseCode("ZCZ35"));
            // An unknown root gives an empty string rather than null, and the result is also empty
            // when the second argument is false.
            Assert.Equal("", await api.GetBaseCode("QQZ27"));
            Assert.Equal("", await api.GetBaseCode("QQZ28", false));
        }

        [Fact]
        public async Task FuturesSpecifications()
        {
            // PrepareFuturesSpecsCache loads the listed categories up front, so the specification
            // and category lookups below add no getFuturesSpecifications requests.
            await api.PrepareFuturesSpecsCache("grains,meats,softs");
            int before = await Answered("getFuturesSpecifications");
            Assert.Equal("Coffee", (await api.GetFutureSpecsAsync("KC")).ContractName);
            Assert.Equal("meats", await api.GetFuturesCategory("LE"));
            Assert.Equal(before, await Answered("getFuturesSpecifications"));

            // Resolving ZSX27 to its root costs one specifications request, the only one counted
            // after the cache was prepared.
            Assert.Equal("ZS", await api.GetRootSymbol("ZSX27"));
            Assert.Equal(before + 1, await Answered("getFuturesSpecifications"));
            // Filtering on CBOT alone returns the CBOT specifications in the order ZC, then ZS.
            List<FuturesSpecification> cbot = await api.GetFutureSpecsAsync("", "CBOT", "");
            Assert.Equal(new[] { "ZC", "ZS" }, cbot.Select(s => s.Root));
            Assert.Equal("5,000 bushels", cbot[0].ContractSize);
        }

        [Fact]
        public async Task RootSymbolFallsBack()
        {
            // An unknown contract falls back to its leading two letters, a bare root comes back
            // unchanged, and null gives null.
            Assert.Equal("QQ", await api.GetRootSymbol("QQH27"));
            Assert.Equal("ZC", await api.GetRootSymbol("ZC"));
            Assert.Null(await api.GetRootSymbol(null));
        }

        [Fact]
        public async Task HistoryBars()
        {
            // Daily bars leave out weekend days. The range starts on a Monday and covers four full
            // weeks plus one more Monday, which gives 21 weekday bars.
            var stock = new Stock { Symbol = "ZCH27", StartDate = new DateTime(2026, 11, 2), EndDate = new DateTime(2026, 11, 30) };
            StockDataSummary daily = await api.GetHistoryAsync(stock, Fn.RangeOption.Daily);
            Assert.Equal(21, daily.Data.Count);
            Assert.DoesNotContain(daily.Days, d => d.DayOfWeek == DayOfWeek.Saturday || d.DayOfWeek == DayOfWeek.Sunday);

            StockDataSummary weekly = await api.GetHistoryAsync(stock, Fn.RangeOption.Weekly);
            // Weekly bars are dated on the start date and on every seventh day after it, five bars
            // in all.
            Assert.Equal(Enumerable.Range(0, 5).Select(w => stock.StartDate.AddDays(7 * w)), weekly.Data.Select(p => p.ValueDate));

            stock.StartDate = new DateTime(2026, 1, 15);
            StockDataSummary monthly = await api.GetHistoryAsync(stock, Fn.RangeOption.Monthly);
            // A range from mid-January to the end of November gives one monthly bar for each of
            // months 1 to 11, and Months lists those 11 months.
            Assert.Equal(Enumerable.Range(1, 11), monthly.Data.Select(p => p.ValueDate.Month));
            Assert.Equal(11, monthly.Months.Count);

            stock.StartDate = new DateTime(2026, 12, 14, 9, 0, 0);
            stock.EndDate = new DateTime(2026, 12, 14, 10, 0, 0);
            // Five-minute bars across one hour include both ends, so there are 60 / 5 + 1 = 13
            // points, spread over two clock hours.
            StockDataSummary minutes = await api.GetHistoryAsync(stock, Fn.RangeOption.Minutes5);
            Assert.Equal(13, minutes.Data.Count);
            Assert.Equal(2, minutes.Hours.Count);
        }

        [Fact]
        public async Task IntradayHistoryWidensPastClosedDays()
        {
            // Sunday only: the start moves back to Friday, the last open day.
            var stock = new Stock { Symbol = "ZCH27", StartDate = new DateTime(2026, 12, 13, 0, 0, 0), EndDate = new DateTime(2026, 12, 13, 20, 0, 0) };
            // GetHistoryAsync writes the widened start back to the Stock, so the caller sees the
            // moved StartDate.
            StockDataSummary data = await api.GetHistoryAsync(stock, Fn.RangeOption.Minutes10);
            Assert.Equal(new[] { new DateTime(2026, 12, 11) }, data.Days);
            Assert.Equal(new DateTime(2026, 12, 11), stock.StartDate);
        }

        [Fact]
        public async Task IntradayHistoryTriesEarlierWindowsUntilEnoughDays()
        {
            // ZCZ25 expired on Friday 12 December 2025, so the window after it is empty and the
            // days before it are fetched in front.
            var stock = new Stock { Symbol = "ZCZ25", StartDate = new DateTime(2025, 12, 12, 12, 0, 0), EndDate = new DateTime(2025, 12, 16, 12, 0, 0) };
            // The result covers four days up to and including expiry. It begins at the same clock
            // time three days before the requested start, and it stays in ascending time order
            // after the earlier window is placed in front.
            StockDataSummary data = await api.GetHistoryAsync(stock, Fn.RangeOption.Hourly);
            Assert.Equal(new[] { 9, 10, 11, 12 }, data.Days.Select(d => d.Day));
            Assert.Equal(new DateTime(2025, 12, 9, 12, 0, 0), data.Data[0].ValueDate);
            Assert.Equal(data.Data.Select(p => p.ValueDate).OrderBy(d => d), data.Data.Select(p => p.ValueDate));

            // A contract with no data at all gives an empty summary after the last window.
            var gone = new Stock { Symbol = "ZCZ25", StartDate = new DateTime(2026, 6, 1, 9, 0, 0), EndDate = new DateTime(2026, 6, 2, 9, 0, 0) };
            // When the earlier windows are empty as well, the call returns an empty Data list
            // rather than throwing.
            Assert.Empty((await api.GetHistoryAsync(gone, Fn.RangeOption.Minutes5)).Data);
        }

        [Fact]
        public async Task RepliesAndParseErrorsSavedInTheDataFolder()
        {
            // A unique temporary folder keeps files from other runs out of the file-name checks;
            // the finally block deletes it.
            string folder = Path.Combine(Path.GetTempPath(), "apidata-" + Guid.NewGuid().ToString("N"));
            Directory.CreateDirectory(folder);
            try
            {
                // ApiDataFolder, ApiDataFolderExists and SaveApiData are static, so the finally
                // block resets them to stop later tests from writing files.
                OndemandApi.ApiDataFolder = folder;
                OndemandApi.ApiDataFolderExists = true;
                OndemandApi.SaveApiData = true;
                await api.GetStockDetailAsync("KCK27");
                // A saved reply is named after the request and the symbol, here
                // getQuotes-KCK27.json.
                Assert.Contains("\"KCK27\"", File.ReadAllText(Path.Combine(folder, "getQuotes-KCK27.json")));

                // ZCZ29 has not traded yet; its blank trade time does not parse.
                OndemandApi.SaveApiData = false;
                // A parse failure surfaces as a plain Exception whose message contains "Failed
                // parsing". The reply is still written as a ParseError file, even with SaveApiData
                // off.
                var ex = await Assert.ThrowsAsync<Exception>(() => api.GetStockDetailAsync("ZCZ29"));
                Assert.Contains("Failed parsing", ex.Message);
                Assert.Equal(new[] { "ParseError GetQuotes ZCZ29.json" }, Directory.GetFiles(folder, "Parse*").Select(Path.GetFileName));
            }
            finally
            {
                OndemandApi.SaveApiData = false;
                OndemandApi.ApiDataFolderExists = false;
                Directory.Delete(folder, true);
            }
        }
    }
}
