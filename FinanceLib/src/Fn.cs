/*
 * Static helpers for date comparison, US Eastern trading sessions, Unix timestamps, range codes
 * and percent change. The Eastern-time properties convert the current UTC clock through EstZone on
 * every read, and the session flags compare that time of day with fixed session bounds.
 * GetRangeOption(DateTime, DateTime) infers a RangeOption from a date span by counting weekend
 * days and comparing against the local DateTime.Today.
 */
using System;

namespace FinanceLib
{
    public static class Fn
    {
        /// <summary>
        /// Ties return b; DateTime comparison uses ticks only and ignores Kind.
        /// </summary>
        public static DateTime Max(DateTime a, DateTime b)
		{
            return a > b ? a : b;
		}
        
		public static DateTime Min(DateTime a, DateTime b)
		{
            return a < b ? a : b;
		}

        /// <summary>
        /// The zone is resolved once, when Fn is first used, and the host must know this id or type
        /// initialization throws; it observes daylight saving.
        /// </summary>
        public static TimeZoneInfo EstZone = TimeZoneInfo.FindSystemTimeZoneById("Eastern Standard Time");
        public static TimeSpan EstTime { get { return TimeZoneInfo.ConvertTimeFromUtc(DateTime.UtcNow, EstZone).TimeOfDay; } }
        public static DateTime EstNow { get { return TimeZoneInfo.ConvertTimeFromUtc(DateTime.UtcNow, EstZone); } }
        public static DateTime EstToday { get { return Fn.EstNow.Date; } }
        /// <summary>Returns a Unix Timestamp, in seconds, of the current EST (Eastern Standard time) time.</summary>
        public static double EstNowUnix { get { return ToUnixTimestamp(Fn.EstNow); } }
        /// <summary>
        /// Bounds are Eastern time of day, each window tested start-inclusive and end-exclusive, so
        /// 09:30 counts only as regular hours and 16:00 only as post-market.
        /// </summary>
        public static TimeSpan UsPreMarketOpen = new TimeSpan(4, 0, 0);
        public static TimeSpan UsPreMarketClose = new TimeSpan(9, 30, 0);
        public static TimeSpan UsMarketOpen = new TimeSpan(9, 30, 0);
        public static TimeSpan UsMarketClose = new TimeSpan(16, 0, 0);
        public static TimeSpan UsPostMarketOpen = new TimeSpan(16, 0, 0);
        public static TimeSpan UsPostMarketClose = new TimeSpan(20, 0, 0);
        public static bool IsUsPreMarketOpen { get { var time = Fn.EstTime; return time >= UsPreMarketOpen && time < UsPreMarketClose; } }
        public static bool IsUsMarketOpen { get { var time = Fn.EstTime; return time >= UsMarketOpen && time < UsMarketClose; } }
        public static bool IsUsPostMarketOpen { get { var time = Fn.EstTime; return time >= UsPostMarketOpen && time < UsPostMarketClose; } }
        /// <summary>
        /// Union of pre-market and post-market: 05:00 and 19:59 are true, while 12:00 and 20:00 are
        /// false.
        /// </summary>
        public static bool IsUsOffHoursOpen { get { var time = Fn.EstTime; return (time >= UsPreMarketOpen && time < UsPreMarketClose) || (time >= UsPostMarketOpen && time < UsPostMarketClose); } }
        public static bool IsUsOffHours(TimeSpan time) { return (time >= UsPreMarketOpen && time < UsPreMarketClose) || (time >= UsPostMarketOpen && time < UsPostMarketClose); }

