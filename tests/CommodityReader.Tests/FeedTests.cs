/*
 * Drives FormMain through its real controls and checks what lands in the MariaDB tables, which
 * TestDb reads back. Open seeds Globals.instances with one Instance and starts a ReaderWindow on a
 * fresh data directory. It then waits until the form has either enabled its content-group list
 * (connected) or started timerTestDatabase (failed and retrying). Each test therefore begins after
 * the first connection attempt has settled. Controls are read and set through reader.Ui, and
 * private fields through ReaderWindow.Field. Message boxes are dismissed with reader.Answer, which
 * returns their text for the asserts.
 */
using System;
using System.Drawing;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Threading.Tasks;
using System.Windows.Forms;
using ReaderUtils;
using Telerik.WinControls.UI;
using Xunit;

namespace CommodityReader.Tests
{
    /// <summary>
    /// The window's database and feed jobs, driven through FormMain's controls against MariaDB
    /// and the market-data stand-in.
    /// </summary>
    public class FeedTests
    {
        /// <summary>
        /// The caller owns the returned window and disposes it with using.
        /// </summary>
        private static ReaderWindow Open(Instance instance, out FormMain form)
        {
            Globals.instances.Clear();
            Globals.instances.Add(instance);
            var reader = new ReaderWindow(ReaderWindow.NewDataDir());
            // If the form never appears or the wait fails, the window is disposed before the
            // exception is rethrown, so a failed start leaves nothing open.
            try
            {
                FormMain f = form = reader.Forms.Single();
                // Both outcomes count as settled: the combo box is enabled only after a successful
                // connection, and the retry timer runs after a failed one.
                reader.WaitFor(() => reader.Control<ComboBox>(f, "comboBoxContentGroup").Enabled || reader.Control<Timer>(f, "timerTestDatabase").Enabled);
                return reader;
            }
            catch
            {
                reader.Dispose();
                throw;
            }
        }

        /// <summary>
        /// The source ID the form resolved for itself, read from its private field.
        /// </summary>
        private static int SourceId(ReaderWindow reader, FormMain form) => reader.Ui(() => ReaderWindow.Field<int>(form, "dataSourceID"));

        /// <summary>
        /// The light is judged by one pixel of the status image. Callers compare ToArgb values
        /// because Color equality also compares how the color was named.
        /// </summary>
        private static Color Light(ReaderWindow reader, FormMain form) =>
            reader.Ui(() => ((Bitmap)reader.Control<PictureBox>(form, "pictureBoxDBStatus").Image).GetPixel(8, 8));

        /// <summary>
        /// hubId null is written as SQL NULL, and each symbol gets a stock row named
        /// "&lt;symbol&gt; name" under the new topic.
        /// </summary>
        private static uint AddTopic(int sourceId, string name, int? hubId = null, bool enabled = true, params string[] symbols)
        {
            // The insert and SELECT LAST_INSERT_ID() run in one Execute call, so its scalar result
            // is the new topic ID.
            uint id = Convert.ToUInt32(TestDb.Execute($"INSERT INTO `stock_topic` (`market`, `enabled`, `sourceID`, `hubID`, `broadcastName`) VALUES ('{name}', {(enabled ? 1 : 0)}, {sourceId}, {(hubId?.ToString() ?? "NULL")}, '{name}'); SELECT LAST_INSERT_ID();"));
            foreach (string symbol in symbols)
                TestDb.Execute($"INSERT INTO `stock` (`name`, `topicID`, `symbol`) VALUES ('{symbol} name', {id}, '{symbol}');");
            return id;
        }

