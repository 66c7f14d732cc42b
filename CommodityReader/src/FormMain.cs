using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using System.Data;
using System.IO;
using System.Windows.Forms;
using System.Data.Common;
using System.Threading;
using System.Threading.Tasks;

using MySql.Data.MySqlClient;
using Barchart;
using Telerik.WinControls.UI;
using FinanceLib;

using BLSoft;
using DalleFen;
using MineRia;
using ReaderUtils;

namespace CommodityReader
{
  public partial class FormMain : Form
  {
    // Synchronize cross-thread access to properties (secondary)
    private string hubClause { get { lock (locker) { return _hubClause; } } set { lock (locker) { _hubClause = value; } } }
    private string MySQLServer { get { lock (locker) { return _MySQLServer; } } set { lock (locker) { _MySQLServer = value; } } }
    private string MySQLUserid { get { lock (locker) { return _MySQLUserid; } } set { lock (locker) { _MySQLUserid = value; } } }
    private string MySQLPassword { get { lock (locker) { return _MySQLPassword; } } set { lock (locker) { _MySQLPassword = value; } } }
    private string DatabaseName { get { lock (locker) { return _DatabaseName; } } set { lock (locker) { _DatabaseName = value; } } }
    private string MySQLPort { get { lock (locker) { return _MySQLPort; } } set { lock (locker) { _MySQLPort = value; } } }
    private string ApiKey { get { lock (locker) { return _ApiKey; } } set { lock (locker) { _ApiKey = value; } } }

    // Access to the GUI fields should be synchronized.
    private bool ignoreEvents;
    /// <summary>
    /// Setting this also redraws the clock, so it must be set on the UI thread. For example, 125
    /// shows "2:05".
    /// </summary>
    private int clockSeconds { 
      get { return _clockSeconds; } 
      set { _clockSeconds = value; textBoxClock.Text = string.Format("{0}:{1:00}", _clockSeconds / 60, _clockSeconds % 60); } }

    /// <summary>
    /// Passed to AgentStatus2 as a callback. Between reads the count is 0, so the full interval is
    /// reported instead.
    /// </summary>
    private int GetSecondsLeft()
    {
      if (clockSeconds != 0)
        return clockSeconds;
      return clockInterval;
    }

    // Data for this instance
    private readonly Dictionary<string, int?> contentGroups = new Dictionary<string, int?>();
    private readonly List<StockTopic> stockTopics = new List<StockTopic>();

    // Async Thread-safety logic uses a mutex instead of a lock (which can't be used with await).
    private readonly SemaphoreSlim UiDatabaseConnMutex = new SemaphoreSlim(1, 1);

    // Barchart data access api.
    private Barchart.DataAccess dataApi;

    private AgentStatus2 agentStatus;

    // Read the following data under a GUI mutex
    private string _hubClause = string.Empty;

    // Read the following data under a lock
    private int? hubID;
    private string contentGroup = "Global";
    private string instanceName = string.Empty;
    private string _MySQLServer = "localhost";
    private string _MySQLUserid = "Updater";
    private string _MySQLPassword = "YOUR_DB_PASSWORD";
    private string _DatabaseName = "superticker";
    private string _MySQLPort = "3306";
    private string _ApiKey = "";
    private string flowURL = "localhost/chameleon";
    private int clockInterval = 120; //seconds

    private string errMsg = string.Empty;
    private bool enabled;
    private bool dbOK; // DB Status
    private bool apiOK;
    private int _clockSeconds = 300;
    private readonly object locker = new object();

    // Data source for this Commodity Reader instance.
    private int dataSourceID = 0;

    // Async Secondary thread database objects
    private MySqlDbHelper mySqlDb;
    private MySqlConnection dbConn; //Connection object
    private MySqlConnection dbConnGUI; //Connection object
    private MySqlCommand dbCommand; //Command object

    // Context menu for the symbols grid
    private RadContextMenu symbolsContextMenu;

    #region startup

    /// <summary>
    /// One form per reader instance. Settings is expected before Load, which copies the fields into
    /// the controls.
    /// </summary>
    public FormMain()
    {
      InitializeComponent();

    }

    private async void FormMain_Load(object sender, EventArgs e)
    {
      this.labelDocumentation.Visible = false;
      this.labelSymbolName.Text = "";
      this.labelSymbolCount.Text = "";
      this.SetupSymbolsContextMenu();

      // Keeps the TextChanged and ValueChanged handlers from writing control values back into the
      // settings while the controls are filled.
      this.ignoreEvents = true;

      // Display Form inputs
      clockSeconds = clockInterval;
      // The control accepts 1 to 9999, and a clockInterval outside that range makes this
      // assignment throw.
      numericUpDownDatafeedInterval.Value = clockInterval;
      textBoxMysqlServer.Text = MySQLServer;
      textBoxMySqlPort.Text = MySQLPort;
      textBoxMysqlDatabase.Text = DatabaseName;
      textBoxMysqlUserid.Text = MySQLUserid;
      textBoxMysqlPassword.Text = MySQLPassword;
      textBoxFlowURL.Text = flowURL;
      textApiKey.Text = ApiKey;

      this.ignoreEvents = false;

      // database connections
      dbConn = new MySqlConnection();
      dbCommand = new MySqlCommand();

      // setup data feed API
      this.apiOK = await this.DataApiInitAsync();
      if (!this.apiOK)
      {
        this.radPageViewMain.SelectedPage = this.radPageSetup;
        this.textApiKey.Focus();
      }

      // working data folder for the data feed API
      string apiDataDir = Path.Combine(Globals.dataDir, "ApiData");
      // A creation failure is only logged. ApiDataFolderExists below records whether the folder is
      // there after the attempt.
      if (!Directory.Exists(apiDataDir))
      {
        try
        {
          Directory.CreateDirectory(apiDataDir);
        }
        catch (Exception ex)
        {
          string msg = "Create working data folder failed.";
          ErrorLog.Log(ErrorLogType.Error, msg + ex.ToString());
        }
      }
      Barchart.OndemandApi.ApiDataFolder = apiDataDir;
      Barchart.OndemandApi.ApiDataFolderExists = Directory.Exists(apiDataDir);

      // The mutex serializes every user of dbConnGUI across the async handlers, since a lock
      // cannot span an await.
      await UiDatabaseConnMutex.WaitAsync();
      try
      {
        // Creates dbConnGUI and mySqlDb from the current settings. Both must exist before
        // connecting and before ToggleDBStatus builds AgentStatus2.
        await DBInitGUIAsync(); // if GUI info is missing for any reason we take defaults

        bool dbConnected = await DBConnectGUIAsync();

        // ToggleDBStatus reconnects dbConnGUI itself to load the content groups.
        await DBDisconnectGUIAsync();

        // Awaited inside the mutex, since it reads the content groups through dbConnGUI.
        await ToggleDBStatus(dbConnected);

        // Must come after ToggleDBStatus. It reports through agentStatus only when dbOK is set,
        // and agentStatus is created there.
        ToggleEnabledStatus(this.enabled);
      }
      finally
      {
        // Race Stopper
        UiDatabaseConnMutex.Release();
      }
    }

    private async void FormMain_FormClosed(object sender, FormClosedEventArgs e)
    {
      agentStatus?.UpdateStatus(false, "Application Closed", false);
      await DBDisconnectAsync();
      dbConn?.Dispose();
      
      await UiDatabaseConnMutex.WaitAsync();
      try
      {
        await DBDisconnectGUIAsync();
        dbConnGUI?.Dispose();
      }
      finally
      {
        // Race Stopper
        UiDatabaseConnMutex.Release();
      }

      // Only on application exit is this instance's configuration handed back in
      // Globals.instances. A window closed on its own is not kept.
      if (Globals.exit)
        Globals.instances.Add(GetInstance());
    }

