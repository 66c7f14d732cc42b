using System;
using System.IO;
using System.Windows.Forms;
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
  /// Opens the windows and ends the message loop when the last one has closed.
  /// </summary>
  public class ReaderContext : ApplicationContext
  {
    private int openForms;

    public ReaderContext()
    {
      // Without a saved instance, one window starts with the defaults the form holds.
      if (Globals.instances.Count == 0)
        using (var defaults = new FormMain())
          Globals.instances.Add(defaults.GetInstance());

      foreach (Instance instance in Globals.instances)
      {
        var form = new FormMain();
        form.Settings(instance);
        form.FormClosed += (sender, e) => { if (--openForms == 0) ExitThread(); };
        openForms++;
        form.Show();
      }
      Globals.instances.Clear();
    }
  }
}