        [Fact]
        public void TestConnectionTurnsTheLightAndLoadsContentGroups()
        {
            TestDb.Clear();
            // Hubs are inserted out of order; the combo box must list them sorted, with "Global"
            // among them.
            TestDb.Execute("INSERT INTO `sr_users_hub` (`hub_name`) VALUES ('Zulu'), ('Alpha');");
            using (var reader = Open(TestDb.Reader(), out FormMain form))
            {
                // A wrong password must turn the light red and start the retry timer.
                reader.Ui(() => reader.Control<TextBox>(form, "textBoxMysqlPassword").Text = "wrong");
                reader.Click(form, "radButtonTestDBConnect");
                Assert.Equal("Could not connect to database.", reader.Answer());
                Assert.Equal(Color.Red.ToArgb(), Light(reader, form).ToArgb());
                Assert.True(reader.Ui(() => reader.Control<Timer>(form, "timerTestDatabase").Enabled));

                reader.Ui(() => reader.Control<TextBox>(form, "textBoxMysqlPassword").Text = TestDb.Password);
                reader.Click(form, "radButtonTestDBConnect");
                Assert.Equal("Successful connection to database.", reader.Answer());
                Assert.Equal(Color.LimeGreen.ToArgb(), Light(reader, form).ToArgb());
                Assert.Equal(new[] { "Alpha", "Global", "Zulu" }, reader.Ui(() => reader.Control<ComboBox>(form, "comboBoxContentGroup").Items.Cast<string>().ToArray()));
                // Connecting also finds or adds the data_source row, and the form keeps its ID.
                Assert.Equal("Barchart", TestDb.Scalar($"SELECT `name` FROM `data_source` WHERE `ID` = {SourceId(reader, form)}"));
                // After connecting, the reader reports itself as inactive in agent_status.
                Assert.Equal("Reader Inactive", TestDb.Scalar("SELECT `message` FROM `agent_status` WHERE `instanceName` = 'Test Reader'"));
            }
        }

        [Fact]
        public void DatabaseRetriedWhileDown()
        {
            TestDb.Clear();
            // Nothing listens on this port yet, so the form's first connection fails.
            int port = StandIn.FreePort();
            using (var reader = Open(TestDb.Reader(port: port.ToString()), out FormMain form))
            {
                Assert.Equal(Color.Red.ToArgb(), Light(reader, form).ToArgb());
                // The database comes up at that port: a relay to MariaDB.
                var relay = new TcpListener(IPAddress.Loopback, port);
                relay.Start();
                // Relays every accepted connection to MariaDB by copying both streams in each
                // direction.
                Task.Run(async () =>
                {
                    while (true)
                    {
                        TcpClient client = await relay.AcceptTcpClientAsync();
                        var server = new TcpClient("127.0.0.1", int.Parse(TestDb.Port));
                        _ = client.GetStream().CopyToAsync(server.GetStream());
                        _ = server.GetStream().CopyToAsync(client.GetStream());
                    }
                });
                // The interval is shortened so a retry happens within the test's wait.
                reader.Ui(() => reader.Control<Timer>(form, "timerTestDatabase").Interval = 200);
                reader.WaitFor(() => reader.Control<ComboBox>(form, "comboBoxContentGroup").Enabled);
                Assert.Equal(Color.LimeGreen.ToArgb(), Light(reader, form).ToArgb());
                // After a successful retry the timer stops.
                Assert.False(reader.Ui(() => reader.Control<Timer>(form, "timerTestDatabase").Enabled));
                relay.Stop();
            }
        }

        [Fact]
        public void ApplyKeySetsUpTheDataAccessAndRefusesABlankKey()
        {
            TestDb.Clear();
            using (var reader = Open(TestDb.Reader(apiKey: "", enabled: true), out FormMain form))
            {
                // With a blank key the data access is not set up.
                Assert.False(reader.Ui(() => ReaderWindow.Field<bool>(form, "apiOK")));
                reader.Ui(() => reader.Control<TextBox>(form, "textApiKey").Text = StandIn.Key);
                reader.Click(form, "btnApplyApiKey");
                // The apply completes without blocking the click, so the test waits for apiOK to
                // turn true.
                reader.WaitFor(() => ReaderWindow.Field<bool>(form, "apiOK"));
                Assert.True(reader.Ui(() => reader.Control<RadButton>(form, "radButtonReadNow").Enabled));

                // A key of only whitespace counts as blank. It is refused with a message, and Read
                // Now is disabled again.
                reader.Ui(() => reader.Control<TextBox>(form, "textApiKey").Text = " ");
                reader.Click(form, "btnApplyApiKey");
                Assert.Equal("An API key is required in the Test Reader setup. Please provide a valid key.", reader.Answer());
                Assert.False(reader.Ui(() => reader.Control<RadButton>(form, "radButtonReadNow").Enabled));
            }
        }

