/*
 * Checks that a start with a fresh data directory and no instances opens exactly one main window
 * with the expected pages and default settings.
 */
using System.Linq;
using System.Windows.Forms;
using ReaderUtils;
using Telerik.WinControls.UI;
using Xunit;

namespace CommodityReader.Tests
{
    public class WindowTests
    {
        [Fact]
        public void StartOpensOneDefaultWindowWithItsPages()
        {
            // The instance list is static, so earlier tests could leave entries that this start
            // would also open.
            Globals.instances.Clear();
            using (var reader = new ReaderWindow(ReaderWindow.NewDataDir()))
            {
                FormMain form = reader.Forms.Single();
                var pages = reader.Control<RadPageView>(form, "radPageViewMain");
                // Controls belong to the UI thread, so their properties are read through
                // reader.Ui.
                Assert.Equal(new[] { "Run", "Setup", "Commodities" }, reader.Ui(() => pages.TabPages.Cast<TabPage>().Select(p => p.Text).ToArray()));
                // Without an API key the window sends the user to Setup.
                reader.WaitFor(() => pages.SelectedPage.Text == "Setup");
                Assert.Equal("superticker", reader.Ui(() => reader.Control<TextBox>(form, "textBoxMysqlDatabase").Text));
                Assert.Equal("120", reader.Ui(() => reader.Control<NumericUpDown>(form, "numericUpDownDatafeedInterval").Value.ToString()));
            }
        }
    }
}
