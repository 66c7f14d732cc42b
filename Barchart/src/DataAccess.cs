/*
 * Wraps an OndemandApi client and turns its quote, symbol-search, futures-spec,
 * instrument-definition and price-history results into FinanceLib types such as Stock,
 * FuturesSpecification, Instrument and StockDataSummary. Three instance dictionaries cache
 * wildcard-to-real symbols, base codes and futures specs, so repeated lookups for the same key
 * skip the network. The wildcard cache is emptied when the day of month changes. Most methods that
 * call the api first await a SynchronizationContextRemover. Daily, weekly and monthly history
 * ranges make one request, while minute ranges may make up to eight requests that walk the date
 * window backwards until enough trading days are collected.
 */
using BLSoft;
using ExtremeConfigAwait;
using FinanceLib;
using MineRia;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Net.Http;
using System.Threading.Tasks;

namespace Barchart
{
    public class DataAccess
    {
        /// <summary>
        /// Created once in the constructor and shared by every request method; SetApiKey changes
        /// its key in place.
        /// </summary>
        private readonly OndemandApi api;
        /// <summary>
        /// Day of month of the last wildcard-cache reset; it starts at today's day, so the first
        /// call does not clear the cache.
        /// </summary>
        private int LastWildRefreshDay = DateTime.Today.Day;
        /// <summary>
        /// Maps a wildcard symbol as passed in to the real contract symbol it resolved to; only
        /// successful lookups are stored.
        /// </summary>
        private readonly Dictionary<string, string> WildSymbols = new Dictionary<string, string>();
        /// <summary>
        /// Maps a symbol to its base code; empty strings from failed lookups are stored too, so a
        /// miss is not retried for that symbol.
        /// </summary>
        private readonly Dictionary<string, string> CommodityBaseCode = new Dictionary<string, string>();
        /// <summary>
        /// Maps a futures root to its specification; filled by PrepareFuturesSpecsCache and by
        /// single-symbol lookups, keeping the first spec seen for each root.
        /// </summary>
        private readonly Dictionary<string, FuturesSpecification> FuturesSpecs = new Dictionary<string, FuturesSpecification>();

        public DataAccess(string apiKey)
        {
            api = new OndemandApi(apiKey);
        }

        public bool SetApiKey(string apiKey)
        {
            // Returns false without calling the api when it is null, otherwise whatever the api
            // reports for the new key.
            return api != null && api.SetApiKey(apiKey);
        }

        public async Task<ApiAccessDetails> GetAccountDetailsAsync()
        {
            // Stays null, and is returned as null, when the api yields no details.
            ApiAccessDetails result = null;
            await new SynchronizationContextRemover();
            AccountDetails details = await api.GetAccountDetailsAsync();
            if (details != null)
            {
                result = new ApiAccessDetails
                {
                    CompanyName = details.CompanyName,
                    EnabledModules = new List<FinanceLib.EnabledModule>(),
                    Exchanges = new List<ExchangeAccess>()
                };

                // Missing or empty arrays leave the lists empty rather than null, so callers can
                // enumerate them directly.
                if ((details.EnabledModules != null) && (details.EnabledModules.Length > 0))
                {
                    foreach (var enabledMod in details.EnabledModules)
                    {
                        result.EnabledModules.Add(new FinanceLib.EnabledModule
                        {
                            Name = enabledMod.Name,
                            MonthlyRequests = enabledMod.MonthlyRequests,
                            MonthName = enabledMod.MonthName
                        });
                    }
                }

                if ((details.Exchanges != null) && (details.Exchanges.Length > 0))
                {
                    foreach (var exchange in details.Exchanges)
                    {
                        result.Exchanges.Add(new ExchangeAccess
                        {
                            AccessType = exchange.AccessType,
                            ExchangeCode = exchange.ExchangeCode
                        });
                    }
                }
            }

            return result;
        }

