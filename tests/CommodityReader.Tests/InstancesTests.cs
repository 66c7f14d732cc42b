/*
 * Checks what survives an exit and the next start, and filling in database details from a Flow
 * URL. Start seeds Globals.instances and opens a ReaderWindow on a given data directory. It then
 * waits until every FormMain has either connected or started its retry timer. Exit clicks the
 * first tray-menu item and polls for up to 20 seconds for the program to end. Calling Start again
 * with no instances on the same data directory must rebuild the forms from the instances.xml
 * written at exit. The Flow test serves preferences files from a python3 http.server child
 * process.
 */
using System;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Threading;
using System.Windows.Forms;
using ReaderUtils;
using Xunit;

namespace CommodityReader.Tests
{
    /// <summary>
    /// Instances kept across an exit and the next start, and database details from the Flow URL.
    /// </summary>
    public class InstancesTests
    {
        /// <summary>
        /// Every instance gets the same flowURL, which Describe then checks survives the restart.
        /// </summary>
        private static Instance Reader(string name, int interval, string apiKey, string port = TestDb.Port) =>
            TestDb.Reader(name, interval, apiKey, port, flowURL: "127.0.0.1:1/flow");

        /// <summary>
        /// Joins the saved fields with "|" so a whole instance compares as one string.
        /// </summary>
        private static string Describe(Instance i) =>
            $"{i.name}|{i.MySQLServer}|{i.MySQLPort}|{i.DatabaseName}|{i.MySQLUserid}|{i.clockInterval}|{i.enabled}|{i.flowURL}|{i.contentGroup}|{i.ApiKey}";

        private static ReaderWindow Start(string dataDir, params Instance[] instances)
        {
            Globals.instances.Clear();
            Globals.instances.AddRange(instances);
            var reader = new ReaderWindow(dataDir);
            // Each form either sets dbOK or starts its retry timer, so this waits for every form's
            // first connection attempt.
            reader.WaitFor(() => Application.OpenForms.OfType<FormMain>().All(f => ReaderWindow.Field<bool>(f, "dbOK") || ReaderWindow.Field<System.Windows.Forms.Timer>(f, "timerTestDatabase").Enabled));
            return reader;
        }

        private static void Exit(ReaderWindow reader)
        {
            // Post queues the click on the window's context, here the tray icon's first menu item.
            reader.Post(() => ReaderWindow.Field<NotifyIcon>(reader.Context, "trayIcon").ContextMenuStrip.Items[0].PerformClick());
            DateTime end = DateTime.Now.AddSeconds(20);
            while (!reader.Ended && DateTime.Now < end)
                Thread.Sleep(50);
            Assert.True(reader.Ended, "Exit did not end the program.");
        }

        [Fact]
        public void ExitKeepsEveryWindowsSettingsForTheNextStart()
        {
            string dataDir = ReaderWindow.NewDataDir();
            using (var reader = Start(dataDir, Reader("Reader A", 90, StandIn.Key), Reader("Reader B", 45, "second-key")))
            {
                FormMain a = reader.Forms.Single(f => f.Text == "Reader A");
                reader.Ui(() =>
                {
                    // These edits are made just before exit; they must appear in the saved
                    // settings.
                    reader.Control<TextBox>(a, "textBoxInstance").Text = "Reader A2";
                    reader.Control<NumericUpDown>(a, "numericUpDownDatafeedInterval").Value = 75;
                });
                Exit(reader);
            }
            Assert.True(File.Exists(Path.Combine(dataDir, "instances.xml")));

            using (var reader = Start(dataDir))
            {
                // Sorted so the check does not depend on the order of the forms.
                Assert.Equal(new[]
                {
                    $"Reader A2|{TestDb.Server}|{TestDb.Port}|{TestDb.Name}|{TestDb.User}|75|False|127.0.0.1:1/flow|Global|{StandIn.Key}",
                    $"Reader B|{TestDb.Server}|{TestDb.Port}|{TestDb.Name}|{TestDb.User}|45|False|127.0.0.1:1/flow|Global|second-key"
                }, reader.Ui(() => reader.Forms.Select(f => Describe(f.GetInstance())).OrderBy(s => s).ToArray()));
                // The saved interval of 75 is shown as 1:15, that is 1 minute 15 seconds.
                Assert.Equal("1:15", reader.Ui(() => reader.Control<TextBox>(reader.Forms.Single(f => f.Text == "Reader A2"), "textBoxClock").Text));
            }
        }

