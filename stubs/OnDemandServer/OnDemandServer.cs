// Stand-in for the OnDemand market-data web API, which can't be reached from here: an HTTP server on
// loopback that answers the six calls OndemandApi makes (getQuote, getHistory, getSymbolLookUp,
// getInstrumentDefinition, getFuturesSpecifications, getAccountDetails), computed from its own data
// file of instruments (instruments.json). Only the API keys listed in that file are accepted.
using System;
using System.Collections.Generic;
using System.Collections.Specialized;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Net;
using System.Text;
using System.Threading;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;

namespace OnDemandServer
{
    public class Contract
    {
        public string symbol, type = "Futures";
        public DateTime expiration;
        public double lastPrice, netChange, previousClose, high, low;
        public uint volume;
        public DateTimeOffset? tradeTimestamp;
        [JsonIgnore] public Root root;
    }

    public class Root
    {
        public string root, name, exchange, category, baseCode, contractSize, monthsTraded, tickValue, exchangeMargin, dailyLimit, optionsUnitValue;
        public int pointValue;
        public List<Contract> contracts;
    }

    public class InstrumentData
    {
        public List<string> apiKeys;
        public string company;
        public Dictionary<string, string> exchanges;
        public List<Root> roots;

        public IEnumerable<Contract> Contracts => roots.SelectMany(r => r.contracts);

        public static InstrumentData Load(string file)
        {
            var data = JsonConvert.DeserializeObject<InstrumentData>(File.ReadAllText(file));
            foreach (Root root in data.roots)
                foreach (Contract contract in root.contracts)
                    contract.root = root;
            return data;
        }

        /// <summary>
        /// A known symbol, or a wildcard such as ZC*1: the nearest futures contract of that root
        /// not expired by today (*2 the next one).
        /// </summary>
        public Contract Find(string symbol)
        {
            int star = symbol.IndexOf('*');
            if (star < 0)
                return Contracts.FirstOrDefault(c => string.Equals(c.symbol, symbol, StringComparison.OrdinalIgnoreCase));
            if (!int.TryParse(symbol.Substring(star + 1), out int nth) || nth < 1)
                return null;
            return Contracts.Where(c => c.type == "Futures" && c.expiration >= DateTime.Today
                    && string.Equals(c.root.root, symbol.Substring(0, star), StringComparison.OrdinalIgnoreCase))
                .OrderBy(c => c.expiration).Skip(nth - 1).FirstOrDefault();
        }
    }

    public class Server : IDisposable
    {
        private static readonly CultureInfo English = CultureInfo.CreateSpecificCulture("en-US");
        private readonly HttpListener listener = new HttpListener();
        private readonly Dictionary<string, int> answered = new Dictionary<string, int>();
        public InstrumentData Data { get; }

        public Server(string prefix, string dataFile)
        {
            Data = InstrumentData.Load(dataFile);
            listener.Prefixes.Add(prefix);
            listener.Start();
            new Thread(Listen) { IsBackground = true }.Start();
        }

        public static void Main(string[] args)
        {
            string prefix = args.Length > 0 ? args[0] : "http://127.0.0.1:8085/";
            string file = args.Length > 1 ? args[1] : Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "instruments.json");
            using (new Server(prefix, file))
            {
                Console.WriteLine("Answering at " + prefix + " from " + file + "; Ctrl+C stops.");
                Thread.Sleep(Timeout.Infinite);
            }
        }

        private void Listen()
        {
            while (listener.IsListening)
            {
                HttpListenerContext context;
                try { context = listener.GetContext(); }
                catch (Exception) { return; }
                ThreadPool.QueueUserWorkItem(_ => Answer(context));
            }
        }

        private void Answer(HttpListenerContext context)
        {
            string module = Path.GetFileNameWithoutExtension(context.Request.Url.AbsolutePath);
            NameValueCollection query = context.Request.QueryString;
            JObject reply;
            try
            {
                string key = query["apikey"] ?? query["clientkey"];
                if (!Data.apiKeys.Contains(key))
                    reply = Reply(401, "Invalid API key.", null);
                else
                {
                    JArray results = Results(module, query);
                    reply = results == null ? Reply(404, "Unknown module " + module + ".", null) : Reply(200, "Success.", results);
                    if (results != null)
                        Count(module);
                }
            }
            catch (Exception ex)
            {
                reply = Reply(400, ex.Message, null);
            }

            byte[] body = Encoding.UTF8.GetBytes(reply.ToString(Formatting.None));
            context.Response.ContentType = "application/json";
            context.Response.ContentLength64 = body.Length;
            context.Response.OutputStream.Write(body, 0, body.Length);
            context.Response.Close();
        }

