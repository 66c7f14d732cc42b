/*
 * Measures how long a block of code takes and writes the time to the PERF error log, but only when
 * that log type is enabled and the time reaches a threshold. Call StartTimer, then StopTimer.
 */
using MineRia;
using System.Diagnostics;


namespace DalleFen
{
    public class PerformanceTimer
    {
        private Stopwatch stopwatch;
        private readonly bool isLogEnabled;
        private readonly long minElapsedMs;
        private long elapsedMs;
        private readonly bool isLogTimePrefixed = true;

        public PerformanceTimer(long minimumElapsedMs = 5, bool isLogTimePrefixApplied = true)
        {
            // Checked once here, so enabling PERF logging later has no effect on this instance.
            isLogEnabled = ErrorLog.IsEnabled(ErrorLogType.PERF);
            isLogTimePrefixed = isLogTimePrefixApplied;
            minElapsedMs = minimumElapsedMs;
        }

        public void StartTimer()
        {
            if (isLogEnabled)
            {
                stopwatch = Stopwatch.StartNew();
            }
        }

        public void StopTimer(string messageStub)
        {
            if (stopwatch != null)
            {
                stopwatch.Stop();
                elapsedMs = stopwatch.ElapsedMilliseconds;
                if (elapsedMs >= minElapsedMs && !string.IsNullOrWhiteSpace(messageStub))
                {
                    // The stub is a format string, so a "{0}" inside it also receives the elapsed
                    // time; the prefix right-aligns it, e.g. 42 becomes "    42 ms: ".
                    ErrorLog.Log(ErrorLogType.PERF, string.Format((isLogTimePrefixed ? "{0,6} ms: " : "") + messageStub, elapsedMs));
                }
            }
        }

        public long ElapsedMilliseconds
        {
            get
            {
                // Stays 0 when PERF logging was disabled, because the stopwatch is never created.
                return stopwatch != null ? stopwatch.ElapsedMilliseconds : 0;
            }
        }
    }
}