    #endregion startup

    #region utilities

    public Instance GetInstance()
    {
      Instance instance = new Instance();
      instance.name = instanceName;
      instance.MySQLServer = MySQLServer;
      instance.MySQLPort = MySQLPort;
      instance.MySQLUserid = MySQLUserid;
      instance.MySQLPassword = MySQLPassword;
      instance.DatabaseName = DatabaseName;
      instance.clockInterval = clockInterval;
      instance.enabled = enabled;
      instance.flowURL = flowURL;
      instance.contentGroup = contentGroup;
      instance.ApiKey = ApiKey;
      return instance;
    }

    /// <summary>
    /// Call this before the form loads; Load copies these fields into the controls and uses them
    /// for the first connection.
    /// </summary>
    public void Settings(Instance instance)
    {
      // copy properties to this form - implicit providing a cross-thread reference
      // NOTE: the InstanceName property initializes the form text 
      this.InstanceName = instance.name;
      this.MySQLServer = instance.MySQLServer;
      this.MySQLPort = instance.MySQLPort;
      this.MySQLUserid = instance.MySQLUserid;
      this.MySQLPassword = instance.MySQLPassword;
      this.DatabaseName = instance.DatabaseName;
      this.clockInterval = instance.clockInterval;
      this.enabled = instance.enabled;
      this.flowURL = instance.flowURL;
      this.contentGroup = instance.contentGroup;
      this.ApiKey = instance.ApiKey;
    }
    public string InstanceName
    {
      // Setting textBoxInstance.Text raises textBoxInstance_TextChanged, which stores a trimmed
      // name. The untrimmed value assigned afterwards wins.
      set { this.textBoxInstance.Text = this.Text = value; this.instanceName = value; }
    }

    /// <summary>
    /// The first call builds the client and primes its futures spec cache for grains, meats and
    /// softs; later calls only swap the key. Any exception is logged and returns false.
    /// </summary>
    private async Task<bool> DataApiInitAsync()
    {
      bool success = true;
      try
      {
        if (dataApi == null)
        {
          dataApi = new DataAccess(ApiKey);
          await dataApi.PrepareFuturesSpecsCache("grains,meats,softs");
        }
        else dataApi.SetApiKey(ApiKey);
      }
      catch (Exception ex)
      {
        success = false;
        ErrorLog.Log("Failed setting up data access with api key.", ex);
      }
      return success;
    }

    /// <summary>
    /// Inserts a tag only when the stock has none with this key, so repeated runs never duplicate
    /// it. An existing tag is left to sqlUpdTags.
    /// </summary>
    private readonly string sqlSaveTags =
@"
INSERT INTO `stock_tag` (`stockID`, `key`, `value`, `type`) 
SELECT @stockID, @tagKey, @tagValue, @tagType FROM DUAL 
WHERE NOT EXISTS 
(
	SELECT 1 FROM `stock_tag` 
	WHERE `stockID` = @stockID
	AND `key` = @tagKey
);
";

    /// <summary>
    /// Changes only the value; the type given at insert time is kept.
    /// </summary>
    private readonly string sqlUpdTags =
@"UPDATE `stock_tag` SET 
  `value` = @tagValue
WHERE `stockID` = @stockID
  AND `key` = @tagKey;
";

    /// <summary>
    /// Rebuilt on every read cycle, so server or credential changes made in Setup apply to the next
    /// read.
    /// </summary>
    private async Task DBInitAsync()
    {
      await this.DBDisconnectAsync();
      this.dbConn?.Dispose();

      dbConn = new MySqlConnection("data source=" + MySQLServer + ";user id=" + MySQLUserid
        + ";password=" + MySQLPassword + ";database=" + DatabaseName + ";port=" + this.MySQLPort
        + ";Connect Timeout=30;Default Command Timeout=60;CharSet=utf8mb4");
    } // end DBinit
    private async Task<bool> DBConnectAsync()
    {
      try
      {
        if (dbConn == null)
        {
          await this.DBInitAsync();
        }
        // Opens only when Ping fails, so an already open connection is reused.
        if (!this.dbConn.Ping())
        {
          await dbConn.OpenAsync();
        }
        dbCommand.CommandType = CommandType.Text;
        dbCommand.Connection = dbConn;
        // dbCommand is shared across cycles. Clearing its parameters keeps names added in the
        // previous read from colliding with AddWithValue in the next.
        dbCommand.Parameters.Clear();
      }
      catch (Exception ex)
      {
        ErrorLog.Log(ErrorLogType.Error, $"{instanceName}: Error connecting to the database: {ex.Message}");
        return false;
      }

      return true;
    }
    public async Task<bool> DBDisconnectAsync()
    {
      try
      {
        if (dbConn != null)
          await dbConn.CloseAsync();
      }
      catch (Exception ex)
      {
        ErrorLog.Log(ErrorLogType.Error, $"{instanceName}: Error disconnecting to the database: {ex.Message}");
        return false;
      }
      return true;
    }
    private async Task DBInitGUIAsync()
    {
      await this.DBDisconnectGUIAsync();
      this.dbConnGUI?.Dispose();
      this.dbConnGUI = new MySqlConnection("data source=" + MySQLServer + ";user id=" + MySQLUserid 
        + ";password=" + MySQLPassword + ";database=" + DatabaseName + ";port=" + this.MySQLPort 
        + ";Connect Timeout=30;Default Command Timeout=60;CharSet=utf8mb4");

      this.mySqlDb = new MySqlDbHelper(MySQLServer, MySQLPort, DatabaseName, MySQLUserid, MySQLPassword, instanceName, "", "");
    }

    private async Task<bool> DBConnectGUIAsync()
    {
      try
      {
        if (!this.dbConnGUI.Ping())
        {
          await dbConnGUI.OpenAsync();
        }
      }
      catch (Exception ex)
      {
        ErrorLog.Log(ErrorLogType.Error, $"{instanceName}: Error connecting to the database: {ex.Message}");
        return false;
      }
      return true;
    }
    public async Task<bool> DBDisconnectGUIAsync()
    {
      try
      {
        if (this.dbConnGUI != null)
          await dbConnGUI.CloseAsync();
      }
      catch (Exception ex)
      {
        ErrorLog.Log(ErrorLogType.Error, $"{instanceName}: Error disconnecting to the database: {ex.Message}");
        return false;
      }
      return true;
    }

    #endregion

    #region gui events...

    #region toggles

    // Toggle state - We don't react directly like with a checkbox. 
    private void ToggleEnabledStatus(bool ok)
    {

      this.enabled = ok;
      if (ok)
      {
        radButtonPlayPause.ImageIndex = 3;
        if (this.dbOK)
        {
          this.agentStatus.UpdateStatus(true, "Reader Active", true);
        }
      }
      else
      {
        radButtonPlayPause.ImageIndex = 0;
        if (this.dbOK)
        {
          this.agentStatus.UpdateStatus(false, "Reader Inactive", false);
        }
      }

      // Reads are allowed only with a database, a working key and the reader enabled.
      timerDatafeed.Enabled = radButtonReadNow.Enabled = dbOK && apiOK && this.enabled;
    }