        private static JObject Reply(int code, string message, JArray results) =>
            new JObject { ["status"] = new JObject { ["code"] = code, ["message"] = message }, ["results"] = results };

        private void Count(string module)
        {
            lock (answered)
            {
                answered.TryGetValue(module, out int count);
                answered[module] = count + 1;
            }
        }

        private static string[] List(string csv) =>
            (csv ?? "").Split(new[] { ',' }, StringSplitOptions.RemoveEmptyEntries).Select(s => s.Trim()).ToArray();

        private JArray Results(string module, NameValueCollection query)
        {
            switch (module)
            {
                case "getQuote": return Quotes(List(query["symbols"]));
                case "getHistory": return History(query);
                case "getSymbolLookUp": return Lookup(query["keyword"] ?? "", int.Parse(query["limit"] ?? "99"), List(query["exchanges"]));
                case "getInstrumentDefinition": return Definitions(List(query["symbols"]), List(query["exchanges"]));
                case "getFuturesSpecifications": return Specifications(List(query["symbols"]), List(query["exchanges"]), List(query["futuresCategory"]));
                case "getAccountDetails": return Account();
                default: return null;
            }
        }

        /// <summary>
        /// Quotes are fixed file values: open is the previous close, and close and settlement are
        /// both the last price, whereas the live service reports each as its own market figure.
        /// </summary>
        private JArray Quotes(string[] symbols) => new JArray(symbols.Select(Data.Find).Where(c => c != null).Select(c => new JObject
        {
            ["symbol"] = c.symbol, ["name"] = c.root.name, ["exchange"] = c.root.exchange, ["flag"] = "",
            ["lastPrice"] = c.lastPrice, ["netChange"] = c.netChange, ["open"] = c.previousClose, ["high"] = c.high,
            ["low"] = c.low, ["close"] = c.lastPrice, ["previousClose"] = c.previousClose, ["settlement"] = c.lastPrice,
            ["volume"] = c.volume, ["tradeTimestamp"] = c.tradeTimestamp?.ToString("o") ?? ""
        }));

        private JArray Lookup(string keyword, int limit, string[] exchanges) => new JArray(Data.Contracts
            .Where(c => c.symbol.StartsWith(keyword, StringComparison.OrdinalIgnoreCase) || c.root.name.IndexOf(keyword, StringComparison.OrdinalIgnoreCase) >= 0)
            .Where(c => exchanges.Length == 0 || exchanges.Contains(c.root.exchange))
            .Take(limit)
            .Select(c => new JObject { ["symbol"] = c.symbol, ["name"] = c.root.name, ["exchange"] = c.root.exchange, ["type"] = c.type }));

        /// <summary>
        /// The guid is built from the symbol's string hash rather than being a lasting id as the
        /// live service gives; on runtimes that randomise string hashes, such as .NET Core, it
        /// changes from one run to the next.
        /// </summary>
        private JArray Definitions(string[] symbols, string[] exchanges) => new JArray(symbols
            .Select(s => Data.Contracts.FirstOrDefault(c => string.Equals(c.symbol, s, StringComparison.OrdinalIgnoreCase)))
            .Where(c => c != null && (exchanges.Length == 0 || exchanges.Contains(c.root.exchange)))
            .Select(c => new JObject
            {
                ["symbolHistorical"] = c.symbol, ["symbolName"] = c.root.name, ["exchange"] = c.root.exchange,
                ["baseCode"] = c.root.baseCode, ["guid"] = Guid.Parse(c.symbol.GetHashCode().ToString("x8") + "-0000-4000-8000-000000000000").ToString(),
                ["id"] = c.symbol, ["pointValue"] = c.root.pointValue, ["symbolExpiration"] = c.expiration.ToString("yyyy-MM-dd")
            }));