        /// <summary>
        ///  For pre-setups wild search symbols.
        /// Reduces traffic to the api
        /// </summary>
        public async Task<string> GetRealSymbolAsync(string symbol)
        {
            // Get the real symbol like FSL19 for a wild search like FSL1*
            string realSymbol = "";

            // Empty the wild search symbols each day
            if (LastWildRefreshDay != DateTime.Today.Day)
            {
                WildSymbols.Clear();
                // Recording the new day keeps the clear from repeating on later calls that day;
                // e.g. stored 5 and today 6 clears once, then stores 6.
                LastWildRefreshDay = DateTime.Today.Day;
            }

            // On a miss the pattern is resolved through a single quote request, and the returned
            // quote's symbol is taken as the real contract symbol.
            if (!WildSymbols.TryGetValue(symbol, out realSymbol))
            {
                // Get the real symbol then; TryGetValue left it null.
                realSymbol = "";
                Stock s = await GetStockDetailAsync(symbol);
                // A failed resolution is not cached and yields an empty string, so the next call
                // for the same pattern queries the api again.
                if (s != null)
                {
                    realSymbol = s.Symbol;
                    WildSymbols.Add(symbol, realSymbol);
                }
            }

            return realSymbol;
        }

        public async Task<List<Stock>> RefreshStockListAsync(List<Stock> stocks)
        {
            // Updates the given Stock objects in place from one batched quote request and returns
            // the ones that could not be updated.
            var failedStocks = new List<Stock>();
            // A null list yields an empty failure list without any request.
            if (stocks == null) return failedStocks;

            await new SynchronizationContextRemover();
            Barchart.Quotes.QuotesResult quotes = await api.GetQuotesAsync(Stock.CsvSymbolList(stocks));

            if (quotes?.results != null)
            {
                // Null stocks and stocks with empty symbols are skipped here: they are neither
                // updated nor listed as failed.
                foreach (Stock s in stocks.Where(stock => stock != null && !string.IsNullOrEmpty(stock.Symbol)))
                {
                    // Matching is case-insensitive and takes the first quote with the same symbol,
                    // so duplicate stocks all receive that quote.
                    Barchart.Quotes.Quote quote = quotes.results.Where(q => string.Equals(s.Symbol, q.symbol, StringComparison.OrdinalIgnoreCase)).FirstOrDefault();
                    if (quote != null)
                    {
                        // A non-blank existing name is kept; the symbol is replaced with the
                        // quote's spelling.
                        s.Name = string.IsNullOrWhiteSpace(s.Name) ? quote.name : s.Name;
                        s.Symbol = quote.symbol;
                        // With flag "s" the settlement price is preferred, falling back to the
                        // last price and then 0; any other flag uses the last price or 0. For
                        // example flag "s", settlement null and last price 101.5 give 101.5.
                        s.LastValue = quote.flag == "s" ? quote.settlement ?? quote.lastPrice ?? 0 : quote.lastPrice ?? 0;
                        s.IntradayPrevious = quote.previousClose;
                        s.IntradayCurrent = quote.lastPrice;
                        s.IntradayChange = quote.netChange ?? 0;
                        s.Open = quote.open;
                        s.High = quote.high;
                        s.Low = quote.low;
                        s.Close = quote.close;
                        s.Flag = quote.flag;
                        s.Settlement = quote.settlement;
                        s.Volume = quote.volume;
                        s.CurrentTradeTimestamp = quote.tradeTimestamp;
                    }
                    else
                    {
                        failedStocks.Add(s);
                    }
                }
            }
            else
            {
                // When the request yields no results, every entry, including null ones, is
                // reported as failed.
                failedStocks.AddRange(stocks);
            }

            return failedStocks;
        }