    private async Task ToggleDBStatus(bool ok)
    {
      this.dbOK = ok;
      if (ok)
      {
        // Rebuilt each time the database comes back, bound to the current mySqlDb and to
        // GetSecondsLeft for the countdown.
        this.agentStatus = new AgentStatus2(this.mySqlDb, this.GetSecondsLeft, "Financials");
        pictureBoxDBStatus.Image = imageListStatus.Images[0];

        // agent status must be updated here because true/false needs to corespond with going to or coming from a previous failure.
        if (enabled && apiOK)
          this.agentStatus.UpdateStatus(true, "Reader Active", true);
        else
          this.agentStatus.UpdateStatus(false, "Reader Inactive", false);

        // make sure we know the grains and meats source id.
        this.dataSourceID = 0;
        try {
          // There is one data source int the db and it is supplied by barchart for all futures commodities.
          SourceTracking sourceTrack = new SourceTracking(this.mySqlDb);
          dataSourceID = sourceTrack.GetSourceId("Barchart", "Barchart", SourceTracking.SourceType.Financial, "https://www.barchart.com/ondemand/api", null);
        }
        catch (Exception ex)
        {
          ErrorLog.Log(ErrorLogType.Error, $"{instanceName}: {ex.Message}");
        }

        // Setup Content Groups list
        comboBoxContentGroup.Items.Clear();
        this.contentGroups.Clear();
        // Global content group is the default - has no db entity so hubID is null
        comboBoxContentGroup.Items.Add("Global");
        // The combo box is sorted, so "Global" takes its alphabetical place among the hub names.
        this.contentGroups.Add("Global", null);
        this.hubID = null;

        if (await DBConnectGUIAsync())
        {
          using (MySqlCommand cmd = new MySqlCommand("SELECT `hub_name`, `ID` FROM `sr_users_hub`", dbConnGUI))
          {
            using (DbDataReader reader = await cmd.ExecuteReaderAsync())
            {
              while (await reader.ReadAsync())
              {
                string groupName = reader.GetString(0);
                // A hub_name that appears twice makes Dictionary.Add throw here.
                contentGroups.Add(groupName, reader.GetInt32(1));
                comboBoxContentGroup.Items.Add(groupName);
              }
            }
          }
        }

        // Setting Text on this drop-down list selects the matching item and raises
        // SelectedIndexChanged, which loads the topics. An unknown saved group falls back to
        // "Global".
        comboBoxContentGroup.Text = this.contentGroup;
        if (comboBoxContentGroup.SelectedIndex == -1)
          comboBoxContentGroup.Text = "Global";
      }
      else
      {
        pictureBoxDBStatus.Image = imageListStatus.Images[1];
      }

      // The retry timer, every 300000 ms, runs only while the database is down.
      timerTestDatabase.Enabled = !this.dbOK;

      comboBoxContentGroup.Enabled = this.dbOK;

      timerDatafeed.Enabled = radButtonReadNow.Enabled = dbOK && apiOK && this.enabled;
    }
    #endregion control handlers

    #region Setup tab
    private async void buttonTestDBConnect_Click(object sender, EventArgs e)
    {
      this.Cursor = Cursors.WaitCursor;
      this.MySQLServer = textBoxMysqlServer.Text.Trim();
      this.MySQLPort = textBoxMySqlPort.Text.Trim();
      this.DatabaseName = textBoxMysqlDatabase.Text.Trim();
      this.MySQLUserid = textBoxMysqlUserid.Text.Trim();
      // The password is kept as typed; the other fields are trimmed.
      this.MySQLPassword = textBoxMysqlPassword.Text;

      await UiDatabaseConnMutex.WaitAsync();
      try
      {
        await this.DBInitGUIAsync();
        if (!await this.DBConnectGUIAsync())
        {
          await this.ToggleDBStatus(false);
          MessageBox.Show("Could not connect to database.");
        }
        else
        {
          await this.ToggleDBStatus(true);
          await this.DBDisconnectGUIAsync();

          MessageBox.Show("Successful connection to database.");
        }
      }
      finally
      {
        // Race Stopper
        UiDatabaseConnMutex.Release();
      }

      this.Cursor = Cursors.Default;
    }
    private void numericUpDownDatafeedInterval_ValueChanged(object sender, EventArgs e)
    {
      if (this.ignoreEvents)
        return;
      // A new interval restarts the countdown at once.
      clockInterval = (int)numericUpDownDatafeedInterval.Value;
      clockSeconds = clockInterval;
    }
    private void textBoxInstance_TextChanged(object sender, EventArgs e)
    {
      instanceName = this.Text = textBoxInstance.Text.Trim();
    }
    private void radButtonGetDBInfo_Click(object sender, EventArgs e)
    {
      if (textBoxFlowURL.Text.Length == 0)
      {
        MessageBox.Show("Please enter a Flow URL");
        return;
      }
      flowURL = textBoxFlowURL.Text;
      FlowConnect flowconnect = new FlowConnect(flowURL);
      if (flowconnect != null)
      {
        ICollection<FlowPreferenceItem> flowPreferenceItems = flowconnect.GetPreferences();
        string dbLocation = flowPreferenceItems.GetValue("DBLocation");
        string dbName = flowPreferenceItems.GetValue("DBName");
        if (!string.IsNullOrEmpty(dbLocation) && !string.IsNullOrEmpty(dbName))
        {
          this.textBoxMysqlServer.Text = dbLocation;
          this.textBoxMysqlDatabase.Text = dbName;
          // optional port use if present
          string port = flowPreferenceItems.GetValue("DBPort");
          if (!string.IsNullOrWhiteSpace(port))
            this.textBoxMySqlPort.Text = port;
          // The test handler reads the text boxes just filled, so the found values are tried
          // immediately.
          this.radButtonTestDBConnect.PerformClick();
        }
        else
          MessageBox.Show("Couldn't get attributes from that url");
      }
      else
        MessageBox.Show("Couldn't get attributes from that url");
    }

    private void textBoxMysqlServer_TextChanged(object sender, EventArgs e)
    {
      if (this.ignoreEvents)
        return;

      this.MySQLServer = this.textBoxMysqlServer.Text.Trim();
    }

    private void textBoxMySqlPort_TextChanged(object sender, EventArgs e)
    {
      if (this.ignoreEvents)
        return;

      this.MySQLPort = this.textBoxMySqlPort.Text;
    }

    private void textBoxMysqlDatabase_TextChanged(object sender, EventArgs e)
    {
      if (this.ignoreEvents)
        return;

      this.DatabaseName = this.textBoxMysqlDatabase.Text;
    }

    private void textBoxMysqlUserid_TextChanged(object sender, EventArgs e)
    {
      if (this.ignoreEvents)
        return;

      this.MySQLUserid = this.textBoxMysqlUserid.Text;
    }

    private void textBoxMysqlPassword_TextChanged(object sender, EventArgs e)
    {
      if (this.ignoreEvents)
        return;

      this.MySQLPassword = this.textBoxMysqlPassword.Text;
    }
    private void textApiKey_TextChanged(object sender, EventArgs e)
    {
      if (this.ignoreEvents)
        return;
    }
    private async void btnApplyApiKey_Click(object sender, EventArgs e)
    {
      ApiKey = textApiKey.Text.Trim();
      // This local shadows the field. The timers use the fresh result before the field is updated.
      bool apiOK = await this.DataApiInitAsync();

      // don't start the timers if we don't have db conection or key.
      this.radButtonReadNow.Enabled = 
        this.timerDatafeed.Enabled = dbOK && apiOK && this.enabled;

      if( this.apiOK != apiOK )
        this.apiOK = apiOK;

      if (!this.apiOK)
      {
        MessageBox.Show("An API key is required in the " + instanceName + " setup. Please provide a valid key.");
        this.textApiKey.Focus();
      }
      else ErrorLog.Log("API key applied.");
    }

    #endregion