        /// <summary>
        /// A spec per root that matches every filter given: a symbol matches its root or any of
        /// the root's contracts.
        /// </summary>
        private JArray Specifications(string[] symbols, string[] exchanges, string[] categories) => new JArray(Data.roots
            .Where(r => symbols.Length == 0 || symbols.Any(s => s.Equals(r.root, StringComparison.OrdinalIgnoreCase) || r.contracts.Any(c => c.symbol.Equals(s, StringComparison.OrdinalIgnoreCase))))
            .Where(r => exchanges.Length == 0 || exchanges.Contains(r.exchange))
            .Where(r => categories.Length == 0 || categories.Contains(r.category, StringComparer.OrdinalIgnoreCase))
            .Select(r => new JObject
            {
                ["symbol"] = r.root, ["root"] = r.root, ["exchange"] = r.exchange, ["exchangeSymbol"] = r.root,
                ["futuresCategory"] = r.category, ["contractName"] = r.name, ["monthsTraded"] = r.monthsTraded,
                ["ContractSize"] = r.contractSize, ["tickValue"] = r.tickValue, ["pointValue"] = r.pointValue.ToString(),
                ["optionsUnitValue"] = r.optionsUnitValue, ["exchangeMargin"] = r.exchangeMargin, ["dailyLimit"] = r.dailyLimit
            }));

        /// <summary>
        /// Bars from start to end at the type's step, weekend days (but month starts) and days after the contract's
        /// expiration skipped, in the order asked; each close swings around the last price.
        /// </summary>
        private JArray History(NameValueCollection query)
        {
            Contract c = Data.Find(query["symbol"] ?? "");
            var bars = new List<JObject>();
            if (c == null)
                return new JArray();
            DateTime start = DateTime.ParseExact(query["startDate"], "yyyyMMddHHmm", CultureInfo.InvariantCulture);
            DateTime end = DateTime.ParseExact(query["endDate"], "yyyyMMddHHmm", CultureInfo.InvariantCulture);
            string type = query["type"] ?? "daily";
            int interval = Math.Max(1, int.Parse(query["interval"] ?? "1"));
            bool monthly = type.StartsWith("monthly");
            DateTime t;
            Func<DateTime, DateTime> next;
            if (type.StartsWith("minutes")) { t = start; next = d => d.AddMinutes(interval); }
            else if (type.StartsWith("weekly")) { t = start.Date.AddDays(-(((int)start.DayOfWeek + 6) % 7)); next = d => d.AddDays(7); }
            else if (monthly) { t = new DateTime(start.Year, start.Month, 1); next = d => d.AddMonths(1); }
            else { t = start.Date; next = d => d.AddDays(1); }
            for (; t <= end && t < c.expiration.AddDays(1); t = next(t))
            {
                if ((t.DayOfWeek == DayOfWeek.Saturday || t.DayOfWeek == DayOfWeek.Sunday) && !monthly)
                    continue;
                // Closes are made up rather than recorded: the last price swings by at most 1%
                // along a sine of the bar time, so a lastPrice of 400 gives closes between 396 and
                // 404, and open is that close less netChange.
                double close = Math.Round(c.lastPrice + Math.Sin(t.Ticks / 6e11) * c.lastPrice / 100, 2);
                bars.Add(new JObject
                {
                    ["symbol"] = c.symbol, ["timestamp"] = new DateTimeOffset(t, TimeSpan.FromHours(-5)).ToString("yyyy-MM-ddTHH:mm:sszzz"),
                    ["tradingDay"] = t.ToString("yyyy-MM-dd"), ["open"] = Math.Round(close - c.netChange, 2), ["close"] = close
                });
            }
            if (query["order"] == "desc")
                bars.Reverse();
            return new JArray(bars);
        }

        /// <summary>
        /// The modules this server answers, with the requests it has answered for each this month.
        /// </summary>
        private JArray Account()
        {
            // Counts are kept in memory from this server's start and all shown under the current
            // month, unlike the live service's usage report.
            string month = DateTime.Today.ToString("MMMM yyyy", English);
            var modules = new[] { "getQuote", "getHistory", "getSymbolLookUp", "getInstrumentDefinition", "getFuturesSpecifications", "getAccountDetails" };
            var report = new JObject();
            lock (answered)
                foreach (string module in modules)
                    report[module] = new JObject { [month] = answered.TryGetValue(module, out int n) ? n : 0 };
            return new JArray(new JObject
            {
                ["company"] = Data.company, ["enabledModules"] = new JArray(modules), ["queryReport"] = report,
                ["exchanges"] = JObject.FromObject(Data.exchanges)
            });
        }

        public void Dispose() => listener.Close();
    }
}