        /// <summary>
        /// Syntax = 'SYMBOL1,SYMBOL2' with quotes removed
        /// </summary>
        public async Task<List<Stock>> GetMultiStockDetailAsync(string symbols)
        {
            // Blank input returns null, while a request with no results returns an empty list.
            if (string.IsNullOrWhiteSpace(symbols))
            {
                return null;
            }

            var stocks = new List<Stock>();
            await new SynchronizationContextRemover();
            Barchart.Quotes.QuotesResult q = await api.GetQuotesAsync(symbols);

            if (q?.results != null)
            {
                foreach (Barchart.Quotes.Quote quote in q.results)
                {
                    // Null entries in the results are skipped.
                    if (quote != null)
                    {
                        var s = new Stock();
                        // The Stock is new, so its name is always blank here and the quote's name
                        // is taken.
                        s.Name = string.IsNullOrWhiteSpace(s.Name) ? quote.name : s.Name;
                        s.Symbol = quote.symbol;
                        s.LastValue = quote.flag == "s" ? quote.settlement ?? quote.lastPrice ?? 0 : quote.lastPrice ?? 0;
                        s.IntradayPrevious = quote.previousClose;
                        s.IntradayCurrent = quote.lastPrice;
                        s.IntradayChange = quote.netChange ?? 0;
                        s.Open = quote.open;
                        s.High = quote.high;
                        s.Low = quote.low;
                        s.Close = quote.close;
                        s.Flag = quote.flag;
                        s.Settlement = quote.settlement;
                        s.Volume = quote.volume;
                        s.CurrentTradeTimestamp = quote.tradeTimestamp;
                        stocks.Add(s);
                    }
                }
            }

            return stocks;
        }

        /// <summary>
        /// Prepare a cache of futures specs to speed things up
        /// </summary>
        /// <param name="csvCategories">
        /// Note the ability to list multiple categories, seperated by commas in a string.
        /// Just like we do with exchanges.
        /// </param>
        public async Task PrepareFuturesSpecsCache(string csvCategories)
        {
            // Nothing is fetched or cached for blank input.
            if (string.IsNullOrWhiteSpace(csvCategories))
            {
                return;
            }

            // Queries by category only; the called overload returns an empty list rather than
            // null, so the loop needs no null check.
            List<FuturesSpecification> specs = await GetFutureSpecsAsync("", "", csvCategories);
            foreach (FuturesSpecification spec in specs)
            {
                // Keyed by root, so when several specs share a root only the first one, or one
                // cached earlier, is kept.
                if (!FuturesSpecs.ContainsKey(spec.Root))
                {
                    FuturesSpecs.Add(spec.Root, spec);
                }
            }
        }

        public async Task SimulateError()
        {
            // Waits one second and then throws a general Exception with a fixed message; the flag
            // is set to true, so every call throws.
            bool errorHappened = true;
            await Task.Delay(1000);
            if (errorHappened)
            {
                throw new Exception("Ooops - an error");
            }
        }

        /// <summary>
        /// Cache Results for faster results... VALUABLE!
        /// </summary>
        public async Task<FuturesSpecification> GetFutureSpecsAsync(string symbol)
        {
            // The key is the symbol as passed, while entries are stored under each spec's Root, so
            // only a symbol equal to a cached root hits here.
            if (FuturesSpecs.TryGetValue(symbol, out FuturesSpecification specs))
            {
                return specs;
            }

            // On a miss the api is queried with the symbol alone, and only the first result is
            // used and cached.
            List<FuturesSpecification> list = await GetFutureSpecsAsync(symbol, "", "");
            // No results returns null and caches nothing.
            if (list.Count == 0)
            {
                return null;
            }

            if (!FuturesSpecs.ContainsKey(list[0].Root))
            {
                FuturesSpecs.Add(list[0].Root, list[0]);
            }

            return list[0];
        }

        public async Task<string> GetFuturesCategory(string rootSymbol)
        {
            // Returns null when no spec is found.
            return (await GetFutureSpecsAsync(rootSymbol))?.FuturesCategory;
        }

        public async Task<string> GetRootSymbol(string symbol)
        {
            // Null, blank, or two-character-or-shorter symbols are returned unchanged, with no
            // lookup.
            if (string.IsNullOrWhiteSpace(symbol) || (symbol.Length <= 2))
            {
                return symbol;
            }

            // Fallback kept when the spec lookup returns null or throws.
            string rootSymbol = symbol.RemoveRight(3); // Assumption
            try
            {
                FuturesSpecification specs = await GetFutureSpecsAsync(symbol);
                if (specs != null)
                {
                    rootSymbol = specs.Root;
                }
            }
            catch (Exception e)
            {
                // Exceptions from the lookup are logged and swallowed so the fallback root is
                // still returned.
                ErrorLog.Log(nameof(GetRootSymbol), e);
            }

            return rootSymbol;
        }