        public static readonly DateTime UnixEpoch = new DateTime(1970, 1, 1, 0, 0, 0, 0, System.DateTimeKind.Utc);
        /// <summary>
        /// Ceiling rounds any fractional second up, so 0.2 s after the epoch gives 1;
        /// ToUniversalTime treats Unspecified values as local.
        /// </summary>
        public static double ToUnixTimestamp(DateTime dt) { return Math.Ceiling((dt.ToUniversalTime() - UnixEpoch).TotalSeconds); }
        public static DateTime ToDateTime(double unixTimestamp)
        {
            // Returns local time, and because of the rounding above, a round trip can land up to
            // one second later.
            return UnixEpoch.AddSeconds(unixTimestamp).ToLocalTime();
        }
        /// <summary>
        /// Neither GetRangeOption overload returns Hourly or any value after it.
        /// </summary>
        public enum RangeOption
        {
            OneDay,
            TwoDay,
            FiveDays,
            OneMonth,
            ThreeMonths,
            SixMonths,
            OneYear,
            TwoYears,
            FiveYears,
            TenYears,
            YTD,
            Max,
            Custom,
            PreMarket,
            OneDayPlus,
            T4Hours,
            Hourly,
            Minutes10,
            Minutes5,
            Emini,
            Chart,
            Daily,
            DailyHighLow,
            DailyHighLowClose,
            Weekly,
            Monthly,
            Monthly12,
            Yearly,
            Yearly10
        }
        public static RangeOption GetRangeOption(string rangeCode)
        {
            // Blank input throws ArgumentNullException; after lowercasing, matching ignores case,
            // and "24h" maps to T4Hours.
            if (string.IsNullOrWhiteSpace(rangeCode)) { throw new ArgumentNullException("rangeCode"); }
            rangeCode = rangeCode.ToLower();
            switch (rangeCode)
            {
                case "pre": return RangeOption.PreMarket;
                case "24h": return RangeOption.T4Hours;
                case "1d+": return RangeOption.OneDayPlus;
                case "custom": return RangeOption.Custom;
                case "ytd": return RangeOption.YTD;
                case "1d": return RangeOption.OneDay;
                case "2d": return RangeOption.TwoDay;
                case "5d": return RangeOption.FiveDays;
                case "1m": return RangeOption.OneMonth;
                case "3m": return RangeOption.ThreeMonths;
                case "6m": return RangeOption.SixMonths;
                case "1y": return RangeOption.OneYear;
                case "2y": return RangeOption.TwoYears;
                case "5y": return RangeOption.FiveYears;
                case "10y": return RangeOption.TenYears;
                case "max": return RangeOption.Max;
                default: throw new ArgumentException("The range name value was invalid.", "rangeCode");
            }
        }

