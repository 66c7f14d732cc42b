/*
 * Drives FormMain through ReaderWindow against a test database that is cleared for each test. The
 * constructor seeds a hub named Alpha, a Barchart data source, a topic with no hub holding two
 * stocks, and an Alpha topic holding one stock. Open points Globals.instances at the test reader
 * and waits for the topic list to load before a test touches the form. Control reads and writes go
 * through reader.Ui, and actions go through Click, MouseClick or Post. WaitFor holds a test until
 * the form shows the expected state, and reader.Answer returns the text of the message box that
 * was shown.
 */
using System;
using System.Linq;
using System.Reflection;
using System.Windows.Forms;
using FinanceLib;
using ReaderUtils;
using Telerik.WinControls.UI;
using Xunit;

namespace CommodityReader.Tests
{
    /// <summary>
    /// The Commodities tab: content groups, topics, symbol lookup, adding and removing symbols.
    /// </summary>
    public class CommoditiesTests
    {
        /// <summary>
        /// Row IDs of the seeded hub and data source, used in topic inserts and in expected values.
        /// </summary>
        private readonly int hubId, sourceId;
        /// <summary>
        /// IDs of the topic with no hub and of the Alpha topic; tests check enabled flags and row
        /// counts by these IDs.
        /// </summary>
        private readonly uint globalTopic, hubTopic;

        public CommoditiesTests()
        {
            // Each test starts from an empty database, so the IDs, counts and orders asserted
            // below are exact.
            TestDb.Clear();
            // LAST_INSERT_ID in the same batch returns the ID of the row just inserted.
            hubId = Convert.ToInt32(TestDb.Execute("INSERT INTO `sr_users_hub` (`hub_name`) VALUES ('Alpha'); SELECT LAST_INSERT_ID();"));
            sourceId = Convert.ToInt32(TestDb.Execute("INSERT INTO `data_source` (`name`, `provider`, `type`) VALUES ('Barchart', 'Barchart', 'Financial'); SELECT LAST_INSERT_ID();"));
            // Passing the text NULL as the hub makes a topic with no hub. It is listed before any
            // content group is chosen, while the Alpha topic appears only once Alpha is selected.
            globalTopic = Topic("Grains", "NULL", "'ZCH27', 'Corn Mar 27'", "'ZSF27', 'Beans Jan 27'");
            hubTopic = Topic("Alpha Softs", hubId.ToString(), "'KCH27', 'Coffee Mar 27'");
        }

        /// <summary>
        /// Builds the SQL by interpolation. The hub goes in unquoted so it can be NULL or a number,
        /// and each stock string must already be a quoted symbol and name pair, as in 'ZCH27',
        /// 'Corn Mar 27', to which the topic ID is appended in the VALUES list.
        /// </summary>
        private uint Topic(string name, string hub, params string[] stocks)
        {
            uint id = Convert.ToUInt32(TestDb.Execute($"INSERT INTO `stock_topic` (`market`, `enabled`, `sourceID`, `hubID`, `broadcastName`) VALUES ('{name}', 1, {sourceId}, {hub}, '{name}'); SELECT LAST_INSERT_ID();"));
            foreach (string stock in stocks)
                TestDb.Execute($"INSERT INTO `stock` (`symbol`, `name`, `topicID`) VALUES ({stock}, {id});");
            return id;
        }

        private static ReaderWindow Open(out FormMain form)
        {
            // Globals.instances is static, so it is cleared first to leave only the test reader in
            // it.
            Globals.instances.Clear();
            Globals.instances.Add(TestDb.Reader());
            var reader = new ReaderWindow(ReaderWindow.NewDataDir());
            FormMain f = form = reader.Forms.Single();
            // Tests start only after the form's first load has filled the topic list.
            reader.WaitFor(() => reader.Control<RadDropDownList>(f, "radListTopics").Items.Count > 0);
            return reader;
        }

        private static string[] Topics(ReaderWindow reader, FormMain form) =>
            reader.Ui(() => reader.Control<RadDropDownList>(form, "radListTopics").Items.Cast<RadListDataItem>().Select(i => i.Text).ToArray());

