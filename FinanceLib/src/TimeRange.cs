/*
 * Fixed named durations counted in whole days, with months taken as 30 days and years as 365, so
 * Year5 is 1825 days and Year10 is 3650.
 */
using System;

namespace FinanceLib
{
  public static class TimeRange
  {
    public static readonly TimeSpan Days1 = new TimeSpan(1,0,0,0);
    public static readonly TimeSpan Days2 = new TimeSpan(2,0,0,0);
    public static readonly TimeSpan Days5 = new TimeSpan(5,0,0,0);
    public static readonly TimeSpan Month1 = new TimeSpan(30,0,0,0);
    public static readonly TimeSpan Month3 = new TimeSpan(90,0,0,0);
    public static readonly TimeSpan Month6 = new TimeSpan(180,0,0,0);
    public static readonly TimeSpan Year1 = new TimeSpan(365,0,0,0);
    public static readonly TimeSpan Year2 = new TimeSpan(730,0,0,0);
    public static readonly TimeSpan Year5 = new TimeSpan(1825,0,0,0);
    public static readonly TimeSpan Year10 = new TimeSpan(3650,0,0,0);
    /// <summary>
    /// Custom is a zero-length span rather than a preset duration.
    /// </summary>
    public static readonly TimeSpan Custom = TimeSpan.Zero;
  }
}