    #region Symbols tab
    /// <summary>
    /// Handler for content group selecttion change
    /// </summary>
    private async void comboBoxContentGroup_SelectedIndexChanged(object sender, EventArgs e)
    {
      this.contentGroup = comboBoxContentGroup.Text;

      // An unknown name leaves hubID null, the same as "Global".
      this.contentGroups.TryGetValue(this.contentGroup, out this.hubID);

      // extra where clause on queries and inserts will filter based on hubId
      if (this.hubID.HasValue)
        this.hubClause = " AND st.`hubID`=@hubId";
      else
        this.hubClause = $" AND st.`hubID` IS NULL"; // Global Content 

      await this.LoadTopicList();
    }

    private async void timerTestDatabase_Tick(object sender, EventArgs e)
    {
      await UiDatabaseConnMutex.WaitAsync();
      try
      {
        if (await this.DBConnectGUIAsync())
        {
          // Only success is reported here. A failed retry leaves the red status and the timer
          // running.
          await this.ToggleDBStatus(true);
          await this.DBDisconnectGUIAsync();
        }
      }
      finally
      {
        // Race Stopper
        UiDatabaseConnMutex.Release();
      }
    }

    private void FormMain_FormClosing(object sender, FormClosingEventArgs e)
    {
      // Closing during application exit skips the prompt; otherwise, closing the window removes
      // the instance.
      if (Globals.exit)
        return;

      if (MessageBox.Show("Are you sure you want to delete this instance?", "Delete Instance", MessageBoxButtons.YesNo) == DialogResult.No)
        e.Cancel = true;
    }

    #endregion symbols

    private async void timerDatafeed_Tick(object sender, EventArgs e)
    {
      await this.CheckClock();
    }

    #endregion gui events

    private async Task CheckClock()
    {
      // The datafeed timer ticks every 1000 ms, so this counts down seconds. A read starts only
      // when the count reaches exactly 0.
      if (--clockSeconds == 0)
      {
        // The timer stays stopped for the whole read, so a tick cannot start a second read while
        // this one is awaited.
        this.timerDatafeed.Stop();
        radButtonPlayPause.Enabled = radButtonReadNow.Enabled = false;

        this.errMsg = "Reading Feed";
        textBoxStatus.Text = DateTime.Now.ToLongTimeString() + "  " + errMsg;
        // errMsg is cleared before the work. Any text DoWorkAsync or ReadFeedAsync puts in it
        // marks the cycle as failed below.
        this.errMsg = "";

        var performance = new PerformanceTimer(5, true);
        performance.StartTimer(); //event loop performance monitoring

        await this.DoWorkAsync();

        performance.StopTimer("Update completed in {0} ms.");

        if (errMsg.Length == 0)
        {
          errMsg = "Feed read successfully.";
          if (dbOK && apiOK)
            agentStatus.UpdateStatus(true, errMsg, true);
        }
        else
        {
          if (dbOK)
            agentStatus.UpdateStatus(false, errMsg, true);
          ErrorLog.Log(ErrorLogType.Error, $"{instanceName}: {errMsg}");
        }

        textBoxStatus.Text = DateTime.Now.ToLongTimeString() + "  " + errMsg;
        // The countdown restarts after the read finishes, so the interval runs from the end of one
        // read to the start of the next.
        clockSeconds = clockInterval;

        if (dbOK && apiOK && this.enabled)
        {
          this.timerDatafeed.Start();
          radButtonPlayPause.Enabled = radButtonReadNow.Enabled = true;
        }
      }
    } // FormMain::CheckClock

    // Primary work that starts each user defined time interval
    private async Task DoWorkAsync()
    {
      ErrorLog.Log("Time to work again...");

      await DBInitAsync();
      if (!await DBConnectAsync())
      {
        errMsg = "Failed to connect to the database. Work cannot be done.";
        ErrorLog.Log(ErrorLogType.Fatal, errMsg);
        return;
      }
      try
      {
        // ReadFeedAsync catches its own exceptions and only sets errMsg, so this commit still runs
        // after a bail-out and keeps every row written before it.
        using (MySqlTransaction tran = dbConn.BeginTransaction())
        {
          await this.ReadFeedAsync();

          tran.Commit();
        }
      }
      catch (Exception ex)
      {
        errMsg = ex.Message;
        ErrorLog.Log(ErrorLogType.Error, $"{instanceName}: {ex.Message}");
      }
      await DBDisconnectAsync();
    }

