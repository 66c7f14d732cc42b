/*
 * Collects dated data points and keeps distinct calendar indexes beside them: each day with the
 * first timestamp seen for it, and on request hours, months and years. Add appends a point and
 * updates the indexes. Insert puts another summary's points in front, and MergeSummary folds that
 * summary's indexes in, deduplicated and sorted.
 */
using System;
using System.Collections.Generic;
using System.Linq;

namespace FinanceLib
{
  public class StockDataSummary
  {
    public List<StockDataPoint> Data = new List<StockDataPoint>();
    public List<DateTime> Days = new List<DateTime>();
    public List<DateTime> DayStarts = new List<DateTime>();
    public List<DateTime> Hours = new List<DateTime>();
    public List<DateTime> Months = new List<DateTime>();
    public List<int> Years = new List<int>();

    public StockDataSummary() { }

    public StockDataSummary(int capacity)
    {
      Data = new List<StockDataPoint>(capacity);
    }

    /// <summary>
    /// Set only by Add, so inserting earlier data leaves it unchanged.
    /// </summary>
    public DateTime LastDateTime { get; private set; }

    /// <summary>
    /// Both fall back to 0 when there are no points.
    /// </summary>
    public double LastValue => Data?.Count > 0 ? Data.Last().Value : 0;
    public double FirstValue => Data?.Count > 0 ? Data[0].Value : 0;

    public void Add(StockDataPoint p, bool doHours = false, bool doMonths = false, bool doYears = false)
    {
      Data.Add(p);
      LastDateTime = p.ValueDate;
      var dt = p.ValueDate;
      AddDayAndYear(dt, doMonths, doYears);
      AddHour(dt, doHours);
    }

    private void AddDayAndYear(DateTime dt, bool doMonths, bool doYears)
    {
      // Later points of an already seen day also skip month and year recording, so their doMonths
      // and doYears flags have no effect.
      if (Days.Contains(dt.Date))
      {
        return;
      }

      Days.Add(dt.Date);
      DayStarts.Add(dt);
      if (doMonths && !Months.Any(w => w.Year == dt.Year && w.Month == dt.Month))
      {
        Months.Add(MonthDate(dt));
      }
      if (doYears && !Years.Contains(dt.Year))
      {
        Years.Add(dt.Year);
      }
    }

    private void AddHour(DateTime dt, bool doHours)
    {
      if (doHours && !Hours.Contains(HourDate(dt)))
      {
        Hours.Add(HourDate(dt));
      }
    }

    public void Insert(StockDataSummary s)
    {
      // Points from s go first, so s should hold earlier data to keep Data in time order.
      Data.InsertRange(0, s.Data);
      MergeSummary(s);
    }

    public void MergeSummary(StockDataSummary s)
    {
      AddList(Days, s.Days);
      Days.Sort();
      // Each day keeps its earliest start, so DayStarts matches Days.
      DayStarts = DayStarts.Concat(s.DayStarts).GroupBy(d => d.Date).Select(g => g.Min()).OrderBy(d => d).ToList();
      AddList(Months, s.Months);
      Months.Sort();
      AddList(Years, s.Years);
      Years.Sort();
      AddList(Hours, s.Hours);
      Hours.Sort();
    }

    private DateTime MonthDate(DateTime d)
    {
      return new DateTime(d.Year, d.Month, 1);
    }

    private DateTime HourDate(DateTime d)
    {
      // Truncates to the hour, e.g. 14:37 becomes 14:00 on the same date.
      return d.Date.AddHours(d.Hour);
    }

    /// <summary>
    /// Existing entries stay where they are and new ones are appended, so callers sort afterwards.
    /// </summary>
    private void AddList<T>(IList<T> current, IEnumerable<T> add)
    {
      foreach (var item in add)
      {
        if (!current.Contains(item))
        {
          current.Add(item);
        }
      }
    }
  }
}