        public async Task<List<FuturesSpecification>> GetFutureSpecsAsync(string symbols, string exchanges, string futuresCategories)
        {
            // Always returns a list, empty when the api result or its results array is null;
            // callers rely on that for Count and foreach.
            var specs = new List<FuturesSpecification>();
            await new SynchronizationContextRemover();
            Barchart.FuturesSpecs.FutureSpecsResult fSpecs = await api.GetFutureSpecsAsync(symbols, exchanges, futuresCategories);

            if (fSpecs?.results != null)
            {
                foreach (var spec in fSpecs.results)
                {
                    // One FuturesSpecification per api entry, in api order, with fields copied
                    // one-to-one.
                    var f = new FuturesSpecification
                    {
                        Symbol = spec.symbol,
                        ContractName = spec.contractName,
                        ExchangeCode = spec.exchange,
                        ExchangeSymbol = spec.exchangeSymbol,
                        FuturesCategory = spec.futuresCategory,
                        Root = spec.root,
                        MonthsTraded = spec.monthsTraded,
                        ContractSize = spec.ContractSize,
                        TickValue = spec.tickValue,
                        PointValue = spec.pointValue,
                        OptionsUnitValue = spec.optionsUnitValue,
                        ExchangeMargin = spec.exchangeMargin,
                        DailyLimit = spec.dailyLimit
                    };

                    specs.Add(f);
                }
            }

            return specs;
        }

        /// <summary>
        /// Get an individual percentage change and stock values for
        /// intra-day analysis and charting.
        /// </summary>
        public async Task<Stock> GetStockDetailAsync(string symbol)
        {
            await new SynchronizationContextRemover();
            return await GetStockDetailAllHoursAsync(symbol);
        }

        private async Task<Stock> GetStockDetailAllHoursAsync(string symbol)
        {
            // Blank symbols return null without a request.
            if (string.IsNullOrWhiteSpace(symbol))
            {
                return null;
            }
            Barchart.Quotes.QuotesResult q = await api.GetQuotesAsync(symbol);
            if (q?.results != null && q.results.Length > 0)
            {
                // Only the first quote is used; an empty result also returns null.
                Barchart.Quotes.Quote quote = q.results[0];
                return new Stock
                {
                    Name = quote.name,
                    Symbol = quote.symbol,
                    LastValue = quote.flag == "s" ? quote.settlement ?? quote.lastPrice ?? 0 : quote.lastPrice ?? 0,
                    IntradayPrevious = quote.previousClose,
                    IntradayCurrent = quote.lastPrice,
                    IntradayChange = quote.netChange ?? 0,
                    Open = quote.open,
                    High = quote.high,
                    Low = quote.low,
                    Close = quote.close,
                    Flag = quote.flag,
                    Settlement = quote.settlement,
                    Volume = quote.volume,
                    CurrentTradeTimestamp = quote.tradeTimestamp
                };
            }

            return null;
        }

        public async Task<List<Stock>> GetStockListAsync(string searchText, uint limit = 99, string exchangeCsv = "", string typeFilter = "Futures", string type = "Futures")
        {
            // Searches symbols by text, optionally keeps only one type, and sorts futures by root,
            // year and month code.
            var stocks = new List<Stock>();
            // An empty or null typeFilter turns filtering off.
            var isFiltered = !string.IsNullOrEmpty(typeFilter);

            await new SynchronizationContextRemover();
            SymbolSearchResult result = await api.GetSymbolsAsync(searchText, limit, exchangeCsv);

            if (result?.results != null)
            {
                foreach (Symbol symbol in result.results)
                {
                    // && binds tighter than ||, so a symbol is kept when filtering is off or when
                    // its type matches typeFilter case-insensitively.
                    if (isFiltered && string.Equals(symbol.type, typeFilter, StringComparison.OrdinalIgnoreCase) || !isFiltered)
                    {
                        var s = new Stock
                        {
                            Symbol = symbol.symbol,
                            Name = symbol.name,
                            Exchange = symbol.exchange
                        };
                        stocks.Add(s);
                    }
                }

                // This check is case-sensitive and separate from typeFilter, so results are sorted
                // whenever type is "Futures", even with filtering off; with no results nothing is
                // sorted.
                if (type == "Futures")
                {
                    stocks = SortFutures(stocks);
                }

            }

            return stocks;
        }