    private async Task ReadFeedAsync()
    {
      try
      {
        // Picks the stocks of every enabled topic for this source, whatever their content group;
        // hubClause is not applied here.
        string sqlSymbols = @"
SELECT 
  s.`ID`, 
  s.`name`, 
  s.`symbol` 
FROM `stock` s
JOIN `stock_topic` st ON s.`topicID` = st.`ID` 
WHERE st.`enabled` = 1
  AND st.`sourceID` = @sourceId
;";
        string sqlUpdateStock = @"
UPDATE `stock` SET
  `volume` = @volume,
  `datafeedChar` = @charId, 
  `priceChange` = @priceChange, 
  `price` = @price, 
  `lastTrade` = @lastTrade
WHERE `ID` = @stockID 
;";
        MySqlCommand cmd = dbCommand;
        cmd.CommandText = sqlSymbols;
        cmd.Parameters.AddWithValue("sourceId", dataSourceID);

        Dictionary<uint, FinanceLib.Stock> stocks = new Dictionary<uint, FinanceLib.Stock>();
        List<Stock> stockList = new List<Stock>();

        uint stockId;
        Stock s;

        using (DbDataReader rdr = await cmd.ExecuteReaderAsync())
        {
          while (await rdr.ReadAsync())
          {
            stockId = Convert.ToUInt32(rdr.GetValue(0));
            s = new Stock()
            {
              Name = rdr.GetString(1),
              RequestSymbol = rdr.GetString(2)
            };

            // Handling ondemand api quirk
            if (s.RequestSymbol.Contains('*'))
            {
              string realSymbol = await dataApi.GetRealSymbolAsync(s.RequestSymbol);
              // Symbols need resolving no matter what (for requests), we start with ##*# (usually) so 
              // we need some extra logic to deal with failures.
              if (!string.IsNullOrEmpty(realSymbol))
                s.Symbol = realSymbol; // resolved
              else
              {
                ErrorLog.Log(ErrorLogType.Fatal, "Failed to resolve the symbol " + s.RequestSymbol + " so it will not being updated.");
                continue;
              }
            }
            else s.Symbol = s.RequestSymbol;

            // BaseCode used for display formating
            s.BaseCode = await dataApi.GetBaseCode(s.Symbol, true);

            // Keyed by the stock row ID, so the update loop writes each quote back to the row it
            // came from.
            stocks.Add(stockId, s);
            stockList.Add(s);
          }
        }
        int failCount = 0;
        // With no stocks, nothing is refreshed or written, and the cycle still counts as
        // successful.
        if (stockList.Count > 0)
        {
          // Capacity 5 covers one stock update plus four tag writes per stock. The list is cleared
          // after each stock.
          List<int> updateResults = new List<int>(5);

          // refresh the details of all the stocks from the data feed; those the feed has no quote
          // for are logged and not updated.
          List<Stock> failedStocks = await this.dataApi.RefreshStockListAsync(stockList);
          foreach (var failed in stocks.Where(pair => failedStocks.Contains(pair.Value)).ToList())
          {
            ErrorLog.Log(ErrorLogType.Warning, "No quote for the symbol " + failed.Value.Symbol + " so it will not be updated.");
            stocks.Remove(failed.Key);
          }

          // after the refresh is done we can update all the DB rows.
          cmd.CommandText = sqlUpdateStock;
          // AddWithValue infers each parameter type from its value, so these placeholders fix the
          // types before Prepare. The real values are set per stock in the loop.
          cmd.Parameters.AddWithValue("stockID", uint.MaxValue);
          cmd.Parameters.AddWithValue("volume", uint.MaxValue);
          cmd.Parameters.AddWithValue("priceChange", double.MaxValue);
          cmd.Parameters.AddWithValue("price", double.MaxValue);
          cmd.Parameters.AddWithValue("charId", string.Empty);
          cmd.Parameters.AddWithValue("lastTrade", string.Empty);
          cmd.Prepare();

          // tag commands
          using (MySqlCommand cmdInsTags = new MySqlCommand(this.sqlSaveTags, dbConn))
          {
            using (MySqlCommand cmdUpdTags = new MySqlCommand(this.sqlUpdTags, dbConn))
            {
              cmdInsTags.Parameters.AddWithValue("stockID", uint.MaxValue);
              cmdInsTags.Parameters.AddWithValue("tagKey", string.Empty);
              cmdInsTags.Parameters.AddWithValue("tagType", string.Empty);
              cmdInsTags.Parameters.AddWithValue("tagValue", string.Empty);
              cmdInsTags.Prepare();

              cmdUpdTags.Parameters.AddWithValue("stockID", uint.MaxValue);
              cmdUpdTags.Parameters.AddWithValue("tagKey", string.Empty);
              cmdUpdTags.Parameters.AddWithValue("tagType", string.Empty);
              cmdUpdTags.Parameters.AddWithValue("tagValue", string.Empty);
              cmdUpdTags.Prepare();

              foreach (uint id in stocks.Keys)
              {
                stockId = id;
                s = stocks[stockId];

                cmd.Parameters["stockID"].Value = stockId;
                cmd.Parameters["charId"].Value = s.Symbol;
                cmd.Parameters["volume"].Value = s.Volume;
                cmd.Parameters["priceChange"].Value = s.IntradayChange;
                // When there is no intraday price the last value is stored. The displayPrice tag
                // below uses the same fallback.
                cmd.Parameters["price"].Value = s.IntradayCurrent ?? s.LastValue;
                cmd.Parameters["lastTrade"].Value = s.CurrentTradeTimestamp.LocalDateTime.ToString("yyyy-MM-dd HH:mm:ss");
                // A DateTime.MinValue timestamp means no trade time was given, so the column gets
                // NULL instead of the formatted string.
                if (s.CurrentTradeTimestamp.DateTime == DateTime.MinValue)
                  cmd.Parameters["lastTrade"].Value = null;

                updateResults.Add(await cmd.ExecuteNonQueryAsync());

                updateResults.Add(await ExecuteTagAsync("displaySymbol", s.Symbol, "text", stockId, cmdInsTags, cmdUpdTags));

                // Get formatted display values - we cache because visual changes just need redraw and maybe animation
                string strValue = GenerateDisplayValue(s.IntradayChange, s.BaseCode, true);
                updateResults.Add(await ExecuteTagAsync("displayChange", strValue, "text", stockId, cmdInsTags, cmdUpdTags));

                strValue = GenerateDisplayValue(s.IntradayCurrent ?? s.LastValue, s.BaseCode, true);
                updateResults.Add(await ExecuteTagAsync("displayPrice", strValue, "text", stockId, cmdInsTags, cmdUpdTags));

                strValue = FuturesUtil.GetContractMonthYear(s.Symbol, FuturesUtil.MonthNameStyle.Abbreviation, FuturesUtil.YearStyle.FullYear);
                updateResults.Add(await ExecuteTagAsync("displayDate", strValue, "text", stockId, cmdInsTags, cmdUpdTags));

                // report results
                for (int k = 0; k < updateResults.Count; k++)
                {
                  if (updateResults[k] < 0)
                  {
                    ErrorLog.Log(ErrorLogType.Warning, "Failed updating a stock " + s.Symbol + " requested as " + s.RequestSymbol);
                    ++failCount;
                  }
                }

                updateResults.Clear();
                // failCount adds up across stocks and is checked after each one. For example,
                // three stocks with three failed tags each reach 9, and the remaining stocks are
                // skipped.
                if (failCount > 8)
                {
                  throw new Exception($"Bailing out of updates after ${failCount} update errors.");
                }
              }
            }
          }
        }
      }
      catch (Exception ex)
      {
        errMsg = ex.Message;
        ErrorLog.Log(ErrorLogType.Error, $"{instanceName}: {ex.Message}");
      }
    }

    private async void buttonReadNow_Click(object sender, EventArgs e)
    {
      // Set to 1 so that the pre-decrement in CheckClock reaches 0 and the read starts at once.
      clockSeconds = 1;
      await this.CheckClock();
    }

    private void radButtonPlayPause_Click(object sender, EventArgs e)
    {
      if (!this.apiOK)
      {
        MessageBox.Show("An API key is required in the " + instanceName + " setup. Please provide and Apply a valid key.");
        this.radPageViewMain.SelectedPage = this.radPageSetup;
        this.textApiKey.Focus();
      }
      else ToggleEnabledStatus(!this.enabled);
    }
    private void labelDocumentation_Click(object sender, EventArgs e)
    {
      Utilities.StartProcess("https://www.barchart.com/ondemand/api", false);
    }

    /* Methods */
    public string GenerateDisplayValue(double? value, string baseCode, bool displayZero = false)
    {
      // A missing value yields an empty string without calling FuturesUtil.
      if (!value.HasValue)
        return "";

      return FuturesUtil.CalculateDisplayValue(value.Value, baseCode, displayZero, "unch");
    }

    /// <summary>
    /// Load topics for drop down selection (based on hubID)
    /// </summary>
    /// <returns></returns>
    private async Task LoadTopicList()
    {
      try
      {
        if (await DBConnectGUIAsync())
        {
          using (MySqlCommand cmd = new MySqlCommand("", dbConnGUI))
          {
            cmd.CommandText = @"
SELECT 
	st.`ID`, 
	st.`market`, 
	st.`enabled` 
FROM `stock_topic` st
WHERE  st.`sourceID` = @sourceID
";
            cmd.CommandText += this.hubClause;
            cmd.Parameters.AddWithValue("sourceId", dataSourceID);
            cmd.Parameters.AddWithValue("hubId", hubID);

            radListTopics.Items.Clear();
            stockTopics.Clear();
            using (var rdr = await cmd.ExecuteReaderAsync())
            {
              while (await rdr.ReadAsync())
              {
                var topic = new StockTopic()
                {
                  Id = Convert.ToUInt32(rdr.GetValue(0))
                  ,
                  Name = rdr.GetString(1),
                  IsEnabled = rdr.GetBoolean(2)
                };

                stockTopics.Add(topic);
                radListTopics.Items.Add(new RadListDataItem(topic.Name, topic.Id));
              } // while
            }
          }
        }
        ErrorLog.Log("Loading topic list completed.");
      }
      catch (Exception ex)
      {
        ErrorLog.Log("Failed loading topic list.", ex);
      }
    }

