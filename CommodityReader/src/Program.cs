using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using System.Xml.Serialization;
using ReaderUtils;

namespace CommodityReader
{
  public static class Program
  {
    /// <summary>
    /// Starts one reader window per saved instance. The first argument, when given, is the data
    /// folder; otherwise it is CommodityReader under the user's local application data.
    /// </summary>
    [STAThread]
    public static void Main(string[] args)
    {
      Globals.dataDir = args.Length > 0 ? args[0]
        : Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData), "CommodityReader");
      Directory.CreateDirectory(Globals.dataDir);
      Application.EnableVisualStyles();
      Application.Run(new ReaderContext());
    }
  }

  /// <summary>
  /// Opens a window per instance kept in instances.xml under Globals.dataDir, offers Exit on a
  /// tray icon, and when the last window has closed keeps the instances handed back at exit.
  /// </summary>
  public class ReaderContext : ApplicationContext
  {
    private static readonly XmlSerializer serializer = new XmlSerializer(typeof(List<Instance>));
    private readonly NotifyIcon trayIcon = new NotifyIcon { Text = "Commodity Reader", ContextMenuStrip = new ContextMenuStrip() };
    private int openForms;

    private static string SettingsFile => Path.Combine(Globals.dataDir, "instances.xml");

    public ReaderContext()
    {
      if (File.Exists(SettingsFile))
        using (var reader = File.OpenRead(SettingsFile))
          Globals.instances = (List<Instance>)serializer.Deserialize(reader);

      // Without a saved instance, one window starts with the defaults the form holds.
      if (Globals.instances.Count == 0)
        using (var defaults = new FormMain())
          Globals.instances.Add(defaults.GetInstance());

      foreach (Instance instance in Globals.instances)
      {
        var form = new FormMain();
        form.Settings(instance);
        form.FormClosed += FormClosed;
        openForms++;
        form.Show();
        trayIcon.Icon = form.Icon;
      }
      Globals.instances.Clear();

      trayIcon.ContextMenuStrip.Items.Add("Exit", null, (sender, e) => Exit());
      trayIcon.Visible = true;
    }

    /// <summary>
    /// Closes every window without asking; each hands its instance back into Globals.instances.
    /// </summary>
    private void Exit()
    {
      Globals.exit = true;
      foreach (FormMain form in Application.OpenForms.OfType<FormMain>().ToArray())
        form.Close();
    }

    private void FormClosed(object sender, FormClosedEventArgs e)
    {
      if (--openForms > 0)
        return;
      using (var writer = File.Create(SettingsFile))
        serializer.Serialize(writer, Globals.instances);
      trayIcon.Dispose();
      ExitThread();
    }
  }
}