        public List<Stock> SortFutures(List<Stock> unsortedFutures)
        {
            // Orders by RemoveRight(3) of the symbol, then by GetSymbolYear, then by Right(3),
            // using default string ordering for each key.
            return unsortedFutures.OrderBy(s => s.Symbol.RemoveRight(3)).ThenBy(yr => GetSymbolYear(yr.Symbol)).ThenBy(mo => mo.Symbol.Right(3)).ToList();
        }

        private string GetSymbolYear(string symbol)
        {
            // Right(2) of the symbol is the year key.
            string yr = symbol.Right(2);
            // Mapping "00" to "Z00" places it after "99", since a letter sorts after digits; keys
            // 98, 99, 00 end up ordered 98, 99, Z00.
            if (yr == "00")
            {
                yr = "Z00";
            }
            return yr;
        }

        public async Task<List<Instrument>> GetInstrumentsAsync(string symbols, string exchangeCsv = "")
        {
            var definitions = new List<Instrument>();

            await new SynchronizationContextRemover();
            // Symbols and exchanges are passed through as given.
            Barchart.InstrumentDefinition.ApiResult result = await api.GetInstrumentDefinitionsAsync(symbols, exchangeCsv);

            if (result?.results != null)
            {
                foreach (Barchart.InstrumentDefinition.Result definition in result.results)
                {
                    // Symbol is taken from the historical symbol field and Name from symbolName.
                    var i = new Instrument
                    {
                        BaseCode = definition.baseCode,
                        Exchange = definition.exchange,
                        Expiration = definition.symbolExpiration,
                        Guid = definition.guid,
                        Id = definition.id,
                        Name = definition.symbolName,
                        PointValue = definition.pointValue,
                        Symbol = definition.symbolHistorical
                    };

                    definitions.Add(i);
                }
            }

            // Empty list when the api returns nothing.
            return definitions;
        }

        public async Task<string> GetBaseCode(string symbol, bool retry = true)
        {
            // A cache hit returns the stored code, which may be an empty string from an earlier
            // failed lookup.
            if (CommodityBaseCode.TryGetValue(symbol, out string baseCode))
            {
                ErrorLog.Log(ErrorLogType.Debug, "Found the base code " + baseCode + " for " + symbol + " in cache.");
                return baseCode; // found in the cache - no need to make an API call
            }

            baseCode = "";

            List<Instrument> i = await GetInstrumentsAsync(symbol);
            // Uses the first instrument's base code when any are returned.
            if ((i != null) && (i.Count > 0))
            {
                baseCode = i[0].BaseCode;
                ErrorLog.Log(ErrorLogType.Debug, "Found the base code " + baseCode + " for " + symbol + " via API.");
            }
            else if (retry)
            {
                // Second attempt involving root symbol, via the
                // nearest term instrument which may have instrument data
                string rootSymbol = symbol.RemoveRight(3);
                ErrorLog.Log(ErrorLogType.Debug, "Looking for a base code for " + symbol + " via root " + rootSymbol + ".");
                // The first quote returned for this wildcard supplies a contract symbol for the
                // second lookup.
                List<Stock> s = await GetMultiStockDetailAsync(rootSymbol + "*1");
                if ((s != null) && (s.Count > 0))
                {
                    // retry is false here, so recursion is at most one level deep; that inner call
                    // also caches the code under its own symbol.
                    baseCode = await GetBaseCode(s[0].Symbol, false);
                }
            }

            // The result is cached even when empty, so unresolved symbols trigger no further api
            // calls; the ContainsKey check covers the inner call having already added the same
            // symbol, which would make Add throw.
            if (!CommodityBaseCode.ContainsKey(symbol))
            {
                CommodityBaseCode.Add(symbol, baseCode);
            }

            return baseCode;
        }