    /// <summary>
    /// Save a new topic to the data base.
    /// <para/> Topic enablement was not available in the Yahoo Reader, but we've shoe-horned it in here using a check box.
    /// <para/> Toggling it will immediately persist the change if everything works out.
    /// </summary>
    private async void btnSaveTopic_Click(object sender, EventArgs e)
    {
      string topicName = textTopicName.Text.Trim();
      if (string.IsNullOrEmpty(topicName))
      {
        MessageBox.Show("Topic cannot be blank. Please provide a name.");
        return;
      }

      // Race Stopper: prevent a race between the user interface over consumming because the mysql thread call is asynchronous.
      await UiDatabaseConnMutex.WaitAsync();
      try
      {
        if (await DBConnectGUIAsync())
        {
          using (MySqlCommand cmd = new MySqlCommand("", dbConnGUI))
          {
            cmd.CommandText = @"INSERT INTO `stock_topic` 
(`market`, `enabled`, `sourceID`, `hubID`, `broadcastName`)
VALUES (@name, 1, @sourceId, @hubId, @name);";

            cmd.Parameters.AddWithValue("name", topicName);
            cmd.Parameters.AddWithValue("sourceId", dataSourceID);
            cmd.Parameters.AddWithValue("hubId", hubID);
            // One affected row means the insert happened, and LastInsertedId then holds the new
            // topic ID.
            if (await cmd.ExecuteNonQueryAsync() == 1)
            {
              uint id = Convert.ToUInt32(cmd.LastInsertedId);

              // Add the new topic to the list and select it (triggers SelectedIndexChanged in OnSelectedTopicChanged)
              RadListDataItem item = new RadListDataItem(topicName, id);
              radListTopics.Items.Add(item);
              // Setting SelectedValue runs radListTopics_SelectedIndexChanged before the topic is
              // in stockTopics. The handler finds no match and unchecks the box, and the next line
              // checks it again.
              radListTopics.SelectedValue = id;

              chkTopicEnabled.Checked = true; // will auto-trigger symbols to be shown.

              // add to the list of topics
              stockTopics.Add(new StockTopic() { Id = id, IsEnabled = true, Name = topicName });

              ErrorLog.Log("Added a new topic: " + topicName);
            }
          }
          // Runs whenever the connection opened, even if the insert did not affect exactly one
          // row.
          this.ToggleNewTopic(false);
        }
      }
      catch (Exception ex)
      {
        ErrorLog.Log("Failed adding new topic.", ex);
        MessageBox.Show("Sorry but an error occurred: " + ex.Message);
      }
      finally
      {
        // Race Stopper
        UiDatabaseConnMutex.Release();
      }
    }

    private void btnNewTopic_Click(object sender, EventArgs e)
    {
      this.textTopicName.Text = "";
      this.ToggleNewTopic(true);
      textTopicName.Focus();
    }

    private void btnCancelNewTopic_Click(object sender, EventArgs e)
    {
      this.ToggleNewTopic(false);
    }

    /// <summary>
    /// Toggle visibility of controls so they change with state.
    /// <para/> Saving a new topic requires showing the new name text box and save and cancel buttons.
    /// </summary>
    private void ToggleNewTopic(bool showNewTopicControls)
    {
      this.btnNewTopic.Visible = !showNewTopicControls;
      this.radListTopics.Visible = !showNewTopicControls;
      this.chkTopicEnabled.Visible = !showNewTopicControls;

      this.btnCancelNewTopic.Visible = showNewTopicControls;
      this.btnSaveTopic.Visible = showNewTopicControls;
      this.textTopicName.Visible = showNewTopicControls;
    }

    /// <summary>
    /// Load available symbols for the configured market
    /// </summary>
    private async Task LoadSymbolList(uint topicId)
    {
      DataTable symbolSource = new DataTable("symbols");

      // gets fields in display order except ID.
      string sql = @"SELECT `ID`, `name`, `symbol` FROM `stock` WHERE `topicID` = @topicId ORDER BY `name`;";

      if (await DBConnectGUIAsync())
        using (MySqlCommand cmd = new MySqlCommand("", dbConnGUI))
        {
          cmd.CommandText = sql;
          cmd.Parameters.AddWithValue("topicId", topicId);

          using (MySqlDataAdapter adapter = new MySqlDataAdapter(cmd))
          {
            adapter.Fill(symbolSource);
          }
        }

      // When the connection fails, the empty table is bound, which clears the grid.
      this.gridSymbols.DataSource = symbolSource;
      this.labelSymbolCount.Text = $"({symbolSource.Rows.Count})";
    }

    /// <summary>
    /// handler for topics drop down selection changed event (based on hubID)
    /// </summary>
    private async void radListTopics_SelectedIndexChanged(object sender, Telerik.WinControls.UI.Data.PositionChangedEventArgs e)
    {
      RadDropDownList listBox = sender as RadDropDownList;

      uint topicId = 0;
      // topicId stays 0 when nothing is selected.
      if (listBox.SelectedItem != null)
        topicId = Convert.ToUInt32(listBox.SelectedValue);

      // (UI) Toggle enable based on value in enabled array.
      chkTopicEnabled.Checked = false; // START ANEW
      var match = stockTopics.Where(w => w.Id == topicId).FirstOrDefault();
      if (match != null)
        this.chkTopicEnabled.Checked = match.IsEnabled;

      // A delete on the pool thread may be using dbConnGUI.
      await UiDatabaseConnMutex.WaitAsync();
      try
      {
        await this.LoadSymbolList(topicId);
      }
      finally
      {
        // Race Stopper
        UiDatabaseConnMutex.Release();
      }
    }

    /// <summary>
    /// Check box event for topic enablement (fires on click)
    /// </summary>
    private async void chkTopicEnabled_Click(object sender, EventArgs e)
    {
      // Click is raised after the CheckBox has toggled, so Checked already holds the requested
      // state.
      if (radListTopics.SelectedItem == null)
      {
        MessageBox.Show("Please select a topic first");
        return;
      }

      CheckBox chkBox = this.chkTopicEnabled;
      bool isEnabled = chkBox.Checked;
      bool success = true;

      try
      {
        chkBox.Enabled = false;
        RadDropDownList listBox = radListTopics;

        uint topicId = 0;
        if (listBox.SelectedItem != null)
          topicId = Convert.ToUInt32(listBox.SelectedValue);

        // (UI) Toggle enable based on value in enabled array.
        var topic = stockTopics.Where(w => w.Id == topicId).FirstOrDefault();
        // The database is written only when the cached state differs from the check box.
        if (topic != null && topic.IsEnabled != isEnabled)
        {
          success = await SaveTopicEnablementAsync(topic, isEnabled);
          // update the cache topic only to ensure consistency with the database.
          if (success)
            topic.IsEnabled = isEnabled;
          else
            chkBox.Checked = topic.IsEnabled; // revert the check box.
        }

        if (!success)
          MessageBox.Show("Sorry but I couldn't save that enablement change.");
      }
      finally
      {
        chkBox.Enabled = true;
      }
    }

    /// <summary>
    /// Save a topic enablement change to enable or disable a sock topic from the feed
    /// </summary>
    /// <param name="topic"></param>
    /// <param name="enabled"></param>
    /// <returns></returns>
    private async Task<bool> SaveTopicEnablementAsync(StockTopic topic, bool enabled)
    {
      bool success = false;
      string sql = @"
UPDATE `stock_topic` 
	SET `enabled` = @enable 
WHERE `ID` = @topicId
;";
      try
      {
        if ( await this.DBConnectGUIAsync())
          using (MySqlCommand cmd = new MySqlCommand("", dbConnGUI))
          {
            using (MySqlTransaction tran = cmd.Connection.BeginTransaction())
            {
              cmd.CommandText = sql;
              cmd.Parameters.AddWithValue("enable", enabled);
              cmd.Parameters.AddWithValue("topicId", topic.Id);

              if (await cmd.ExecuteNonQueryAsync() == 1)
                success = true; // row was updated
              else
                tran.Rollback();

              if (success)
                tran.Commit();
            }
          }

        string tense = enabled ? "enabled" : "disabled";
        if (success)
          ErrorLog.Log("The topic " + topic.Name + " was " + tense + ".");
      }
      catch (Exception ex)
      {
        ErrorLog.Log("Failed updating topic enablement.", ex);
      }
      return success;
    }