        [Fact]
        public void ReadNowWritesQuotesAndDisplayTags()
        {
            TestDb.Clear();
            using (var reader = Open(TestDb.Reader(enabled: true), out FormMain form))
            {
                int source = SourceId(reader, form);
                // KCK27 and ZC*1 are symbols the quote source knows; the QQ symbols are not.
                AddTopic(source, "Softs", null, true, "KCK27", "ZC*1", "QQH27", "QQ*1");
                AddTopic(source, "Off", null, false, "LEZ27");
                // The known price 7 shows which rows the read left untouched.
                TestDb.Execute("UPDATE `stock` SET `price` = 7 WHERE `symbol` LIKE 'QQ%'");
                reader.WaitFor(() => reader.Control<RadButton>(form, "radButtonReadNow").Enabled);
                reader.Click(form, "radButtonReadNow");
                reader.WaitFor(() => reader.Control<TextBox>(form, "textBoxStatus").Text.EndsWith("Feed read successfully."));

                string front = StandIn.Front("ZC");
                // The empty last argument to CONCAT_WS adds a trailing separator. The expected
                // value therefore carries the feed symbol, then the price, then a final "|".
                Assert.Equal("KCK27|348.9|", TestDb.Scalar("SELECT CONCAT_WS('|', `datafeedChar`, `price`, '') FROM `stock` WHERE `symbol` = 'KCK27'"));
                // A "*1" symbol is stored with the front contract the quote source reports for its
                // root.
                Assert.Equal(front, TestDb.Scalar("SELECT `datafeedChar` FROM `stock` WHERE `symbol` = 'ZC*1'"));
                // The stored time is converted to UTC and shifted back six hours before being
                // compared.
                Assert.Equal("2026-12-11 13:15:00", Convert.ToDateTime(TestDb.Execute("SELECT `lastTrade` FROM `stock` WHERE `symbol` = 'KCK27'")).ToUniversalTime().AddHours(-6).ToString("yyyy-MM-dd HH:mm:ss"));
                // Four display tags, sorted by key, are written for each quoted stock.
                Assert.Equal("displayChange=0.50,displayDate=May 2027,displayPrice=348.90,displaySymbol=KCK27",
                    TestDb.Scalar("SELECT GROUP_CONCAT(CONCAT(t.`key`, '=', t.`value`) ORDER BY t.`key`) FROM `stock_tag` t JOIN `stock` s ON s.`ID` = t.`stockID` WHERE s.`symbol` = 'KCK27'"));
                Assert.Equal("4", TestDb.Scalar("SELECT COUNT(*) FROM `stock_tag` t JOIN `stock` s ON s.`ID` = t.`stockID` WHERE s.`symbol` = 'ZC*1'"));
                // Unknown symbols are skipped, and the disabled topic is not read.
                Assert.Equal("7,7", TestDb.Scalar("SELECT GROUP_CONCAT(`price`) FROM `stock` WHERE `symbol` LIKE 'QQ%'"));
                Assert.Equal("0", TestDb.Scalar("SELECT COUNT(*) FROM `stock_tag` t JOIN `stock` s ON s.`ID` = t.`stockID` WHERE s.`symbol` IN ('QQH27', 'QQ*1', 'LEZ27')"));
                Assert.Equal("Feed read successfully.", TestDb.Scalar("SELECT `message` FROM `agent_status` WHERE `instanceName` = 'Test Reader'"));
                Assert.Equal("2:00", reader.Ui(() => reader.Control<TextBox>(form, "textBoxClock").Text));

                // The next read updates the tags it inserted before.
                TestDb.Execute("UPDATE `stock_tag` SET `value` = 'stale'");
                reader.Ui(() => reader.Control<TextBox>(form, "textBoxStatus").Text = "");
                reader.Click(form, "radButtonReadNow");
                reader.WaitFor(() => reader.Control<TextBox>(form, "textBoxStatus").Text.EndsWith("Feed read successfully."));
                // Two quoted stocks with four tags each give 8 rows, and none is still "stale".
                // The second read updated the existing tags rather than adding new ones.
                Assert.Equal("8|0", TestDb.Scalar("SELECT CONCAT_WS('|', COUNT(*), SUM(`value` = 'stale')) FROM `stock_tag`"));
            }
        }