        private async Task<StockDataSummary> GetHistoryDataAsync(string symbol, OndemandApi.HistoryType historyType, uint minuteInterval, DateTime startDate, DateTime endDate)
        {
            StockDataSummary dataSummary = null;
            // Results are requested in ascending order, so points are added oldest first.
            Barchart.History.ApiResult apiResult = await api.GetHistoryAsync(symbol, historyType, minuteInterval, startDate,
                endDate, OndemandApi.SortOrder.asc);
            // Intraday only for a nonzero interval below the hourly interval of 30, so 5 and 10
            // are intraday while 30 and 0 are not.
            var isIntraday = minuteInterval < GetMinuteInterval(Fn.RangeOption.Hourly) && minuteInterval != 0;
            // True for every history type except minutes, so it is false on the minute path and
            // true for daily, weekly and monthly requests.
            var isMinutesAsRange = historyType != OndemandApi.HistoryType.minutes;
            var isWeeklyOrMonthly = historyType == OndemandApi.HistoryType.weekly || historyType == OndemandApi.HistoryType.monthly;

            if (apiResult?.results != null)
            {
                // Stays null when the api returns no results; otherwise it is constructed with the
                // result count.
                dataSummary = new StockDataSummary(apiResult.results.Length);
                foreach (Barchart.History.Result data in apiResult.results)
                {
                    // Each bar keeps its close as Value and its open as Previously.
                    var stockData = new StockDataPoint
                    {
                        Value = data.close,
                        Previously = data.open,
                        ValueDate = GetDateValue(data.timestamp)
                    };
                    dataSummary.Add(stockData, isIntraday, isMinutesAsRange, isWeeklyOrMonthly);
                }
            }

            return dataSummary;
        }

        private async Task<StockDataSummary> GetMinuteHistoryAsync(string symbol, uint minuteInterval, DateTime startDate, DateTime endDate)
        {
            await new SynchronizationContextRemover();
            // Sends the caller's interval with the minutes history type.
            return await GetHistoryDataAsync(symbol, OndemandApi.HistoryType.minutes, minuteInterval, startDate, endDate);
        }

        // Note: we DO call GetHistoryDataAsync, because we don't pass on minuteInterval
        private async Task<StockDataSummary> GetHistoryAsync(string symbol, Fn.RangeOption range, DateTime startDate, DateTime endDate)
        {
            // Any range other than Weekly or Monthly, such as Yearly or DailyHighLow, requests
            // daily bars.
            OndemandApi.HistoryType historyType = OndemandApi.HistoryType.daily;

            if (range == Fn.RangeOption.Weekly)
            {
                historyType = OndemandApi.HistoryType.weekly;
            }

            if (range == Fn.RangeOption.Monthly)
            {
                historyType = OndemandApi.HistoryType.monthly;
            }

            await new SynchronizationContextRemover();
            // Interval 0 makes the resulting points non-intraday.
            return await GetHistoryDataAsync(symbol, historyType, 0, startDate, endDate);
        }