    /// <summary>
    /// Text change event handler with delay timer that searches for the symbol typed                                  
    /// </summary>
    private void textBoxSymbol_TextChanged(object sender, EventArgs e)
    {
      // Each keystroke restarts the 330 ms timer, so the feed is queried only after typing pauses.
      // Blank text leaves the timer stopped.
      searchDelayTimer.Stop();

      RadTextBox textBox = sender as RadTextBox;

      if (textBox != null && !string.IsNullOrWhiteSpace(textBox.Text))
        searchDelayTimer.Start();
    }

    /// <summary>
    /// Handler to feach symbol info when a symbol is typed.
    /// </summary>
    private async void searchDelayTimer_Tick(object sender, EventArgs e)
    {
      searchDelayTimer.Stop();
      string symbol = textBoxSymbolAdd.Text.Trim();

      // hack - single symbols usually want front month.
      if (symbol.Length == 2 && !symbol.Contains('*') )
      {
        textBoxSymbolAdd.Text += "*1";
        textBoxSymbolAdd.SelectionStart = 2;
        textBoxSymbolAdd.SelectionLength = 2;
      }
      else
        this.labelSymbolName.Text = await GetSymbolNameAsync(symbol);

    }

    /// <summary>
    /// Gets the stock name from the data feed if it exists, else an empty string.
    /// </summary>
    /// <param name="symbol">Symbol to lookup</param>
    /// <returns>empty or the symbol name string</returns>
    private async Task<string> GetSymbolNameAsync(string symbol)
    {
      string symbolName = "";

      if (!string.IsNullOrWhiteSpace(symbol))
      {
        var stock = await this.GetStockAsync(symbol);
        if (stock != null)
        {
          symbolName = FuturesUtil.GetContractMonth(stock.Symbol, FuturesUtil.MonthNameStyle.Abbreviation) + " " + stock.Name;
        }
      }
      return symbolName;
    }

    /// <summary>
    /// Gets a stock from the data feed
    /// </summary>
    /// <param name="symbol">Symbol to lookup</param>
    /// <returns>null or a stock</returns>
    private async Task<Stock> GetStockAsync(string symbol)
    {
      try
      {
        return await this.dataApi.GetStockDetailAsync(symbol);
      }
      catch (Exception ex)
      {
        string msg = $"Details lookup failed.";
        ErrorLog.Log(ErrorLogType.Error, msg + ex.ToString());
      }
      return null;
    }

    /// <summary>
    /// Handle Enter key to add a symbol instead of/ in addition to clicking the button
    /// </summary>
    private async void textBoxSymbolAdd_PreviewKeyDown(object sender, PreviewKeyDownEventArgs e)
    {
      if (e.KeyCode == Keys.Return)
      {
        try
        {
          this.btnAddSymbol.Enabled = false;

          await this.AddNewSymbolAsync();
        }
        finally
        {
          this.btnAddSymbol.Enabled = true;
        }
      }
    }
    private async void btnAddSymbol_Click(object sender, EventArgs e)
    {
      try
      {
        this.btnAddSymbol.Enabled = false;

        await this.AddNewSymbolAsync();
      }
      finally
      {
        this.btnAddSymbol.Enabled = true;
      }

    }

    /// <summary>
    /// Add a new symbol to the db and grid view.
    /// </summary>
    private async Task AddNewSymbolAsync()
    {
      string symbol = textBoxSymbolAdd.Text.Trim();

      if (string.IsNullOrEmpty(symbol))
      {
        MessageBox.Show("Please enter a symbol first.");
        return;
      }

      if (radListTopics.SelectedItem == null)
      {
        MessageBox.Show("Please select a topic first");
        return;
      }

      Stock stock = await this.GetStockAsync(symbol);
      if (stock == null)
      {
        MessageBox.Show("Sorry I couldn't find that symbol");
        return;
      }

      // we didn't resolve * in the request symbol, so formulate the contract name from
      // the symbol that we got back.
      if (stock.Symbol == symbol)
        stock.Name = FuturesUtil.GetContractMonthYear(stock.Symbol, FuturesUtil.MonthNameStyle.Abbreviation, FuturesUtil.YearStyle.Abbreviation) + " " + stock.Name;
      stock.BaseCode = await dataApi.GetBaseCode(stock.Symbol, true);

      uint topicId = Convert.ToUInt32(radListTopics.SelectedItem.Value);

      bool success = await AddSymbolAsync(stock, symbol, topicId);

      if (success)
      {
        ErrorLog.Log("Added the symbol " + symbol + " to the " + radListTopics.Text + " topic.");
        await this.LoadSymbolList(topicId);

        // Scroll to the added row and select it
        for (int i = 0; i < this.gridSymbols.RowCount; i++)
        {
          // Both sides are upper-cased, so the match holds whatever case the grid value has.
          if (this.gridSymbols.Rows[i].Cells["symbol"].Value.ToString().ToUpper().Equals(symbol.ToUpper()))
          {
            this.gridSymbols.Rows[i].IsSelected = true;
            this.gridSymbols.Rows[i].IsCurrent = true;
            this.gridSymbols.Rows[i].EnsureVisible();
            break;
          }
        }
      }
      else
        MessageBox.Show("Sorry but I couldn't add the symbol to the topic");
    }

    /// <summary>
    /// Add a symbol with its display tags to a topic in the database.
    /// </summary>
    /// <param name="stock">Local representation of a typical market stock</param>
    /// <param name="symbol">User request string for this market symbol</param>
    /// <param name="topicId">db id of the topic</param>
    /// <returns>bool indicating success</returns>
    private async Task<bool> AddSymbolAsync(Stock stock, string symbol, uint topicId)
    {
      bool success = false;

      string sqlInsert = @"INSERT INTO `stock` 
(`name`, `topicID`, `datafeedChar`, `symbol`, `output`, `volume`, `priceChange`, `price`, `lastTrade`)
VALUES (@name, @topicId, @charId, @symbol, 1, @volume, @priceChange, @price, @lastTrade)
;";
      try
      {
        if (await this.DBConnectGUIAsync())
        {
          using (MySqlCommand cmd = new MySqlCommand("", dbConnGUI))
          {
            using (MySqlTransaction tran = cmd.Connection.BeginTransaction())
            {
              cmd.CommandText = sqlInsert;
              cmd.Parameters.AddWithValue("name", stock.Name);
              // `symbol` keeps the request string, which may hold '*', while `datafeedChar` gets
              // the contract the feed returned. The read cycle resolves `symbol` again each time.
              cmd.Parameters.AddWithValue("symbol", symbol); // Yahoo symbols are '^GSPC' for example, but this is the request symbol
              cmd.Parameters.AddWithValue("charId", stock.Symbol); // contract symbol like /ESZ23
              cmd.Parameters.AddWithValue("topicId", topicId);
              cmd.Parameters.AddWithValue("volume", stock.Volume);
              cmd.Parameters.AddWithValue("priceChange", stock.IntradayChange);
              cmd.Parameters.AddWithValue("price", stock.IntradayCurrent ?? stock.LastValue);
              cmd.Parameters.AddWithValue("lastTrade", stock.CurrentTradeTimestamp.LocalDateTime.ToString("yyyy-MM-dd HH:mm:ss"));

              uint newId = 0;
              if (await cmd.ExecuteNonQueryAsync() == 1)
              {
                newId = Convert.ToUInt32(cmd.LastInsertedId);

                // save the first 4 tags for Javascript display formting (these can be updated later if they need tweaks)
                // This happens when the user adds a symbol (to get it in quick). When the symbol sits in the list, then one or two will update
                // per minute to keep the description block real-time.
                cmd.CommandText = sqlSaveTags;
                cmd.Parameters.Clear();
                cmd.Parameters.AddWithValue("stockID", newId);
                cmd.Parameters.AddWithValue("tagType", "text");
                cmd.Parameters.AddWithValue("tagKey", "displaySymbol");
                cmd.Parameters.AddWithValue("tagValue", stock.Symbol);

                // Success rests on this displaySymbol insert and on the displayDate tag; the two
                // results in between are not checked.
                if (await cmd.ExecuteNonQueryAsync() >= 0)
                {
                  // Display Requirements.
                  // #1
                  string strValue = GenerateDisplayValue(stock.IntradayChange, stock.BaseCode, true);
                  await ExecuteTagAsync("displayChange", strValue, "text", newId, cmd);

                  // #2
                  strValue = GenerateDisplayValue(stock.IntradayCurrent ?? stock.LastValue, stock.BaseCode, true);
                  await ExecuteTagAsync("displayPrice", strValue, "text", newId, cmd);

                  // #3 
                  strValue = FuturesUtil.GetContractMonthYear(stock.Symbol, FuturesUtil.MonthNameStyle.Abbreviation, FuturesUtil.YearStyle.FullYear);
                  if (await ExecuteTagAsync("displayDate", strValue, "text", newId, cmd) >= 0)
                    success = true;
                }
              }
              else tran.Rollback();

              tran.Commit();
            }
          }
        }
      }
      catch (Exception ex)
      {
        ErrorLog.Log("Failed adding new symbol to the topic.", ex);
        success = false;
      }

      return success;
    }

