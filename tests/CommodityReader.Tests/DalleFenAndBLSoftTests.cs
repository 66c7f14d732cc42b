/*
 * Exercises the logging, naming and database status helpers from the BLSoft, DalleFen and MineRia
 * namespaces. The timer test swaps ErrorLog's static LogFile and its enabled-type set, which the
 * whole process shares, so it puts both back in a finally block. The database tests call
 * TestDb.Clear() first, so the row counts they assert are exact.
 */
using System;
using System.IO;
using System.Threading;
using BLSoft;
using DalleFen;
using MineRia;
using Xunit;

namespace CommodityReader.Tests
{
    public class DalleFenAndBLSoftTests
    {
        [Fact]
        public void PerformanceTimerLogsOnlyWithPerfOn()
        {
            string log = Path.GetTempFileName();
            // Kept so the finally block can restore the shared log path for later tests.
            string oldFile = ErrorLog.LogFile;
            ErrorLog.LogFile = log;
            try
            {
                // With PERF disabled the timer records nothing: elapsed stays 0 even after a 10 ms
                // sleep.
                ErrorLog.EnabledTypes.Remove(ErrorLogType.PERF);
                var off = new PerformanceTimer(0);
                off.StartTimer();
                Thread.Sleep(10);
                off.StopTimer("off took {0} ms");
                Assert.Equal(0, off.ElapsedMilliseconds);

                ErrorLog.EnabledTypes.Add(ErrorLogType.PERF);
                var on = new PerformanceTimer(0);
                on.StartTimer();
                Thread.Sleep(10);
                on.StopTimer("on took {0} ms");
                // The constructor argument acts as a threshold. A stop right after the start is
                // far below 60000 ms, so "too short" must not reach the log, while the 0-threshold
                // timer above does log.
                var quiet = new PerformanceTimer(60000);
                quiet.StartTimer();
                quiet.StopTimer("too short");

                string text = File.ReadAllText(log);
                Assert.DoesNotContain("off took", text);
                Assert.DoesNotContain("too short", text);
                // Each PERF line has a padded elapsed count, then the StopTimer message with its
                // {0} filled in.
                Assert.Matches(@"PERF: +\d+ ms: on took \d+ ms", text);
            }
            finally
            {
                // Leaves PERF disabled whatever happened above, so other tests that share ErrorLog
                // see it off.
                ErrorLog.EnabledTypes.Remove(ErrorLogType.PERF);
                ErrorLog.LogFile = oldFile;
                File.Delete(log);
            }
        }

        [Fact]
        public void FileNamesLoseInvalidCharacters()
        {
            // The slash, which is not allowed in a file name, becomes the given replacement "_".
            Assert.Equal("getQuotes-ZC_1", Utilities.ReplaceInvalidFileNameChars("getQuotes-ZC/1", "_"));
        }

        [Fact]
        public void AgentStatusKeepsOneRowPerInstance()
        {
            TestDb.Clear();
            var db = new MySqlDbHelper(TestDb.Server, TestDb.Port, TestDb.Name, TestDb.User, TestDb.Password, "Reader A", "", "");
            int seconds = 90;
            // Seconds left comes from a delegate read at each update, so changing the local from
            // 90 to 30 changes what the second update stores.
            var status = new AgentStatus2(db, () => seconds, "Financials");
            Assert.True(status.UpdateStatus(true, "Reader Active", true));
            seconds = 30;
            Assert.True(status.UpdateStatus(false, "Feed failed", true));

            // Two updates for the same instance name and agent type leave one row, not two.
            Assert.Equal(1L, Convert.ToInt64(TestDb.Execute("SELECT COUNT(*) FROM `agent_status`")));
            // The expected "0|1|Feed failed|30" is ok=false and active=true from the second call,
            // plus the delegate's 30.
            Assert.Equal("0|1|Feed failed|30", TestDb.Execute("SELECT CONCAT_WS('|', `ok`, `active`, `message`, `secondsLeft`) FROM `agent_status` WHERE `instanceName` = 'Reader A' AND `agentType` = 'Financials'"));

            var down = new MySqlDbHelper(TestDb.Server, TestDb.Port, TestDb.Name, TestDb.User, "wrong", "Reader A", "", "");
            // A bad password makes UpdateStatus return false instead of throwing.
            Assert.False(new AgentStatus2(down, () => 0, "Financials").UpdateStatus(true, "x", true));
        }

        [Fact]
        public void SourceIdIsFoundOrAdded()
        {
            TestDb.Clear();
            var tracking = new SourceTracking(new MySqlDbHelper(TestDb.Server, TestDb.Port, TestDb.Name, TestDb.User, TestDb.Password, "Reader A", "", ""));
            // A repeated lookup with identical arguments returns the same ID. Changing only the
            // last argument (null to 7) adds a second row, which is why the count below is 2.
            int id = tracking.GetSourceId("Barchart", "Barchart", SourceTracking.SourceType.Financial, "https://example.invalid/api", null);
            Assert.Equal(id, tracking.GetSourceId("Barchart", "Barchart", SourceTracking.SourceType.Financial, "https://example.invalid/api", null));
            Assert.NotEqual(id, tracking.GetSourceId("Barchart", "Barchart", SourceTracking.SourceType.Financial, "https://example.invalid/api", 7));
            Assert.Equal(2L, Convert.ToInt64(TestDb.Execute("SELECT COUNT(*) FROM `data_source`")));
        }
    }
}