        /// <summary>
        /// Spans of up to seven whole days are tested against today for short ranges, then Jan 1 or
        /// Dec 31 starts for YTD, then fixed day windows; anything unmatched stays Custom.
        /// </summary>
        public static RangeOption GetRangeOption(DateTime startDate, DateTime endDate)
        {
            var rangeOption = RangeOption.Custom;
			
			if (endDate < startDate)
			{
				var temp = startDate;
				startDate = endDate;
				endDate = temp;
			}

            var range = endDate - startDate;
			
		    // Whole days, floored: 36 hours gives 1.
		    var days = Convert.ToInt32(Math.Floor(range.TotalDays));
			double hours = range.TotalHours;
			int adjust = 0;
            if (days <= 7)
            {
				// Drops weekend dates from the count while looping over the original count, so
				// Friday to Monday (3 days) loses Saturday and Sunday and leaves 1.
				for (int n = 0, wholeDays = days; n < wholeDays; n++) {
					DateTime aDate = startDate.AddDays(n);
					DayOfWeek dow = aDate.DayOfWeek;
					if ((dow == DayOfWeek.Saturday | dow == DayOfWeek.Sunday)) {
						days--;
					}
				}
				// adjust counts weekend dates among today and the four days before it, so on a
				// Monday it is 2, which widens the recency tests below.
				for (int n = 0; n < 5; n++) {
					DateTime aDate = DateTime.Today;
					aDate = aDate.AddDays(n*-1);
					DayOfWeek dow = aDate.DayOfWeek;
					if ((dow == DayOfWeek.Saturday | dow == DayOfWeek.Sunday)) {
						adjust += 1;
					}
				}
				if (days <= 5) {
					DateTime aDate = DateTime.Today;
					if ((aDate.DayOfYear - startDate.DayOfYear) <= (4 + adjust))
					{
						rangeOption = RangeOption.FiveDays;
					};
				}
				if (days <= 2) {
					DateTime aDate = DateTime.Today;
					if ((aDate.DayOfYear - startDate.DayOfYear) <= (2 + adjust))
					{
						rangeOption = RangeOption.TwoDay;
					};
				}
				// Overrides any choice above: Tuesday 10:00 to Wednesday 09:00 (23 hours,
				// different day) gives T4Hours, while Saturday 10:00 to Monday 09:00 (no weekdays
				// left) gives OneDay.
				if ((hours <= 24) & (endDate.Day != startDate.Day))
				{
					rangeOption = RangeOption.T4Hours;
				}
				else if (days == 0) 
				{
					rangeOption = RangeOption.OneDay;
				}
			}
			
			if (rangeOption == RangeOption.Custom) {
				//Adjust if day 1 of the year is involved
				if ((startDate.DayOfYear == 1) | (startDate.AddDays(1).DayOfYear == 1)) 
				{
					if (startDate.DayOfYear == 1) {
						startDate = startDate.AddDays(1);
					}
					// Only day of year is compared, so an end date on today's or yesterday's day
					// of year gives YTD.
					if (endDate.DayOfYear == DateTime.Today.DayOfYear) {
						rangeOption = RangeOption.YTD;
					}
					if (endDate.DayOfYear == DateTime.Today.AddDays(-1).DayOfYear) {
						rangeOption = RangeOption.YTD;
					}
				}
			}
			
            // Fixed windows on the floored day count; spans between windows, such as 45 or 100
            // days, stay Custom.
            if(rangeOption == RangeOption.Custom)
            {
                if(days >= 28 && days <= 31)
                {
                    rangeOption = RangeOption.OneMonth;
                }
				else if(days >= 89 && days <= 92)
                {
                    rangeOption = RangeOption.ThreeMonths;
                }
				else if(days >= 178 && days <= 184)
                {
                    rangeOption = RangeOption.SixMonths;
                }
                else if(days >= 364 && days <= 366)
                {
                    rangeOption = RangeOption.OneYear;
                }
                else if(days >= 728 && days <= 731)
                {
                    rangeOption = RangeOption.TwoYears;
                }
               else if(days >= 1820 && days <= 1827)
                {
                    rangeOption = RangeOption.FiveYears;
                }
               else if(days >= 3640 && days <= 3655)
                {
                    rangeOption = RangeOption.TenYears;
                }
                else if( days > 3655)
                {
                    rangeOption = RangeOption.Max;
                }
            }
            return rangeOption;
        }
        public static TimeSpan GetTimeRange(string rangeName)
        {
            // rangeName must not be null, since there is no blank check; "1d+" shares Days1 with
            // "1d", "ytd" shares Custom, and "pre", "24h" and "max" throw.
            rangeName = rangeName.ToLower();
            switch (rangeName)
            {
                case "1d+": return TimeRange.Days1;
                case "custom": return TimeRange.Custom;
                case "ytd": return TimeRange.Custom;
                case "1d": return TimeRange.Days1;
                case "2d": return TimeRange.Days2;
                case "5d": return TimeRange.Days5;
                case "1m": return TimeRange.Month1;
                case "3m": return TimeRange.Month3;
                case "6m": return TimeRange.Month6;
                case "1y": return TimeRange.Year1;
                case "2y": return TimeRange.Year2;
                case "5y": return TimeRange.Year5;
                case "10y": return TimeRange.Year10;
                default: throw new ArgumentException("The range name value was invalid.", "rangeName");
            }
        }

        public static bool IsClosedDay(DateTime date)
        {
            // Only New Year's Day, July 4 and December 25 on their fixed dates count as holidays,
            // plus weekends; no other closures are checked.
            if ((date.DayOfYear == 1) || (date.Month == 7 && date.Day == 4) || (date.Month == 12 && date.Day == 25)) { return true; }
            DayOfWeek dow = date.DayOfWeek;
            if (dow == DayOfWeek.Saturday | dow == DayOfWeek.Sunday)
            {
                return true;
            }
            return false;
        }

        /// <summary>
        /// Returns a fraction, not a percent: 110 against 100 gives 0.1, and a zero previous value
        /// returns 0 instead of dividing.
        /// </summary>
        public static double GetPercentChange(double currVal, double preVal)
        {
            if (preVal == 0) { return 0; }
            return ((currVal - preVal) / preVal);
        }
    }
}