    /// <summary>
    /// Runs the insert-if-missing, then the update when one is supplied. The result is the update's
    /// row count in that case and the insert's otherwise. It is -1 when either throws; the error is
    /// logged, not rethrown.
    /// </summary>
    private async Task<int> ExecuteTagAsync(
      string key, string value, string tagType, uint stockId, MySqlCommand cmdIns, MySqlCommand cmdUpd = null)
    {
      cmdIns.Parameters["stockID"].Value = stockId;
      cmdIns.Parameters["tagKey"].Value = key;
      cmdIns.Parameters["tagValue"].Value = value;
      cmdIns.Parameters["tagType"].Value = tagType;

      if (cmdUpd != null)
      {
        cmdUpd.Parameters["stockID"].Value = stockId;
        cmdUpd.Parameters["tagKey"].Value = key;
        cmdUpd.Parameters["tagValue"].Value = value;
        cmdUpd.Parameters["tagType"].Value = tagType;
      }

      int result;
      try
      {
        result = await cmdIns.ExecuteNonQueryAsync();
        if (cmdUpd != null)
          result = await cmdUpd.ExecuteNonQueryAsync();
      }
      catch (Exception ex)
      {
        result = -1;
        ErrorLog.Log("Failed updating tag " + key + " : " + value + " : " + tagType, ex);
      }

      return result;
    }

    private void SetupSymbolsContextMenu()
    {
      this.symbolsContextMenu = new RadContextMenu();

      var menuItemRemove = new RadMenuItem("Remove");
      menuItemRemove.Click += gridSymbols_Delete;
      symbolsContextMenu.Items.Add(menuItemRemove);
    }

    private void gridSymbols_ContextMenuOpening(object sender, ContextMenuOpeningEventArgs e)
    {
      e.ContextMenu = symbolsContextMenu.DropDown;
    }

    /// <summary>
    /// Event handler for removing a symbol from the sql database based on selections 
    /// made with a right click that opens a context menu in the grid view.
    /// </summary>
    private async void gridSymbols_Delete(object sender, EventArgs e)
    {
      RadMenuItem menuItemRemove = sender as RadMenuItem;
      menuItemRemove.Enabled = false;
      // Taken before the confirmation, so the prompt and the deleted rows match the selection at
      // click time.
      int removeCount = gridSymbols.SelectedRows.Count;
      string removeSymbol = "";

      try
      {
        // For finer GUI control (removeing the row from the grid while we are processing all the items)
        var progress = new Progress<GridViewRowInfo>(r => { gridSymbols.Rows.Remove(r); } );

        List<GridViewRowInfo> selectedRows = null;
        if (removeCount > 0)
        {
          selectedRows = new List<GridViewRowInfo>(gridSymbols.SelectedRows);

          removeSymbol = (selectedRows[0].DataBoundItem as DataRowView)["name"].ToString();

          // Confirm removal
          if (MessageBox.Show(removeCount == 1 ? "Remove " + removeSymbol + " now?" :
            $"Remove the {removeCount} selected commodities?", "Confirm Removal", MessageBoxButtons.OKCancel, MessageBoxIcon.Question, MessageBoxDefaultButton.Button1) == DialogResult.OK)
          {
            // The pool thread uses dbConnGUI, so it holds the mutex like every other user.
            await UiDatabaseConnMutex.WaitAsync();
            try
            {
              await Task.Run(() =>
              {
                // process on separate thread so the UI updates as we step this away.
                return DeleteSymbolsAsync(selectedRows, progress);
              } );
            }
            finally
            {
              // Race Stopper
              UiDatabaseConnMutex.Release();
            }
          }
        }
        return;
      }
      catch (Exception ex)
      {
        MessageBox.Show("Delete error: " + ex.Message);
      }
      finally
      {
        // (GUI) Update the symbol count display
        menuItemRemove.Enabled = true;
        // Runs in finally so the count shows the rows left after partial deletes or errors.
        labelSymbolCount.Text = $"({gridSymbols.Rows.Count})";
      }
    }

    /// <summary>
    /// Handle removal of symbols asynchronously so the event handler can exit
    /// </summary>
    private async Task<int> DeleteSymbolsAsync(List<GridViewRowInfo> itemRows, IProgress<GridViewRowInfo> progress)
    {
      int cnt = 0;
      foreach(GridViewRowInfo row in itemRows)
      {
        var dataRowView = row.DataBoundItem as DataRowView;
        var id = dataRowView["id"].ToString();
        var name = dataRowView["name"].ToString();
        var symbol = dataRowView["symbol"].ToString();

        // A row leaves the grid only after its delete succeeded; failed rows stay visible.
        if (await this.RemoveSymbolAsync(id, name, symbol))
        {
          ++cnt;
          progress.Report(row); // handles GUI updates until we process everything
        }
      }
      return cnt;
    }

    private async Task<bool> RemoveSymbolAsync(string symbolId, string symbolName, string symbol)
    {
      bool success = true;
      string errorContextMsg = "";
      try
      {
        string delSql = @"
                    DELETE FROM `stock` WHERE `id` =  @symbolId; ";

        // errorContextMsg is updated before each stage so the log says which step failed.
        errorContextMsg = $"Opening the destination database."; // SAFETY: always provide a fail message for sql operations - ALWAYS!
        string removedMessage = "";
        if (await this.DBConnectGUIAsync())
        {
          using (MySqlCommand cmd = new MySqlCommand("", this.dbConnGUI))
          {
            cmd.CommandText = delSql;
            cmd.Parameters.AddWithValue("symbolId", symbolId);

            errorContextMsg = $"Removing the symbol";
            // The affected-row count is not checked, so deleting an ID that is already gone still
            // counts as success.
            await cmd.ExecuteNonQueryAsync();
            removedMessage = $"Removed {symbol} {symbolName}.";
            ErrorLog.Log( ErrorLogType.Display, $"{symbolId} - {removedMessage}");
          }
        }
      }
      catch (System.Exception ex)
      {
        ErrorLog.Log("ERROR: Failed: " + errorContextMsg, ex); // SAFETY: logging is always appropriate flow control for fails
        // Runs on the pool thread, so the message box is shown on the UI thread.
        this.Invoke((MethodInvoker)(() => MessageBox.Show("An error occurred - please see the log for details.")));

        success = false;
      }

      return success;
    }

  } // FormMain
}