        private static void Choose(ReaderWindow reader, FormMain form, string topic)
        {
            reader.Ui(() =>
            {
                var list = reader.Control<RadDropDownList>(form, "radListTopics");
                // FindIndex gives -1 when no item has that text.
                list.SelectedIndex = list.Items.Cast<RadListDataItem>().ToList().FindIndex(i => i.Text == topic);
            });
        }

        private static string[] GridSymbols(ReaderWindow reader, FormMain form) => reader.Ui(() =>
        {
            var grid = reader.Control<RadGridView>(form, "gridSymbols");
            // Reads the symbol cell of every row, in the grid's current order.
            return Enumerable.Range(0, grid.RowCount).Select(i => grid.Rows[i].Cells["symbol"].Value.ToString()).ToArray();
        });

        /// <summary>
        /// Calls a protected Control method such as OnMouseUp through reflection, so a test can
        /// raise mouse and key events that have no public trigger.
        /// </summary>
        private static void Raise(Control control, string method, EventArgs e) =>
            typeof(Control).GetMethod(method, BindingFlags.Instance | BindingFlags.NonPublic).Invoke(control, new object[] { e });

        [Fact]
        public void ContentGroupsListTheirTopicsAndNewTopicsAreAdded()
        {
            using (var reader = Open(out FormMain form))
            {
                // Before a group is chosen, only the topic with no hub is listed. Choosing Alpha
                // replaces the list with that hub's topic.
                Assert.Equal(new[] { "Grains" }, Topics(reader, form));
                reader.Ui(() => reader.Control<ComboBox>(form, "comboBoxContentGroup").SelectedItem = "Alpha");
                reader.WaitFor(() => Topics(reader, form).SequenceEqual(new[] { "Alpha Softs" }));

                reader.Click(form, "btnNewTopic");
                reader.WaitFor(() => reader.Control<TextBox>(form, "textTopicName").Visible);
                reader.Click(form, "btnSaveTopic");
                // Saving an empty name shows this message instead of inserting a topic.
                Assert.Equal("Topic cannot be blank. Please provide a name.", reader.Answer());

                // The name is trimmed, so " Meats " is saved and listed as Meats, added after the
                // existing topic and selected.
                reader.Ui(() => reader.Control<TextBox>(form, "textTopicName").Text = " Meats ");
                reader.Click(form, "btnSaveTopic");
                reader.WaitFor(() => reader.Control<RadDropDownList>(form, "radListTopics").Visible);
                Assert.Equal(new[] { "Alpha Softs", "Meats" }, Topics(reader, form));
                Assert.Equal("Meats", reader.Ui(() => reader.Control<RadDropDownList>(form, "radListTopics").Text));
                // The new topic is enabled and takes the Barchart source and the selected hub, and
                // its broadcastName repeats the market name.
                Assert.Equal($"1|{sourceId}|{hubId}|Meats", TestDb.Scalar("SELECT CONCAT_WS('|', `enabled`, `sourceID`, `hubID`, `broadcastName`) FROM `stock_topic` WHERE `market` = 'Meats'"));

                reader.Click(form, "btnNewTopic");
                reader.WaitFor(() => reader.Control<TextBox>(form, "textTopicName").Visible);
                // Cancel hides the name box and shows the New Topic button again.
                reader.Click(form, "btnCancelNewTopic");
                reader.WaitFor(() => reader.Control<RadButton>(form, "btnNewTopic").Visible);
                Assert.False(reader.Ui(() => reader.Control<TextBox>(form, "textTopicName").Visible));
            }
        }

