/*
 * Wraps a set of JSON web endpoints (account details, quotes, price history, symbol lookup,
 * instrument definitions and futures specifications) behind one static HttpClient that the static
 * constructor configures. Each request method checks its input, builds a relative URL that carries
 * the instance's key, sends a GET request, reads the body through GetTextFromResponse and only
 * then checks the HTTP status. It then deserializes the body with Newtonsoft.Json; account details
 * are instead walked by hand as a JObject. The static SaveApiData, ApiDataFolderExists and
 * ApiDataFolder settings are shared by every instance and decide whether raw bodies are written to
 * disk, so set them before making requests.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using System.Net;
using System.Net.Http;
using System.Text;
using System.Threading.Tasks;
using System.Globalization;
using System.IO;
using DalleFen;
using MineRia;
using Barchart.InstrumentDefinition;
using Barchart.History;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using Barchart.Quotes;
using Barchart.FuturesSpecs;

namespace Barchart
{
    public class OndemandApi
    {
        /// <summary>
        /// One client is shared by every instance and every call. Static field initializers run in
        /// text order before the static constructor body, so the decompression handler is attached
        /// before the base address and headers are set there.
        /// </summary>
        static readonly HttpClient client = new HttpClient(GetCompressionHandler());
        const string SavedDataFileExtension = ".json";
        /// <summary>
        /// The fixed en-US culture makes the month strings built in GetAccountDetailsAsync come out
        /// as full English month names, whatever culture the machine uses.
        /// </summary>
        static readonly CultureInfo cultureInfo = CultureInfo.CreateSpecificCulture("en-US");
        /// <summary>
        /// Only the StreamReader overload of SaveData reads this flag. Raw bodies that fail to
        /// parse are saved whenever ApiDataFolderExists is true, even while this flag is false.
        /// </summary>
        public static bool SaveApiData = false;
        public static bool ApiDataFolderExists = false;
        /// <summary>
        /// Saved file paths are built by joining this folder, a backslash and the cleaned file
        /// name.
        /// </summary>
        public static string ApiDataFolder = "";

        /// <summary>
        /// The lowercase names are part of the request. GetHistoryUrl interpolates the enum value
        /// straight into the query, so "asc" or "desc" is sent as written.
        /// </summary>
        internal enum SortOrder { asc, desc };

        /// <summary>
        /// As with SortOrder, each member name is sent verbatim as the type parameter of
        /// getHistory, so renaming a member changes the request.
        /// </summary>
        internal enum HistoryType { ticks, minutes, nearbyMinutes, formTMinutes, daily, dailyNearest, dailyContinue, weekly, weeklyNearest, weeklyContinue, monthly, monthlyNearest, monthlyContinue, quarterly, quarterlyNearest, quarterlyContinue, yearly, yearlyNearest, yearlyContinue };

        /// <summary>
        /// Every URL builder puts this value into the query string, and CutApiKey strips it back
        /// out before a URL is logged.
        /// </summary>
        private string ApiKey = "";

        static OndemandApi()
        {
            // The trailing slash matters. Relative request URLs are resolved against this base,
            // and without the slash the last path segment would be replaced. The environment
            // setting ONDEMAND_BASE_ADDRESS points the client at another server.
            string baseAddress = Environment.GetEnvironmentVariable("ONDEMAND_BASE_ADDRESS") ?? "https://ondemand.websol.barchart.com/";
            client.BaseAddress = new Uri(baseAddress);
            client.Timeout = new TimeSpan(0, 0, 30); // 30 seconds.

            client.DefaultRequestHeaders.Clear();
            client.DefaultRequestHeaders.Add("Accept", "application/json");
            client.DefaultRequestHeaders.ConnectionClose = false; // Keep the connections open from not closing.

            ServicePoint servicePoint = ServicePointManager.FindServicePoint(new Uri(baseAddress));
            // The lease time is in milliseconds: 60 * 5 * 1000 = 300000. It limits how long a
            // connection to the base address may be reused.
            servicePoint.ConnectionLeaseTimeout = 60 * 5 * 1000; // 5 minutes
        }

        public OndemandApi(string apiKey)
        {
            // An invalid key throws from the guard, so no instance is created without passing that
            // check.
            SetApiKey(apiKey);
        }

        /// <summary>
        /// When the guard throws, the assignment is skipped and the previous key stays in place.
        /// Otherwise the method returns true.
        /// </summary>
        public bool SetApiKey(string apiKey)
        {
            Guards.ThrowExceptionIfApiKeyInvalid(apiKey);
            this.ApiKey = apiKey;
            return true;
        }

        /// <summary>
        /// Used only to build debug log text, so the key does not show up in the log.
        /// </summary>
        string CutApiKey(string url)
        {
            return url.Replace(ApiKey, "");
        }

        string GetAccountDetailsUrl()
        {
            // This endpoint takes the key as clientkey, where the other endpoints use apikey.
            return $"getAccountDetails.json?clientkey={this.ApiKey}";
        }

        /// <summary>
        /// Failures from the request itself and from parsing are each wrapped in a new Exception.
        /// The request wrapper also carries whatever body text was read before the failure.
        /// </summary>
        internal async Task<AccountDetails> GetAccountDetailsAsync()
        {
            // Returns null when no key is set, the reply's status is not 200 or the results array
            // is empty. The module and exchange arrays are never null, only empty.
            AccountDetails details = null;
            if (string.IsNullOrWhiteSpace(ApiKey))
            {
                return null;
            }

            string url = GetAccountDetailsUrl();
            string resultText = "";

            // Call the Web Service...
            try
            {
                PerformanceTimer performance = new PerformanceTimer(5, true);
                performance.StartTimer();
                HttpResponseMessage apiResult = await client.GetAsync(url);
                performance.StopTimer("GetAccountDetails completed in {0} ms.");
                ErrorLog.LogDebug("Used url: " + CutApiKey(url));
                Guards.ThrowExceptionIfResponseNull(apiResult);
                // The body is read before EnsureSuccessStatusCode. That way, on an HTTP error
                // status, the server's reply text is already in resultText and ends up in the
                // wrapped exception message.
                resultText = await GetTextFromResponse(apiResult, "getAccountDetails");
                apiResult.EnsureSuccessStatusCode();
            }
            catch (Exception apiEx)
            {
                // resultText is still empty here if the failure came before the body was read, for
                // example a timeout or a null response.
                throw new Exception("Error in GetAccountDetailsAsync: " + resultText, apiEx);
            }

            try
            {
                JObject apiJson = JObject.Parse(resultText);

                // This result has its response code inside.
                bool convertJson = false;
                // If the reply has no status object, convertJson stays false and the method
                // returns null without logging a warning.
                if (apiJson.TryGetValue("status", out JToken jStatus))
                {
                    JObject statusJson = (JObject)jStatus;

                    Status status = new Status()
                    {
                        code = Convert.ToInt32(GetJsonValue(statusJson["code"], "-9999")),
                        message = GetJsonValue(statusJson["message"], "-9999")
                    };

                    if (status.code != 200)
                    {
                        convertJson = false;
                        ErrorLog.Log(ErrorLogType.Warning, $"GetAccountDetails request returned a non-success code of {status.code}.");
                    }
                    else
                    {
                        convertJson = true;
                    }
                }

                if (convertJson)
                {
                    // Only the first element of results is read. Any further elements are ignored.
                    JArray apiResults = (JArray)apiJson["results"];

                    if (apiResults.Count != 0)
                    {
                        details = new AccountDetails
                        {
                            CompanyName = GetJsonValue(apiResults[0]["company"]),
                            EnabledModules = new EnabledModule[0],
                            Exchanges = new Exchange[0]
                        };

                        JArray jaModules = (JArray)apiResults[0]["enabledModules"];
                        JObject joQueryReport = (JObject)apiResults[0]["queryReport"];
                        // Keys in the query report take the form of a full month name, a space and
                        // a four-digit year. This string picks out the current month's request
                        // count for each module.
                        String nowMonth = DateTime.Today.ToString("MMMM yyyy", cultureInfo);
                        String nowMonthName = DateTime.Today.ToString("MMMM", cultureInfo);
                        // If enabledModules is an empty array, EnabledModules keeps the
                        // zero-length array assigned above.
                        if (jaModules.Count != 0)
                        {
                            details.EnabledModules = new EnabledModule[jaModules.Count];
                            for (int i = 0; i < jaModules.Count; i++)
                            {
                                // A module name equal to the sentinel "-9999" becomes an empty
                                // string, and its lookup in the query report then finds no count.
                                string moduleName = GetJsonValue(jaModules[i], "-9999");
                                int moduleCount = 0;
                                if (joQueryReport != null)
                                {
                                    if (joQueryReport.TryGetValue(moduleName, out JToken jtQueryReport))
                                    {
                                        JObject joModuleMonthsQueried = (JObject)jtQueryReport;
                                        // The count falls back to 0 in these cases: the module has
                                        // no entry for the current month (GetValue returns null,
                                        // which becomes ""), the value is the sentinel, or the
                                        // value is not an integer.
                                        if (!int.TryParse(GetJsonValue(joModuleMonthsQueried.GetValue(nowMonth), "-9999"), out moduleCount))
                                        {
                                            moduleCount = 0;
                                        }
                                    }
                                }

                                details.EnabledModules[i] = new EnabledModule
                                {
                                    Name = moduleName,
                                    MonthlyRequests = moduleCount,
                                    MonthName = nowMonthName
                                };
                            }
                        }

                        // The exchanges object is read as a map: each property name becomes an
                        // ExchangeCode and its value becomes the AccessType text. If the object is
                        // absent, the cast or the Properties call throws, and the catch below
                        // wraps that error.
                        string[] exchanges = ((JObject)apiResults[0]["exchanges"]).Properties().Select(x => x.Name).ToArray();
                        int exchangeCount = exchanges.Length;
                        if (exchangeCount != 0)
                        {
                            details.Exchanges = new Exchange[exchangeCount];
                            for (int i = 0; i < exchangeCount; i++)
                            {
                                details.Exchanges[i] = new Exchange
                                {
                                    ExchangeCode = exchanges[i],
                                    AccessType = GetJsonValue(apiResults[0]["exchanges"][exchanges[i]])
                                };
                            }
                        }
                    }
                }
            }
            catch (Exception parseEx)
            {
                throw new Exception("Failed parsing the api result in GetAccountDetailsAsync.", parseEx);
            }

            return details;
        }

        /// <summary>
        /// Turns a JSON token, or any object, into trimmed text. Null, DBNull and the sentinel all
        /// give "". For example, " -9999 " is trimmed to "-9999", matches the default sentinel and
        /// returns "".
        /// </summary>
        string GetJsonValue(object val, string invalidData = "-9999")
        {
            string s = "";
            if (val != null && val != DBNull.Value)
            {
                s = Convert.ToString(val).Trim();
                if (s == invalidData)
                {
                    s = "";
                }
            }
            return s;
        }

        string GetQuoteUrl(string symbols)
        {
            // The symbols text goes into the query unescaped. It is expected to be a
            // comma-separated list, the same form the saved-file name handling below assumes.
            return $"getQuote.json?apikey={this.ApiKey}&symbols={symbols}&fields=settlement,previousClose";
        }

        internal async Task<Barchart.Quotes.QuotesResult> GetQuotesAsync(string symbols)
        {
            // An empty string returns null without a request. A null string throws at .Length.
            if (symbols.Length == 0)
            {
                return null;
            }

            string url = GetQuoteUrl(symbols);

            string resultText = "";
            try
            {
                PerformanceTimer performance = new PerformanceTimer(5, true);
                performance.StartTimer();
                HttpResponseMessage apiResult = await client.GetAsync(url);
                performance.StopTimer("GetQuotes completed in {0} ms.");
                ErrorLog.LogDebug("Used url: " + CutApiKey(url));

                Guards.ThrowExceptionIfResponseNull(apiResult);
                resultText = await GetTextFromResponse(apiResult, "getQuotes-" + symbols);
                apiResult.EnsureSuccessStatusCode();
            }
            catch (Exception apiEx)
            {
                throw new Exception("Error in GetQuotesAsync: " + resultText, apiEx);
            }

            Barchart.Quotes.QuotesResult result;
            try
            {
                result = JsonConvert.DeserializeObject<Barchart.Quotes.QuotesResult>(resultText);
            }
            catch (Exception parseEx)
            {
                // The raw body is kept for inspection under a name built from the symbols. Commas
                // become '-' and '*' becomes '_', so "ZC*1,ZS*1" gives "ParseError GetQuotes
                // ZC_1-ZS_1".
                await SaveData("ParseError GetQuotes " + symbols.Replace(',', '-').Replace('*', '_'), resultText);
                throw new Exception("Failed parsing the api result in GetQuotesAsync.", parseEx);
            }
            return result;
        }

        string GetHistoryUrl(string symbol, HistoryType dataType, uint minuteInterval, DateTime startDate, DateTime endDate, SortOrder order = SortOrder.asc)
        {
            // Twelve digits with no separators: year, month, day, hour and minute. Seconds and
            // smaller units are dropped.
            string start = $"{startDate:yyyyMMddHHmm}";
            string end = $"{endDate:yyyyMMddHHmm}";

            // The interval is sent with every history type, including the daily and longer ones.
            return $"getHistory.json?apikey={ApiKey}&symbol={symbol}&type={dataType}&interval={minuteInterval}&startDate={start}&endDate={end}&order={order}";
        }

        internal async Task<Barchart.History.ApiResult> GetHistoryAsync(string symbols, HistoryType dataType, uint minuteInterval, DateTime startDate, DateTime endDate, SortOrder order = SortOrder.asc)
        {
            if (symbols.Length == 0)
            {
                return null;
            }

            string url = GetHistoryUrl(symbols, dataType, minuteInterval, startDate, endDate, order);

            string resultText = "";
            try
            {
                PerformanceTimer performance = new PerformanceTimer(5, true);
                performance.StartTimer();
                HttpResponseMessage apiResult = await client.GetAsync(url);
                performance.StopTimer("GetHistory completed in {0} ms.");
                ErrorLog.LogDebug("Used url: " + CutApiKey(url));

                Guards.ThrowExceptionIfResponseNull(apiResult);
                // The "u" format adds spaces and colons to the name. GetTextFromResponse removes
                // the spaces, and SaveData passes the name through ReplaceInvalidFileNameChars.
                resultText = await GetTextFromResponse(apiResult, $"getHistory-{symbols}-{startDate:u}-{endDate:u}");
                apiResult.EnsureSuccessStatusCode();
            }
            catch (Exception apiEx)
            {
                throw new Exception("Error in GetHistoryAsync: " + resultText, apiEx);
            }

            Barchart.History.ApiResult result;
            try
            {
                result = JsonConvert.DeserializeObject<Barchart.History.ApiResult>(resultText);
            }
            catch (Exception parseEx)
            {
                await SaveData("ParseError GetHistory " + symbols.Replace(',', '-').Replace('*', '_') + $"-{startDate:u}-{endDate:u}", resultText);
                throw new Exception("Failed parsing the api result in GetHistoryAsync.", parseEx);
            }

            return result;
        }

        /// <summary>
        /// Normalizes a user-typed exchange list into a query fragment. For example, " nyse; nasdaq
        /// " is trimmed, its spaces removed and ';' turned into ',', giving
        /// "&amp;exchanges=NYSE,NASDAQ". Null or blank input gives "", so no exchanges parameter is
        /// sent.
        /// </summary>
        string CleanExchangeList(string exchanges)
        {
            string exchangeList = "";
            if (!string.IsNullOrWhiteSpace(exchanges))
            {
                exchanges = exchanges.Trim().Replace(" ", "").Replace(';', ',');
                exchangeList = "&exchanges=" + exchanges.ToUpper();
            }

            return exchangeList;
        }

        string GetSymbolSearchUrl(string searchText, uint limit = 99, string exchanges = "")
        {
            string exchangeList = CleanExchangeList(exchanges);
            // Only the keyword is URI-escaped here, because it is free text. The exchange fragment
            // is already normalized, and fields=type asks for the type field.
            return $"getSymbolLookUp.json?apikey={this.ApiKey}&keyword={Uri.EscapeDataString(searchText)}&limit={limit}&fields=type{exchangeList}";
        }

        internal async Task<SymbolSearchResult> GetSymbolsAsync(string searchText, uint limit = 99, string exchanges = "")
        {
            // Empty search text or a limit of zero returns null without a request.
            if (searchText.Length == 0 || limit == 0)
            {
                return null;
            }

            string url = GetSymbolSearchUrl(searchText, limit, exchanges);

            string resultText = "";
            try
            {
                PerformanceTimer performance = new PerformanceTimer(5, true);
                performance.StartTimer();
                HttpResponseMessage apiResult = await client.GetAsync(url);
                performance.StopTimer("GetSymbols completed in {0} ms.");
                ErrorLog.LogDebug("Used url: " + CutApiKey(url));
                Guards.ThrowExceptionIfResponseNull(apiResult);
                resultText = await GetTextFromResponse(apiResult, $"getSymbols-{searchText}-{limit}");

                apiResult.EnsureSuccessStatusCode();
            }
            catch (Exception apiEx)
            {
                throw new Exception("Error in GetSymbolsAsync: " + resultText, apiEx);
            }

            SymbolSearchResult result;
            try
            {
                result = JsonConvert.DeserializeObject<SymbolSearchResult>(resultText);
            }
            catch (Exception parseEx)
            {
                // exchanges may be null, so it is coalesced before Replace. Commas become '_' in
                // the file name.
                await SaveData("ParseError GetSymbols " + searchText + " " + (exchanges ?? "").Replace(',', '_'), resultText);
                throw new Exception("Failed parsing the api result in GetSymbolsAsync.", parseEx);
            }

            return result;
        }

        string GetInstrumentDefinitionsUrl(string symbols, string exchanges = "")
        {
            string exchangeList = CleanExchangeList(exchanges);
            return $"getInstrumentDefinition.json?apikey={this.ApiKey}&symbols={symbols}{exchangeList}";
        }

        internal async Task<Barchart.InstrumentDefinition.ApiResult> GetInstrumentDefinitionsAsync(string symbols, string exchanges = "")
        {
            if (symbols.Length == 0)
            {
                return null;
            }

            string url = GetInstrumentDefinitionsUrl(symbols, exchanges);

            string resultText = "";
            try
            {
                PerformanceTimer performance = new PerformanceTimer(5, true);
                performance.StartTimer();
                HttpResponseMessage apiResult = await client.GetAsync(url);
                performance.StopTimer("GetInstrumentDefinitions completed in {0} ms.");
                ErrorLog.LogDebug("Used url: " + CutApiKey(url));
                Guards.ThrowExceptionIfResponseNull(apiResult);
                resultText = await GetTextFromResponse(apiResult, "getInstrumentDefinitions-" + symbols + "-" + exchanges);
                apiResult.EnsureSuccessStatusCode();
            }
            catch (Exception apiEx)
            {
                throw new Exception("Error in GetInstrumentDefinitionsAsync: " + resultText, apiEx);
            }

            Barchart.InstrumentDefinition.ApiResult result;
            try
            {
                result = JsonConvert.DeserializeObject<Barchart.InstrumentDefinition.ApiResult>(resultText);
            }
            catch (Exception parseEx)
            {
                await SaveData("ParseError GetInstrumentDef " + symbols + " " + (exchanges ?? "").Replace(',', '_'), resultText);
                throw new Exception("Failed parsing the api result in GetInstrumentDefinitionsAsync.", parseEx);
            }

            return result;
        }

        /// <summary>
        /// Adds only the filters that are not blank, joined with '&amp;'. For example, symbols "ZC"
        /// and category "Grains" give "…apikey=KEY&amp;symbols=ZC&amp;futuresCategory=Grains".
        /// Unlike the other builders, exchanges is not passed through CleanExchangeList.
        /// </summary>
        string GetFuturesSpecsUrl(string symbols, string exchanges, string futuresCategories)
        {
            List<string> filters = new List<string>();

            if (!string.IsNullOrWhiteSpace(symbols))
            {
                filters.Add("symbols=" + symbols);
            }

            if (!string.IsNullOrWhiteSpace(exchanges))
            {
                filters.Add("exchanges=" + exchanges);
            }

            if (!string.IsNullOrWhiteSpace(futuresCategories))
            {
                filters.Add("futuresCategory=" + futuresCategories);
            }

            return $"getFuturesSpecifications.json?apikey={ApiKey}&{string.Join("&", filters)}";
        }

        internal async Task<Barchart.FuturesSpecs.FutureSpecsResult> GetFutureSpecsAsync(string symbols, string exchanges, string futuresCategories)
        {
            // With all three filters blank there is nothing to query, so the method returns null.
            // This also keeps GetFuturesSpecsUrl from ending the URL with a bare '&'.
            if ((string.IsNullOrWhiteSpace(symbols)) && (string.IsNullOrWhiteSpace(exchanges)) && (string.IsNullOrWhiteSpace(futuresCategories)))
            {
                return null;
            }

            string url = GetFuturesSpecsUrl(symbols, exchanges, futuresCategories);
            string resultText = "";

            try
            {
                PerformanceTimer performance = new PerformanceTimer(5, true);
                performance.StartTimer();
                HttpResponseMessage apiResult = await client.GetAsync(url);
                performance.StopTimer("GetFuturesSpecs completed in {0} ms.");
                ErrorLog.LogDebug("Used url: " + CutApiKey(url));

                Guards.ThrowExceptionIfResponseNull(apiResult);
                resultText = await GetTextFromResponse(apiResult, "getFutureSpecs-" + symbols + "-" + exchanges + "-" + futuresCategories);
                apiResult.EnsureSuccessStatusCode();
            }
            catch (Exception apiEx)
            {
                throw new Exception("Error in GetFutureSpecsAsync: " + resultText, apiEx);
            }

            Barchart.FuturesSpecs.FutureSpecsResult result;
            try
            {
                result = JsonConvert.DeserializeObject<Barchart.FuturesSpecs.FutureSpecsResult>(resultText);
            }
            catch (Exception parseEx)
            {
                await SaveData("ParseError GetFutureSpecs " + symbols + " " + (exchanges ?? "").Replace(',', '_'), resultText);
                throw new Exception("Error processing api result in GetFutureSpecsAsync.", parseEx);
            }
            return result;
        }

        /// <summary>
        /// Reads the whole text of a HttpResponse and, when the stream allows it, saves a copy of it.
        /// </summary>
        static async Task<string> GetTextFromResponse(HttpResponseMessage response, string fileName)
        {
            string result = "";
            // Commas become '_' and spaces are removed before the name reaches SaveData.
            fileName = fileName.Replace(',', '_').Replace(" ", "");
            using (Stream responseStream = await response.Content.ReadAsStreamAsync())
            using (StreamReader reader = new StreamReader(responseStream))
            {
                result = await reader.ReadToEndAsync();

                // The body is copied only when the content stream can seek. After ReadToEndAsync
                // the reader's buffer is used up, so rewinding the stream lets the same reader
                // pull the body again from the start for the copy.
                if (responseStream.CanSeek)
                {
                    responseStream.Seek(0, SeekOrigin.Begin);
                    await SaveData(fileName, reader);
                }

                reader.Close();
            }
            return result;
        }

        /// <summary>
        /// Turns on gzip and deflate decoding when the platform handler supports it. The client
        /// then sends the matching Accept-Encoding header and callers always see the decoded text.
        /// </summary>
        private static HttpClientHandler GetCompressionHandler()
        {
            HttpClientHandler httpClientHandler = new HttpClientHandler();
            if (httpClientHandler.SupportsAutomaticDecompression)
            {
                httpClientHandler.AutomaticDecompression = DecompressionMethods.GZip | DecompressionMethods.Deflate;
            }
            return httpClientHandler;
        }

        /// <summary>
        /// This overload saves the bodies that failed to parse. It checks only ApiDataFolderExists,
        /// not SaveApiData, and it does not catch errors: an IO failure here propagates out of the
        /// caller's catch block.
        /// </summary>
        private static async Task SaveData(string fileName, string data)
        {
            if (ApiDataFolderExists)
            {
                fileName = Utilities.ReplaceInvalidFileNameChars(fileName, "");

                // A name made entirely of invalid characters cleans down to empty, and nothing is
                // written.
                if (string.IsNullOrEmpty(fileName))
                {
                    return;
                }

                // The name is cut to at most 180 characters before ".json" is appended, so the
                // file name part is at most 185 characters.
                fileName = fileName.Substring(0, Math.Min(180, fileName.Length)); // Don't want huge file names.
                await WriteTextAsync(ApiDataFolder + "\\" + fileName + SavedDataFileExtension, data);
            }
        }

        private static async Task WriteTextAsync(string filePath, string text)
        {
            byte[] encodedText = Encoding.UTF8.GetBytes(text);

            // FileMode.Append creates the file or adds to its end. Repeated parse failures under
            // the same name therefore pile up in one file.
            using (FileStream sourceStream = new FileStream(filePath, FileMode.Append, FileAccess.Write, FileShare.None, 4096, true))
            {
                await sourceStream.WriteAsync(encodedText, 0, encodedText.Length);
            }
        }

        /// <summary>
        /// This overload copies response bodies when both SaveApiData and ApiDataFolderExists are
        /// set. File.CreateText overwrites an existing file of the same name, and any exception is
        /// logged and swallowed, so a failed save never fails the request.
        /// </summary>
        private static async Task SaveData(string fileName, StreamReader data)
        {
            try
            {
                if ((SaveApiData) && (ApiDataFolderExists) && (!string.IsNullOrEmpty(fileName)))
                {
                    fileName = Utilities.ReplaceInvalidFileNameChars(fileName, "");

                    if (string.IsNullOrEmpty(fileName))
                    {
                        return;
                    }

                    fileName = fileName.Substring(0, Math.Min(180, fileName.Length)); // Don't want huge file names.
                    string filePath = ApiDataFolder + "\\" + fileName + SavedDataFileExtension;
                    using (StreamWriter DestinationWriter = File.CreateText(filePath))
                    {
                        await CopyStreamAsync(data, DestinationWriter);
                    }
                }
            }
            catch (Exception ex)
            {
                ErrorLog.Log("BarchartApi.SaveData", ex);
            }
        }

        /// <summary>
        /// Copies 4096 characters at a time until ReadAsync returns 0 at the end of the reader.
        /// Only the count actually read is written on each pass.
        /// </summary>
        private static async Task CopyStreamAsync(StreamReader Source, StreamWriter Destination)
        {
            char[] buffer = new char[4 * 1024];
            int lengthRead;
            while ((lengthRead = await Source.ReadAsync(buffer, 0, buffer.Length)) != 0)
            {
                await Destination.WriteAsync(buffer, 0, lengthRead);
            }
        }

    }

}