        public async Task<StockDataSummary> GetHistoryAsync(Stock stock, Fn.RangeOption range)
        {
            await new SynchronizationContextRemover();
            // Starts empty so Days.Count is 0 until the first data arrives on the minute path.
            var xData = new StockDataSummary();
            DateTime startDate = stock.StartDate, endDate = stock.EndDate;

            // These ranges need a single daily, weekly or monthly request and return whatever it
            // yields, which is null when there are no results.
            if ((range == Fn.RangeOption.Daily) || (range == Fn.RangeOption.DailyHighLow) || (range == Fn.RangeOption.DailyHighLowClose) || (range == Fn.RangeOption.Weekly) || (range == Fn.RangeOption.Monthly) || (range == Fn.RangeOption.Monthly12) || (range == Fn.RangeOption.Yearly10) || (range == Fn.RangeOption.Yearly))
            {
                xData = await GetHistoryAsync(stock.Symbol, range, startDate, endDate);
                return xData;
            }

            TimeSpan daysSpan = stock.EndDate - stock.StartDate;
            // Whole days rounded up, e.g. a span of 2 days 6 hours gives 3.
            int daysNeeded = Convert.ToInt32(Math.Ceiling(daysSpan.TotalDays));
            var isMinDaysRequired = false;
            uint minuteInterval = GetMinuteInterval(range);

            // Short non-Chart windows of up to five days must collect at least daysNeeded days,
            // and their start is first moved back past closed days.
            if ((range != Fn.RangeOption.Chart) && (daysNeeded <= 5))
            {
                isMinDaysRequired = true;
                for (var i = 0; i < daysNeeded; i++)
                {
                    // Checks each of the last daysNeeded days ending at EndDate; for every closed
                    // one, stock.StartDate moves further back, which changes the caller's Stock.
                    stock.StartDate = ExtendIfClosed(stock.EndDate.AddDays(-1 * i), stock.StartDate);
                }

                startDate = stock.StartDate;
            }

            // Up to 8 requests, each covering the current startDate to endDate window.
            int retrys = 8, triedCount = 0;
            var enoughDataFound = false;
            while (!enoughDataFound && (triedCount < retrys))
            {
                // First go back as far as we can, then add the rest afterwards if needed
                triedCount++;
                DateTime apiStartDate = startDate, apiEndDate = endDate;

                try
                {
                    StockDataSummary data = null;
                    // An empty or inverted window makes no request and counts as an attempt with
                    // no data.
                    if (apiStartDate < apiEndDate)
                    {
                        data = await GetMinuteHistoryAsync(stock.Symbol, minuteInterval, apiStartDate, apiEndDate);
                    }

                    if (data != null)
                    {
                        // The first data becomes the summary; later data is merged in through
                        // Insert.
                        if (xData.Days.Count == 0)
                        {
                            xData = data;
                        }
                        else
                        {
                            xData.Insert(data);
                        }
                    }
                }
                catch (DataNotFoundException)
                {
                    // Missing data is tolerated until the last attempt and rethrown only then, and
                    // only if nothing has been collected; other exceptions propagate at once.
                    if ((triedCount == retrys) && (xData.Days.Count == 0))
                    {
                        throw;
                    }
                }

                if (xData.Days.Count > 0)
                {
                    int days = xData.Days.Count;
                    // Without the minimum-days rule, any data ends the loop after this attempt.
                    enoughDataFound = !isMinDaysRequired || (days >= daysNeeded);
                    if (!enoughDataFound)
                    {
                        // The next window covers only the missing days before the data already
                        // fetched, e.g. daysNeeded 3 with 1 day found starts 2 days before
                        // apiStartDate and ends 1 minute before it.
                        startDate = apiStartDate.AddDays(days - daysNeeded);
                        endDate = apiStartDate.AddMinutes(-1);
                    }
                }
                else
                {
                    // With nothing found, the whole window shifts back by daysNeeded days, e.g. 3
                    // days earlier at both ends.
                    startDate = apiStartDate.AddDays(-1 * daysNeeded);
                    endDate = apiEndDate.AddDays(-1 * daysNeeded);
                }
            }

            // After eight attempts without enough days, whatever was collected is returned,
            // possibly empty.
            return xData;
        }

        // Grabbing barchart time frames matching our 'Range' enum
        public uint GetMinuteInterval(Fn.RangeOption range)
        {
            // Any other range, including Chart and the daily ones, gives 0.
            uint interval = 0;

            if (range == Fn.RangeOption.Hourly)
            {
                interval = 30;
            }

            if (range == Fn.RangeOption.Minutes10)
            {
                interval = 10;
            }

            if ((range == Fn.RangeOption.Minutes5) || (range == Fn.RangeOption.Emini))
            {
                interval = 5;
            }

            return interval;
        }

        /// <summary>
        /// If moving back 1..4 days is a closed day, (most likely Saturday and Sunday for US)
        /// Then move the time period one day at a time until out of the closed time period.
        /// </summary>
        private DateTime ExtendIfClosed(DateTime dateToCheck, DateTime startDate)
        {
            // Only dateToCheck is tested, but startDate is what moves.
            if (Fn.IsClosedDay(dateToCheck))
            {
                // Searches back from startDate minus 1 to minus 18 days for the first open day,
                // and if all are closed startDate comes back unchanged; e.g. with weekends closed,
                // a Monday start whose check date is a Saturday moves to the previous Friday.
                for (var i = -1; i > -19; i--)
                {
                    if (!Fn.IsClosedDay(startDate.AddDays(i)))
                    {
                        startDate = startDate.AddDays(i);
                        break;
                    }
                }
            }

            return startDate;
        }

        private DateTime GetDateValue(DateTimeOffset d)
        {
            // Keeps the clock time of the offset value and drops the offset itself.
            return d.DateTime;
        }

    }
}