        [Fact]
        public void TopicShowsItsSymbolsAndSavesItsEnablement()
        {
            using (var reader = Open(out FormMain form))
            {
                Choose(reader, form, "Grains");
                reader.WaitFor(() => GridSymbols(reader, form).Length == 2);
                // The grid shows ZSF27 before ZCH27, the reverse of insertion order, and the count
                // label reads "(2)".
                Assert.Equal(new[] { "ZSF27", "ZCH27" }, GridSymbols(reader, form));
                Assert.Equal("(2)", reader.Ui(() => reader.Control<Label>(form, "labelSymbolCount").Text));

                var check = reader.Control<CheckBox>(form, "chkTopicEnabled");
                Assert.True(reader.Ui(() => check.Checked));
                // Each click writes the enabled flag straight to the selected topic's row, while
                // the Alpha topic's flag stays 1.
                reader.MouseClick(check);
                reader.WaitFor(() => TestDb.Scalar($"SELECT `enabled` + 0 FROM `stock_topic` WHERE `ID` = {globalTopic}") == "0");
                reader.MouseClick(check);
                reader.WaitFor(() => TestDb.Scalar($"SELECT `enabled` + 0 FROM `stock_topic` WHERE `ID` = {globalTopic}") == "1");
                Assert.Equal("1", TestDb.Scalar($"SELECT `enabled` + 0 FROM `stock_topic` WHERE `ID` = {hubTopic}"));

                reader.Ui(() => reader.Control<ComboBox>(form, "comboBoxContentGroup").SelectedItem = "Alpha");
                // Switching to Alpha empties the grid and leaves the enable box unchecked.
                reader.WaitFor(() => Topics(reader, form).SequenceEqual(new[] { "Alpha Softs" }) && GridSymbols(reader, form).Length == 0);
                Assert.False(reader.Ui(() => check.Checked));
            }
        }

        [Fact]
        public void TypingASymbolShowsItsContractMonthAndName()
        {
            using (var reader = Open(out FormMain form))
            {
                var box = reader.Control<RadTextBox>(form, "textBoxSymbolAdd");
                var label = reader.Control<Label>(form, "labelSymbolName");
                reader.Ui(() => box.Text = "KCK27");
                // A full contract shows its month and name: K gives May.
                reader.WaitFor(() => label.Text == "May Coffee");

                // Two letters ask for the front month.
                reader.Ui(() => box.Text = "ZC");
                // The expected label is built from the current front contract, so it follows
                // whichever month is in front at run time. The box text is rewritten to ZC*1.
                string front = FuturesUtil.GetContractMonth(StandIn.Front("ZC"), FuturesUtil.MonthNameStyle.Abbreviation) + " Corn";
                reader.WaitFor(() => label.Text == front);
                Assert.Equal("ZC*1", reader.Ui(() => box.Text));
            }
        }

        [Fact]
        public void AddSymbolInsertsTheStockWithItsTagsAndSelectsIt()
        {
            using (var reader = Open(out FormMain form))
            {
                Choose(reader, form, "Grains");
                reader.WaitFor(() => GridSymbols(reader, form).Length == 2);
                var box = reader.Control<RadTextBox>(form, "textBoxSymbolAdd");

                reader.Click(form, "btnAddSymbol");
                // An empty box and an unknown symbol each show a message and add nothing.
                Assert.Equal("Please enter a symbol first.", reader.Answer());
                reader.Ui(() => box.Text = "QQH27");
                reader.Click(form, "btnAddSymbol");
                Assert.Equal("Sorry I couldn't find that symbol", reader.Answer());

                reader.Ui(() => box.Text = "LEG27");
                reader.Click(form, "btnAddSymbol");
                reader.WaitFor(() => GridSymbols(reader, form).Length == 3);
                // The saved name joins the contract month, the two-digit year and the feed's name.
                // datafeedChar holds the symbol, and price holds the last value fetched.
                Assert.Equal("Feb 27 Live Cattle|LEG27|198.325", TestDb.Scalar($"SELECT CONCAT_WS('|', `name`, `datafeedChar`, `price`) FROM `stock` WHERE `symbol` = 'LEG27' AND `topicID` = {globalTopic}"));
                // Exactly four display tags are inserted, and displayDate holds the month with the
                // full year.
                Assert.Equal("displayChange,displayDate,displayPrice,displaySymbol",
                    TestDb.Scalar("SELECT GROUP_CONCAT(t.`key` ORDER BY t.`key`) FROM `stock_tag` t JOIN `stock` s ON s.`ID` = t.`stockID` WHERE s.`symbol` = 'LEG27'"));
                Assert.Equal("Feb 2027", TestDb.Scalar("SELECT t.`value` FROM `stock_tag` t JOIN `stock` s ON s.`ID` = t.`stockID` WHERE s.`symbol` = 'LEG27' AND t.`key` = 'displayDate'"));
                // After the add, the new row is the only selected row.
                Assert.Equal(new[] { "LEG27" }, reader.Ui(() => reader.Control<RadGridView>(form, "gridSymbols").SelectedRows.Select(r => r.Cells["symbol"].Value.ToString()).ToArray()));

                // Enter adds too; a wildcard keeps the feed's name and stores the contract it found.
                reader.Ui(() => box.Text = "KC*1");
                // Raising PreviewKeyDown with Return adds the symbol the same way the button does.
                reader.Post(() => Raise(box, "OnPreviewKeyDown", new PreviewKeyDownEventArgs(Keys.Return)));
                reader.WaitFor(() => GridSymbols(reader, form).Length == 4);
                // For a wildcard the symbol column keeps KC*1, and the stored name has no month
                // prefix.
                Assert.Equal($"Coffee|{StandIn.Front("KC")}", TestDb.Scalar("SELECT CONCAT_WS('|', `name`, `datafeedChar`) FROM `stock` WHERE `symbol` = 'KC*1'"));
            }
        }