        [Fact]
        public void CountdownReadsAndReportsFailures()
        {
            TestDb.Clear();
            using (var reader = Open(TestDb.Reader(enabled: true), out FormMain form))
            {
                // ZCZ29 has not traded: the stand-in's blank trade time fails to parse.
                AddTopic(SourceId(reader, form), "Far", null, true, "ZCZ29");
                var status = reader.Control<TextBox>(form, "textBoxStatus");
                // Setting the interval to 1 lets the countdown trigger a read without pressing
                // Read Now.
                reader.Ui(() => reader.Control<NumericUpDown>(form, "numericUpDownDatafeedInterval").Value = 1);
                reader.WaitFor(() => status.Text.EndsWith("Failed parsing the api result in GetQuotesAsync."));
                // The failed read is stored with ok=0 and active=1.
                Assert.Equal("0|1|Failed parsing the api result in GetQuotesAsync.", TestDb.Scalar("SELECT CONCAT_WS('|', `ok`, `active`, `message`) FROM `agent_status` WHERE `instanceName` = 'Test Reader'"));

                // The next countdown read now fails at the connection step.
                reader.Ui(() => reader.Control<TextBox>(form, "textBoxMysqlPassword").Text = "wrong");
                reader.WaitFor(() => status.Text.EndsWith("Failed to connect to the database. Work cannot be done."));
            }
        }

        [Fact]
        public void PlayPauseTogglesTheReader()
        {
            TestDb.Clear();
            using (var reader = Open(TestDb.Reader(), out FormMain form))
            {
                reader.Click(form, "radButtonPlayPause");
                reader.WaitFor(() => reader.Control<Timer>(form, "timerDatafeed").Enabled);
                // The button shows a different image while running.
                Assert.Equal(3, reader.Ui(() => reader.Control<RadButton>(form, "radButtonPlayPause").ImageIndex));
                Assert.Equal("1|Reader Active", TestDb.Scalar("SELECT CONCAT_WS('|', `active`, `message`) FROM `agent_status` WHERE `instanceName` = 'Test Reader'"));

                reader.Click(form, "radButtonPlayPause");
                reader.WaitFor(() => !reader.Control<Timer>(form, "timerDatafeed").Enabled);
                Assert.Equal("0|Reader Inactive", TestDb.Scalar("SELECT CONCAT_WS('|', `active`, `message`) FROM `agent_status` WHERE `instanceName` = 'Test Reader'"));
            }

            // The second window has no API key, so Play must refuse to start.
            using (var reader = Open(TestDb.Reader(apiKey: ""), out FormMain form))
            {
                reader.Ui(() => reader.Control<RadPageView>(form, "radPageViewMain").SelectedPage = reader.Control<RadPageViewPage>(form, "radPageRun"));
                reader.Click(form, "radButtonPlayPause");
                Assert.Equal("An API key is required in the Test Reader setup. Please provide and Apply a valid key.", reader.Answer());
                // Refusing also moves the page view back to the Setup page.
                Assert.Equal("Setup", reader.Ui(() => reader.Control<RadPageView>(form, "radPageViewMain").SelectedPage.Text));
            }
        }
    }
}
