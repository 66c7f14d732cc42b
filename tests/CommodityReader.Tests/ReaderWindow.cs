using System;
using System.Collections.Concurrent;
using System.Diagnostics;
using System.Drawing;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Threading;
using System.Windows.Forms;
using ReaderUtils;
using Xunit;

namespace CommodityReader.Tests
{
    /// <summary>
    /// Runs the program's own start (ReaderContext) on the test run's UI thread, and lets a test
    /// reach the windows' controls, wait for their work and answer their message boxes.
    /// </summary>
    internal sealed class ReaderWindow : IDisposable
    {
        private static readonly BlockingCollection<Action> starts = new BlockingCollection<Action>();
        private static Control anchor;
        private readonly ManualResetEventSlim ended = new ManualResetEventSlim();
        public ReaderContext Context { get; private set; }
        public bool Ended => ended.IsSet;

        /// <summary>
        /// One UI thread runs every test's start in turn: Mono posts the message that ends a
        /// message loop to the thread that made the first window.
        /// </summary>
        static ReaderWindow()
        {
            var thread = new Thread(() =>
            {
                anchor = new Control();
                anchor.CreateControl();
                foreach (Action start in starts.GetConsumingEnumerable())
                    start();
            }) { IsBackground = true };
            thread.SetApartmentState(ApartmentState.STA);
            thread.Start();
        }

        public ReaderWindow(string dataDir)
        {
            StandIn.Start();
            Globals.dataDir = dataDir;
            Globals.exit = false;
            var started = new ManualResetEventSlim();
            starts.Add(() =>
            {
                Context = new ReaderContext();
                started.Set();
                Application.Run(Context);
                ended.Set();
            });
            Assert.True(started.Wait(TimeSpan.FromSeconds(30)), "The UI thread did not start the program.");
        }

        public T Ui<T>(Func<T> action) => (T)anchor.Invoke(action);

        public void Ui(Action action) => anchor.Invoke(action);

        /// <summary>Runs on the UI thread without waiting, so a handler may open a message box.</summary>
        public void Post(Action action) => anchor.BeginInvoke(action);

        /// <summary>Waits until the button is enabled, shows its page, as a user would, and clicks it.</summary>
        public void Click(FormMain form, string button)
        {
            WaitFor(() => Control<Button>(form, button).Enabled);
            Post(() => ShowPage(Control<Button>(form, button)).PerformClick());
        }

        private static T ShowPage<T>(T control) where T : Control
        {
            for (Control parent = control; parent != null; parent = parent.Parent)
                if (parent is TabPage page)
                    ((TabControl)page.Parent).SelectedTab = page;
            return control;
        }

        /// <summary>Clicks the middle of a control with the mouse, through the X display.</summary>
        public void MouseClick(Control control)
        {
            Point middle = Ui(() => ShowPage(control).PointToScreen(new Point(control.Width / 2, control.Height / 2)));
            Thread.Sleep(200);
            using (Process xdotool = Process.Start("xdotool", $"mousemove {middle.X} {middle.Y} click 1"))
                xdotool.WaitForExit();
        }

        public FormMain[] Forms => Ui(() => Application.OpenForms.OfType<FormMain>().ToArray());

        public static T Field<T>(object owner, string name) =>
            (T)owner.GetType().GetField(name, BindingFlags.Instance | BindingFlags.NonPublic | BindingFlags.Public).GetValue(owner);

        public T Control<T>(FormMain form, string name) => Field<T>(form, name);

        /// <summary>Waits until the condition, checked on the UI thread, holds.</summary>
        public void WaitFor(Func<bool> condition, int seconds = 20)
        {
            DateTime end = DateTime.Now.AddSeconds(seconds);
            while (!Ui(condition))
            {
                Assert.True(DateTime.Now < end, "Timed out waiting for the window.");
                Thread.Sleep(50);
            }
        }

        /// <summary>Waits for a message box, answers it and returns its text.</summary>
        public string Answer(DialogResult result = DialogResult.OK, int seconds = 20)
        {
            Form box = null;
            WaitFor(() => (box = Application.OpenForms.Cast<Form>().FirstOrDefault(f => f.GetType().Name == "MessageBoxForm")) != null, seconds);
            string text = Ui(() =>
            {
                box.DialogResult = result;
                return Field<string>(box, "msgbox_text");
            });
            // The box leaves the open forms before its modal loop ends. Once a call runs outside
            // any ShowDialog, that loop has ended and the handler that showed the box has gone on.
            WaitFor(() => !Application.OpenForms.Cast<Form>().Contains(box)
                && !new StackTrace().GetFrames().Any(frame => frame.GetMethod()?.Name == "ShowDialog"));
            return text;
        }

        /// <summary>Exits the way the program does, or closes what is left.</summary>
        public void Dispose()
        {
            if (!ended.IsSet)
            {
                Globals.exit = true;
                Ui(() => { foreach (var form in Application.OpenForms.OfType<Form>().ToArray()) form.Close(); });
            }
            Assert.True(ended.Wait(TimeSpan.FromSeconds(20)), "The windows did not close.");
            Globals.exit = false;
        }

        public static string NewDataDir()
        {
            string dir = Path.Combine(Path.GetTempPath(), "reader-" + Guid.NewGuid().ToString("N"));
            Directory.CreateDirectory(dir);
            return dir;
        }
    }
}