        [Fact]
        public void RemoveDeletesTheSelectedSymbolsAfterConfirmation()
        {
            using (var reader = Open(out FormMain form))
            {
                Choose(reader, form, "Grains");
                reader.WaitFor(() => GridSymbols(reader, form).Length == 2);
                var grid = reader.Control<RadGridView>(form, "gridSymbols");
                // Tags are given to both Grains stocks so the test can check that removing a stock
                // also deletes its tags.
                TestDb.Execute($"INSERT INTO `stock_tag` (`stockID`, `key`, `value`, `type`) SELECT `ID`, 'displaySymbol', `symbol`, 'text' FROM `stock` WHERE `topicID` = {globalTopic}");

                // A right mouse-up on the grid is raised before the first context-menu item, the
                // remove action, is clicked.
                reader.Post(() => Raise(grid, "OnMouseUp", new MouseEventArgs(MouseButtons.Right, 1, 20, 40, 0)));
                reader.Ui(() => { grid.Rows[0].IsSelected = true; grid.Rows[1].IsSelected = true; });
                reader.Post(() => ReaderWindow.Field<RadContextMenu>(form, "symbolsContextMenu").Items[0].PerformClick());
                // With two rows selected, the prompt counts them, and Cancel leaves both rows in
                // the table.
                Assert.Equal("Remove the 2 selected commodities?", reader.Answer(DialogResult.Cancel));
                Assert.Equal("2", TestDb.Scalar($"SELECT COUNT(*) FROM `stock` WHERE `topicID` = {globalTopic}"));

                // The first row goes, and the grid keeps the other one.
                reader.Ui(() => { grid.ClearSelection(); grid.Rows[0].IsSelected = true; });
                reader.Post(() => ReaderWindow.Field<RadContextMenu>(form, "symbolsContextMenu").Items[0].PerformClick());
                // With one row selected, the prompt names that stock instead, and OK deletes it.
                // Row 0 is ZSF27, named Beans Jan 27.
                Assert.Equal("Remove Beans Jan 27 now?", reader.Answer(DialogResult.OK));
                reader.WaitFor(() => reader.Ui(() => reader.Control<Label>(form, "labelSymbolCount").Text) == "(1)");
                Assert.Equal(new[] { "ZCH27" }, GridSymbols(reader, form));
                Assert.Equal("ZCH27", TestDb.Scalar($"SELECT GROUP_CONCAT(`symbol`) FROM `stock` WHERE `topicID` = {globalTopic}"));
                // Only ZCH27's tag remains, so the removed stock's tag went with it, and the Alpha
                // topic's stock is untouched.
                Assert.Equal("ZCH27", TestDb.Scalar("SELECT GROUP_CONCAT(`value`) FROM `stock_tag`"));
                Assert.Equal("1", TestDb.Scalar($"SELECT COUNT(*) FROM `stock` WHERE `topicID` = {hubTopic}"));
            }
        }
    }
}