        [Fact]
        public void DeletedInstanceIsNotKeptAndExitWorksWithTheDatabaseDown()
        {
            string dataDir = ReaderWindow.NewDataDir();
            // Kept points at a port where nothing listens, so its database is down when exiting.
            using (var reader = Start(dataDir, Reader("Kept", 90, StandIn.Key, StandIn.FreePort().ToString()), Reader("Deleted", 45, StandIn.Key)))
            {
                FormMain deleted = reader.Forms.Single(f => f.Text == "Deleted");
                reader.Post(() => deleted.Close());
                // Answering No keeps the form, and both windows remain.
                Assert.Equal("Are you sure you want to delete this instance?", reader.Answer(DialogResult.No));
                Assert.Equal(2, reader.Forms.Length);
                reader.Post(() => deleted.Close());
                Assert.Equal("Are you sure you want to delete this instance?", reader.Answer(DialogResult.Yes));
                reader.WaitFor(() => reader.Forms.Length == 1);
                Exit(reader);
            }

            // Only the instance left undeleted is restored.
            using (var reader = Start(dataDir))
                Assert.Equal(new[] { "Kept" }, reader.Forms.Select(f => f.Text));
        }

        [Fact]
        public void GetDbInfoFillsTheDatabaseFromTheFlowPreferences()
        {
            // The stand-in's preferences file, and a copy without DBPort, served as the stand-in is.
            string root = AppDomain.CurrentDomain.BaseDirectory;
            // Walks up from the test binaries until a directory holding stubs/FlowServer is found.
            while (!Directory.Exists(Path.Combine(root, "stubs", "FlowServer")))
                root = Path.GetDirectoryName(root.TrimEnd(Path.DirectorySeparatorChar));
            string shipped = File.ReadAllText(Path.Combine(root, "stubs", "FlowServer", "chameleon", "preferences.xml"));
            string served = ReaderWindow.NewDataDir();
            Directory.CreateDirectory(Path.Combine(served, "full"));
            Directory.CreateDirectory(Path.Combine(served, "noport"));
            File.WriteAllText(Path.Combine(served, "full", "preferences.xml"), shipped);
            // The second copy drops every line mentioning DBPort.
            File.WriteAllText(Path.Combine(served, "noport", "preferences.xml"), string.Join("\n", shipped.Split('\n').Where(l => !l.Contains("DBPort"))));
            int port = StandIn.FreePort();
            using (Process flow = Process.Start(new ProcessStartInfo("python3", $"-m http.server {port} --bind 127.0.0.1 --directory {served}") { UseShellExecute = false, RedirectStandardError = true, RedirectStandardOutput = true }))
            using (var reader = Start(ReaderWindow.NewDataDir(), Reader("Flow", 90, StandIn.Key)))
            {
                try
                {
                    // Waits up to 100 × 100 ms for the server to accept connections.
                    for (int i = 0; i < 100 && !Listening(port); i++)
                        Thread.Sleep(100);
                    FormMain form = reader.Forms.Single();
                    TextBox Box(string name) => reader.Control<TextBox>(form, name);

                    reader.Ui(() => Box("textBoxFlowURL").Text = "");
                    reader.Click(form, "radButtonGetDBInfo");
                    Assert.Equal("Please enter a Flow URL", reader.Answer());
                    // Nothing is served at this path, so no attributes can be read.
                    reader.Ui(() => Box("textBoxFlowURL").Text = $"127.0.0.1:{port}/nothing");
                    reader.Click(form, "radButtonGetDBInfo");
                    Assert.Equal("Couldn't get attributes from that url", reader.Answer());

                    reader.Ui(() => Box("textBoxFlowURL").Text = $"127.0.0.1:{port}/full");
                    reader.Click(form, "radButtonGetDBInfo");
                    Assert.Equal("Successful connection to database.", reader.Answer());
                    Assert.Equal("127.0.0.1|superticker|3306", reader.Ui(() => $"{Box("textBoxMysqlServer").Text}|{Box("textBoxMysqlDatabase").Text}|{Box("textBoxMySqlPort").Text}"));
                    // After a successful fetch the URL is stored on the instance.
                    Assert.Equal($"127.0.0.1:{port}/full", reader.Ui(() => form.GetInstance().flowURL));

                    // Without a DBPort the port stays as it was, here one where nothing listens.
                    reader.Ui(() => { Box("textBoxMySqlPort").Text = StandIn.FreePort().ToString(); Box("textBoxFlowURL").Text = $"127.0.0.1:{port}/noport"; });
                    string before = reader.Ui(() => Box("textBoxMySqlPort").Text);
                    reader.Click(form, "radButtonGetDBInfo");
                    Assert.Equal("Could not connect to database.", reader.Answer());
                    // The port field keeps its earlier value.
                    Assert.Equal(before, reader.Ui(() => Box("textBoxMySqlPort").Text));
                }
                finally
                {
                    // Stops the server even when an assert above fails.
                    flow.Kill();
                }
            }
        }

        /// <summary>
        /// A completed connection means a server is listening; SocketException means none is.
        /// </summary>
        private static bool Listening(int port)
        {
            try
            {
                using (new TcpClient("127.0.0.1", port))
                    return true;
            }
            catch (SocketException)
            {
                return false;
            }
        }
    }
}
