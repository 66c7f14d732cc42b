namespace CommodityReader
{
  partial class FormMain
  {
    private System.ComponentModel.IContainer components = null;

    protected override void Dispose(bool disposing)
    {
      if (disposing && (components != null))
      {
        components.Dispose();
      }
      base.Dispose(disposing);
    }

    #region Windows Form Designer generated code

    private void InitializeComponent()
    {
      this.components = new System.ComponentModel.Container();
      System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(FormMain));
      Telerik.WinControls.UI.GridViewTextBoxColumn gridViewTextBoxColumn1 = new Telerik.WinControls.UI.GridViewTextBoxColumn();
      Telerik.WinControls.UI.GridViewTextBoxColumn gridViewTextBoxColumn2 = new Telerik.WinControls.UI.GridViewTextBoxColumn();
      Telerik.WinControls.UI.GridViewTextBoxColumn gridViewTextBoxColumn3 = new Telerik.WinControls.UI.GridViewTextBoxColumn();
      Telerik.WinControls.UI.TableViewDefinition tableViewDefinition1 = new Telerik.WinControls.UI.TableViewDefinition();
      this.textBoxStatus = new System.Windows.Forms.TextBox();
      this.radButtonPlayPause = new Telerik.WinControls.UI.RadButton();
      this.imageListControls = new System.Windows.Forms.ImageList(this.components);
      this.textBoxClock = new System.Windows.Forms.TextBox();
      this.groupBox5 = new System.Windows.Forms.GroupBox();
      this.textBoxInstance = new System.Windows.Forms.TextBox();
      this.label1 = new System.Windows.Forms.Label();
      this.groupBox1 = new System.Windows.Forms.GroupBox();
      this.btnApplyApiKey = new Telerik.WinControls.UI.RadButton();
      this.labelDocumentation = new System.Windows.Forms.Label();
      this.textApiKey = new System.Windows.Forms.TextBox();
      this.label5 = new System.Windows.Forms.Label();
      this.label15 = new System.Windows.Forms.Label();
      this.label16 = new System.Windows.Forms.Label();
      this.numericUpDownDatafeedInterval = new System.Windows.Forms.NumericUpDown();
      this.groupBox3 = new System.Windows.Forms.GroupBox();
      this.textBoxMySqlPort = new System.Windows.Forms.TextBox();
      this.label9 = new System.Windows.Forms.Label();
      this.textBoxFlowURL = new System.Windows.Forms.TextBox();
      this.label2 = new System.Windows.Forms.Label();
      this.radButtonGetDBInfo = new Telerik.WinControls.UI.RadButton();
      this.radButtonTestDBConnect = new Telerik.WinControls.UI.RadButton();
      this.textBoxMysqlDatabase = new System.Windows.Forms.TextBox();
      this.label8 = new System.Windows.Forms.Label();
      this.textBoxMysqlPassword = new System.Windows.Forms.TextBox();
      this.textBoxMysqlUserid = new System.Windows.Forms.TextBox();
      this.textBoxMysqlServer = new System.Windows.Forms.TextBox();
      this.label4 = new System.Windows.Forms.Label();
      this.label6 = new System.Windows.Forms.Label();
      this.label7 = new System.Windows.Forms.Label();
      this.label10 = new System.Windows.Forms.Label();
      this.pictureBoxDBStatus = new System.Windows.Forms.PictureBox();
      this.timerDatafeed = new System.Windows.Forms.Timer(this.components);
      this.toolTip = new System.Windows.Forms.ToolTip(this.components);
      this.radPageViewMain = new Telerik.WinControls.UI.RadPageView();
      this.radPageRun = new Telerik.WinControls.UI.RadPageViewPage();
      this.radGroupBox2 = new Telerik.WinControls.UI.RadGroupBox();
      this.radGroupBox1 = new Telerik.WinControls.UI.RadGroupBox();
      this.radButtonReadNow = new Telerik.WinControls.UI.RadButton();
      this.radPageSetup = new Telerik.WinControls.UI.RadPageViewPage();
      this.radPageViewCommodities = new Telerik.WinControls.UI.RadPageViewPage();
      this.radListTopics = new Telerik.WinControls.UI.RadDropDownList();
      this.grpBoxSymbols = new Telerik.WinControls.UI.RadGroupBox();
      this.textBoxSymbolAdd = new Telerik.WinControls.UI.RadTextBox();
      this.labelSymbolCount = new System.Windows.Forms.Label();
      this.labelSymbolName = new System.Windows.Forms.Label();
      this.btnAddSymbol = new Telerik.WinControls.UI.RadButton();
      this.gridSymbols = new Telerik.WinControls.UI.RadGridView();
      this.chkTopicEnabled = new System.Windows.Forms.CheckBox();
      this.btnNewTopic = new Telerik.WinControls.UI.RadButton();
      this.label11 = new System.Windows.Forms.Label();
      this.label3 = new System.Windows.Forms.Label();
      this.comboBoxContentGroup = new System.Windows.Forms.ComboBox();
      this.btnCancelNewTopic = new Telerik.WinControls.UI.RadButton();
      this.btnSaveTopic = new Telerik.WinControls.UI.RadButton();
      this.textTopicName = new System.Windows.Forms.TextBox();
      this.imageListStatus = new System.Windows.Forms.ImageList(this.components);
      this.timerTestDatabase = new System.Windows.Forms.Timer(this.components);
      this.searchDelayTimer = new System.Windows.Forms.Timer(this.components);
      ((System.ComponentModel.ISupportInitialize)(this.radButtonPlayPause)).BeginInit();
      this.groupBox5.SuspendLayout();
      this.groupBox1.SuspendLayout();
      ((System.ComponentModel.ISupportInitialize)(this.btnApplyApiKey)).BeginInit();
      ((System.ComponentModel.ISupportInitialize)(this.numericUpDownDatafeedInterval)).BeginInit();
      this.groupBox3.SuspendLayout();
      ((System.ComponentModel.ISupportInitialize)(this.radButtonGetDBInfo)).BeginInit();
      ((System.ComponentModel.ISupportInitialize)(this.radButtonTestDBConnect)).BeginInit();
      ((System.ComponentModel.ISupportInitialize)(this.pictureBoxDBStatus)).BeginInit();
      ((System.ComponentModel.ISupportInitialize)(this.radPageViewMain)).BeginInit();
      this.radPageViewMain.SuspendLayout();
      this.radPageRun.SuspendLayout();
      ((System.ComponentModel.ISupportInitialize)(this.radGroupBox2)).BeginInit();
      this.radGroupBox2.SuspendLayout();
      ((System.ComponentModel.ISupportInitialize)(this.radGroupBox1)).BeginInit();
      this.radGroupBox1.SuspendLayout();
      ((System.ComponentModel.ISupportInitialize)(this.radButtonReadNow)).BeginInit();
      this.radPageSetup.SuspendLayout();
      this.radPageViewCommodities.SuspendLayout();
      ((System.ComponentModel.ISupportInitialize)(this.radListTopics)).BeginInit();
      ((System.ComponentModel.ISupportInitialize)(this.grpBoxSymbols)).BeginInit();
      this.grpBoxSymbols.SuspendLayout();
      ((System.ComponentModel.ISupportInitialize)(this.textBoxSymbolAdd)).BeginInit();
      ((System.ComponentModel.ISupportInitialize)(this.btnAddSymbol)).BeginInit();
      ((System.ComponentModel.ISupportInitialize)(this.gridSymbols)).BeginInit();
      ((System.ComponentModel.ISupportInitialize)(this.gridSymbols.MasterTemplate)).BeginInit();
      ((System.ComponentModel.ISupportInitialize)(this.btnNewTopic)).BeginInit();
      ((System.ComponentModel.ISupportInitialize)(this.btnCancelNewTopic)).BeginInit();
      ((System.ComponentModel.ISupportInitialize)(this.btnSaveTopic)).BeginInit();
      this.SuspendLayout();
      // 
      // textBoxStatus
      // 
      this.textBoxStatus.BackColor = System.Drawing.Color.LemonChiffon;
      this.textBoxStatus.Font = new System.Drawing.Font("Microsoft Sans Serif", 14.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
      this.textBoxStatus.Location = new System.Drawing.Point(28, 50);
      this.textBoxStatus.Multiline = true;
      this.textBoxStatus.Name = "textBoxStatus";
      this.textBoxStatus.ReadOnly = true;
      this.textBoxStatus.Size = new System.Drawing.Size(400, 110);
      this.textBoxStatus.TabIndex = 0;
      this.textBoxStatus.TabStop = false;
      // 
      // radButtonPlayPause
      // 
      this.radButtonPlayPause.BackColor = System.Drawing.SystemColors.ControlLightLight;
      this.radButtonPlayPause.ImageIndex = 3;
      this.radButtonPlayPause.ImageList = this.imageListControls;
      this.radButtonPlayPause.Location = new System.Drawing.Point(213, 51);
      this.radButtonPlayPause.Name = "radButtonPlayPause";
      this.radButtonPlayPause.RootElement.ControlBounds = new System.Drawing.Rectangle(213, 51, 110, 24);
      this.radButtonPlayPause.Size = new System.Drawing.Size(34, 37);
      this.radButtonPlayPause.TabIndex = 1;
      this.radButtonPlayPause.Click += new System.EventHandler(this.radButtonPlayPause_Click);
      // 
      // imageListControls
      // 
      this.imageListControls.ImageStream = ((System.Windows.Forms.ImageListStreamer)(resources.GetObject("imageListControls.ImageStream")));
      this.imageListControls.TransparentColor = System.Drawing.Color.Transparent;
      this.imageListControls.Images.SetKeyName(0, "");
      this.imageListControls.Images.SetKeyName(1, "");
      this.imageListControls.Images.SetKeyName(2, "");
      this.imageListControls.Images.SetKeyName(3, "");
      this.imageListControls.Images.SetKeyName(4, "");
      // 
      // textBoxClock
      // 
      this.textBoxClock.BackColor = System.Drawing.Color.LemonChiffon;
      this.textBoxClock.Font = new System.Drawing.Font("Microsoft Sans Serif", 24F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
      this.textBoxClock.Location = new System.Drawing.Point(28, 47);
      this.textBoxClock.Name = "textBoxClock";
      this.textBoxClock.ReadOnly = true;
      this.textBoxClock.Size = new System.Drawing.Size(161, 44);
      this.textBoxClock.TabIndex = 0;
      this.textBoxClock.TabStop = false;
      this.textBoxClock.TextAlign = System.Windows.Forms.HorizontalAlignment.Center;
      // 
      // groupBox5
      // 
      this.groupBox5.Controls.Add(this.textBoxInstance);
      this.groupBox5.Controls.Add(this.label1);
      this.groupBox5.Font = new System.Drawing.Font("Microsoft Sans Serif", 9.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
      this.groupBox5.Location = new System.Drawing.Point(8, 3);
      this.groupBox5.Name = "groupBox5";
      this.groupBox5.Size = new System.Drawing.Size(464, 64);
      this.groupBox5.TabIndex = 0;
      this.groupBox5.TabStop = false;
      this.groupBox5.Text = "Instance";
      // 
      // textBoxInstance
      // 
      this.textBoxInstance.BackColor = System.Drawing.Color.White;
      this.textBoxInstance.Font = new System.Drawing.Font("Microsoft Sans Serif", 9.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
      this.textBoxInstance.Location = new System.Drawing.Point(88, 24);
      this.textBoxInstance.Name = "textBoxInstance";
      this.textBoxInstance.Size = new System.Drawing.Size(363, 22);
      this.textBoxInstance.TabIndex = 1;
      this.textBoxInstance.TextChanged += new System.EventHandler(this.textBoxInstance_TextChanged);
      // 
      // label1
      // 
      this.label1.AutoSize = true;
      this.label1.BackColor = System.Drawing.Color.Transparent;
      this.label1.Font = new System.Drawing.Font("Microsoft Sans Serif", 9.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
      this.label1.Location = new System.Drawing.Point(8, 27);
      this.label1.Name = "label1";
      this.label1.Size = new System.Drawing.Size(44, 16);
      this.label1.TabIndex = 0;
      this.label1.Text = "Name";
      // 
      // groupBox1
      // 
      this.groupBox1.Controls.Add(this.btnApplyApiKey);
      this.groupBox1.Controls.Add(this.labelDocumentation);
      this.groupBox1.Controls.Add(this.textApiKey);
      this.groupBox1.Controls.Add(this.label5);
      this.groupBox1.Controls.Add(this.label15);
      this.groupBox1.Controls.Add(this.label16);
      this.groupBox1.Controls.Add(this.numericUpDownDatafeedInterval);
      this.groupBox1.Font = new System.Drawing.Font("Microsoft Sans Serif", 9.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
      this.groupBox1.Location = new System.Drawing.Point(8, 286);
      this.groupBox1.Name = "groupBox1";
      this.groupBox1.Size = new System.Drawing.Size(465, 105);
      this.groupBox1.TabIndex = 2;
      this.groupBox1.TabStop = false;
      this.groupBox1.Text = "Datafeed";
      // 
      // btnApplyApiKey
      // 
      this.btnApplyApiKey.BackColor = System.Drawing.SystemColors.ControlLightLight;
      this.btnApplyApiKey.Font = new System.Drawing.Font("Microsoft Sans Serif", 9.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
      this.btnApplyApiKey.Location = new System.Drawing.Point(344, 67);
      this.btnApplyApiKey.Name = "btnApplyApiKey";
      this.btnApplyApiKey.RootElement.ControlBounds = new System.Drawing.Rectangle(344, 67, 110, 24);
      this.btnApplyApiKey.Size = new System.Drawing.Size(107, 22);
      this.btnApplyApiKey.TabIndex = 6;
      this.btnApplyApiKey.Text = "Apply Key";
      this.btnApplyApiKey.Click += new System.EventHandler(this.btnApplyApiKey_Click);
      // 
      // labelDocumentation
      // 
      this.labelDocumentation.AutoSize = true;
      this.labelDocumentation.Cursor = System.Windows.Forms.Cursors.Hand;
      this.labelDocumentation.Font = new System.Drawing.Font("Segoe UI", 9.75F, System.Drawing.FontStyle.Underline, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
      this.labelDocumentation.ForeColor = System.Drawing.Color.Blue;
      this.labelDocumentation.Location = new System.Drawing.Point(355, 32);
      this.labelDocumentation.Name = "labelDocumentation";
      this.labelDocumentation.Size = new System.Drawing.Size(96, 17);
      this.labelDocumentation.TabIndex = 3;
      this.labelDocumentation.Text = "Documentation";
      this.labelDocumentation.Click += new System.EventHandler(this.labelDocumentation_Click);
      // 
      // textApiKey
      // 
      this.textApiKey.BackColor = System.Drawing.Color.White;
      this.textApiKey.Font = new System.Drawing.Font("Microsoft Sans Serif", 9.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
      this.textApiKey.Location = new System.Drawing.Point(88, 67);
      this.textApiKey.Name = "textApiKey";
      this.textApiKey.Size = new System.Drawing.Size(250, 22);
      this.textApiKey.TabIndex = 5;
      this.textApiKey.TextChanged += new System.EventHandler(this.textApiKey_TextChanged);
      // 
      // label5
      // 
      this.label5.AutoSize = true;
      this.label5.BackColor = System.Drawing.Color.Transparent;
      this.label5.Font = new System.Drawing.Font("Microsoft Sans Serif", 9.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
      this.label5.Location = new System.Drawing.Point(9, 70);
      this.label5.Name = "label5";
      this.label5.Size = new System.Drawing.Size(54, 16);
      this.label5.TabIndex = 4;
      this.label5.Text = "API Key";
      // 
      // label15
      // 
      this.label15.AutoSize = true;
      this.label15.BackColor = System.Drawing.Color.Transparent;
      this.label15.Font = new System.Drawing.Font("Microsoft Sans Serif", 9.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
      this.label15.Location = new System.Drawing.Point(9, 32);
      this.label15.Name = "label15";
      this.label15.Size = new System.Drawing.Size(78, 16);
      this.label15.TabIndex = 0;
      this.label15.Text = "Read every";
      // 
      // label16
      // 
      this.label16.AutoSize = true;
      this.label16.BackColor = System.Drawing.Color.Transparent;
      this.label16.Font = new System.Drawing.Font("Microsoft Sans Serif", 9.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
      this.label16.Location = new System.Drawing.Point(160, 33);
      this.label16.Name = "label16";
      this.label16.Size = new System.Drawing.Size(59, 16);
      this.label16.TabIndex = 2;
      this.label16.Text = "seconds";
      // 
      // numericUpDownDatafeedInterval
      // 
      this.numericUpDownDatafeedInterval.BackColor = System.Drawing.Color.White;
      this.numericUpDownDatafeedInterval.Location = new System.Drawing.Point(88, 31);
      this.numericUpDownDatafeedInterval.Maximum = new decimal(new int[] { 9999, 0, 0, 0 });
      this.numericUpDownDatafeedInterval.Minimum = new decimal(new int[] { 1, 0, 0, 0 });
      this.numericUpDownDatafeedInterval.Name = "numericUpDownDatafeedInterval";
      this.numericUpDownDatafeedInterval.Size = new System.Drawing.Size(66, 22);
      this.numericUpDownDatafeedInterval.TabIndex = 1;
      this.numericUpDownDatafeedInterval.TextAlign = System.Windows.Forms.HorizontalAlignment.Center;
      this.numericUpDownDatafeedInterval.Value = new decimal(new int[] { 8899, 0, 0, 0 });
      this.numericUpDownDatafeedInterval.ValueChanged += new System.EventHandler(this.numericUpDownDatafeedInterval_ValueChanged);
      // 
      // groupBox3
      // 
      this.groupBox3.Controls.Add(this.textBoxMySqlPort);
      this.groupBox3.Controls.Add(this.label9);
      this.groupBox3.Controls.Add(this.textBoxFlowURL);
      this.groupBox3.Controls.Add(this.label2);
      this.groupBox3.Controls.Add(this.radButtonGetDBInfo);
      this.groupBox3.Controls.Add(this.radButtonTestDBConnect);
      this.groupBox3.Controls.Add(this.textBoxMysqlDatabase);
      this.groupBox3.Controls.Add(this.label8);
      this.groupBox3.Controls.Add(this.textBoxMysqlPassword);
      this.groupBox3.Controls.Add(this.textBoxMysqlUserid);
      this.groupBox3.Controls.Add(this.textBoxMysqlServer);
      this.groupBox3.Controls.Add(this.label4);
      this.groupBox3.Controls.Add(this.label6);
      this.groupBox3.Controls.Add(this.label7);
      this.groupBox3.Font = new System.Drawing.Font("Microsoft Sans Serif", 9.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
      this.groupBox3.Location = new System.Drawing.Point(7, 73);
      this.groupBox3.Name = "groupBox3";
      this.groupBox3.Size = new System.Drawing.Size(465, 207);
      this.groupBox3.TabIndex = 1;
      this.groupBox3.TabStop = false;
      this.groupBox3.Text = "MySQL";
      // 
      // textBoxMySqlPort
      // 
      this.textBoxMySqlPort.BackColor = System.Drawing.Color.White;
      this.textBoxMySqlPort.Location = new System.Drawing.Point(89, 78);
      this.textBoxMySqlPort.Name = "textBoxMySqlPort";
      this.textBoxMySqlPort.Size = new System.Drawing.Size(121, 22);
      this.textBoxMySqlPort.TabIndex = 6;
      this.textBoxMySqlPort.TextChanged += new System.EventHandler(this.textBoxMySqlPort_TextChanged);
      // 
      // label9
      // 
      this.label9.AutoSize = true;
      this.label9.BackColor = System.Drawing.Color.Transparent;
      this.label9.Location = new System.Drawing.Point(9, 81);
      this.label9.Name = "label9";
      this.label9.Size = new System.Drawing.Size(31, 16);
      this.label9.TabIndex = 5;
      this.label9.Text = "Port";
      // 
      // textBoxFlowURL
      // 
      this.textBoxFlowURL.BackColor = System.Drawing.Color.White;
      this.textBoxFlowURL.Location = new System.Drawing.Point(89, 21);
      this.textBoxFlowURL.Name = "textBoxFlowURL";
      this.textBoxFlowURL.Size = new System.Drawing.Size(250, 22);
      this.textBoxFlowURL.TabIndex = 1;
      // 
      // label2
      // 
      this.label2.AutoSize = true;
      this.label2.BackColor = System.Drawing.Color.Transparent;
      this.label2.Location = new System.Drawing.Point(9, 24);
      this.label2.Name = "label2";
      this.label2.Size = new System.Drawing.Size(65, 16);
      this.label2.TabIndex = 0;
      this.label2.Text = "Flow URL";
      // 
      // radButtonGetDBInfo
      // 
      this.radButtonGetDBInfo.BackColor = System.Drawing.SystemColors.ControlLightLight;
      this.radButtonGetDBInfo.Font = new System.Drawing.Font("Microsoft Sans Serif", 9.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
      this.radButtonGetDBInfo.Location = new System.Drawing.Point(345, 21);
      this.radButtonGetDBInfo.Name = "radButtonGetDBInfo";
      this.radButtonGetDBInfo.RootElement.ControlBounds = new System.Drawing.Rectangle(345, 21, 110, 24);
      this.radButtonGetDBInfo.Size = new System.Drawing.Size(107, 37);
      this.radButtonGetDBInfo.TabIndex = 2;
      this.radButtonGetDBInfo.Text = "Get DB Info from Flow URL";
      this.radButtonGetDBInfo.TextWrap = true;
      this.radButtonGetDBInfo.Click += new System.EventHandler(this.radButtonGetDBInfo_Click);
      // 
      // radButtonTestDBConnect
      // 
      this.radButtonTestDBConnect.BackColor = System.Drawing.SystemColors.ControlLightLight;
      this.radButtonTestDBConnect.Font = new System.Drawing.Font("Microsoft Sans Serif", 9.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
      this.radButtonTestDBConnect.Location = new System.Drawing.Point(345, 150);
      this.radButtonTestDBConnect.Name = "radButtonTestDBConnect";
      this.radButtonTestDBConnect.RootElement.ControlBounds = new System.Drawing.Rectangle(345, 150, 110, 24);
      this.radButtonTestDBConnect.Size = new System.Drawing.Size(107, 37);
      this.radButtonTestDBConnect.TabIndex = 13;
      this.radButtonTestDBConnect.Text = "Test Connection";
      this.radButtonTestDBConnect.Click += new System.EventHandler(this.buttonTestDBConnect_Click);
      // 
      // textBoxMysqlDatabase
      // 
      this.textBoxMysqlDatabase.BackColor = System.Drawing.Color.White;
      this.textBoxMysqlDatabase.Location = new System.Drawing.Point(89, 107);
      this.textBoxMysqlDatabase.Name = "textBoxMysqlDatabase";
      this.textBoxMysqlDatabase.Size = new System.Drawing.Size(250, 22);
      this.textBoxMysqlDatabase.TabIndex = 8;
      this.textBoxMysqlDatabase.TextChanged += new System.EventHandler(this.textBoxMysqlDatabase_TextChanged);
      // 
      // label8
      // 
      this.label8.AutoSize = true;
      this.label8.BackColor = System.Drawing.Color.Transparent;
      this.label8.Location = new System.Drawing.Point(9, 109);
      this.label8.Name = "label8";
      this.label8.Size = new System.Drawing.Size(67, 16);
      this.label8.TabIndex = 7;
      this.label8.Text = "Database";
      // 
      // textBoxMysqlPassword
      // 
      this.textBoxMysqlPassword.BackColor = System.Drawing.Color.White;
      this.textBoxMysqlPassword.ImeMode = System.Windows.Forms.ImeMode.NoControl;
      this.textBoxMysqlPassword.Location = new System.Drawing.Point(89, 165);
      this.textBoxMysqlPassword.Name = "textBoxMysqlPassword";
      this.textBoxMysqlPassword.PasswordChar = '*';
      this.textBoxMysqlPassword.Size = new System.Drawing.Size(250, 22);
      this.textBoxMysqlPassword.TabIndex = 12;
      this.textBoxMysqlPassword.Text = "YOUR_DB_PASSWORD";
      this.textBoxMysqlPassword.TextChanged += new System.EventHandler(this.textBoxMysqlPassword_TextChanged);
      // 
      // textBoxMysqlUserid
      // 
      this.textBoxMysqlUserid.BackColor = System.Drawing.Color.White;
      this.textBoxMysqlUserid.ImeMode = System.Windows.Forms.ImeMode.NoControl;
      this.textBoxMysqlUserid.Location = new System.Drawing.Point(89, 136);
      this.textBoxMysqlUserid.Name = "textBoxMysqlUserid";
      this.textBoxMysqlUserid.Size = new System.Drawing.Size(250, 22);
      this.textBoxMysqlUserid.TabIndex = 10;
      this.textBoxMysqlUserid.TextChanged += new System.EventHandler(this.textBoxMysqlUserid_TextChanged);
      // 
      // textBoxMysqlServer
      // 
      this.textBoxMysqlServer.BackColor = System.Drawing.Color.White;
      this.textBoxMysqlServer.Location = new System.Drawing.Point(89, 50);
      this.textBoxMysqlServer.Name = "textBoxMysqlServer";
      this.textBoxMysqlServer.Size = new System.Drawing.Size(250, 22);
      this.textBoxMysqlServer.TabIndex = 4;
      this.textBoxMysqlServer.TextChanged += new System.EventHandler(this.textBoxMysqlServer_TextChanged);
      // 
      // label4
      // 
      this.label4.AutoSize = true;
      this.label4.BackColor = System.Drawing.Color.Transparent;
      this.label4.Location = new System.Drawing.Point(9, 139);
      this.label4.Name = "label4";
      this.label4.Size = new System.Drawing.Size(47, 16);
      this.label4.TabIndex = 9;
      this.label4.Text = "Userid";
      // 
      // label6
      // 
      this.label6.AutoSize = true;
      this.label6.BackColor = System.Drawing.Color.Transparent;
      this.label6.Location = new System.Drawing.Point(9, 168);
      this.label6.Name = "label6";
      this.label6.Size = new System.Drawing.Size(67, 16);
      this.label6.TabIndex = 11;
      this.label6.Text = "Password";
      // 
      // label7
      // 
      this.label7.AutoSize = true;
      this.label7.BackColor = System.Drawing.Color.Transparent;
      this.label7.Location = new System.Drawing.Point(9, 53);
      this.label7.Name = "label7";
      this.label7.Size = new System.Drawing.Size(47, 16);
      this.label7.TabIndex = 3;
      this.label7.Text = "Server";
      // 
      // label10
      // 
      this.label10.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left)));
      this.label10.AutoSize = true;
      this.label10.Font = new System.Drawing.Font("Microsoft Sans Serif", 14.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
      this.label10.Location = new System.Drawing.Point(60, 461);
      this.label10.Name = "label10";
      this.label10.Size = new System.Drawing.Size(190, 24);
      this.label10.TabIndex = 1;
      this.label10.Text = "Database Connection";
      // 
      // pictureBoxDBStatus
      // 
      this.pictureBoxDBStatus.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left)));
      this.pictureBoxDBStatus.ErrorImage = null;
      this.pictureBoxDBStatus.Image = ((System.Drawing.Image)(resources.GetObject("pictureBoxDBStatus.Image")));
      this.pictureBoxDBStatus.Location = new System.Drawing.Point(22, 457);
      this.pictureBoxDBStatus.Name = "pictureBoxDBStatus";
      this.pictureBoxDBStatus.Size = new System.Drawing.Size(32, 32);
      this.pictureBoxDBStatus.TabIndex = 7;
      this.pictureBoxDBStatus.TabStop = false;
      // 
      // timerDatafeed
      // 
      this.timerDatafeed.Interval = 1000;
      this.timerDatafeed.Tick += new System.EventHandler(this.timerDatafeed_Tick);
      // 
      // radPageViewMain
      // 
      this.radPageViewMain.BackColor = System.Drawing.SystemColors.ControlLightLight;
      this.radPageViewMain.Controls.Add(this.radPageRun);
      this.radPageViewMain.Controls.Add(this.radPageSetup);
      this.radPageViewMain.Controls.Add(this.radPageViewCommodities);
      this.radPageViewMain.DefaultPage = this.radPageRun;
      this.radPageViewMain.Font = new System.Drawing.Font("Microsoft Sans Serif", 9.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
      this.radPageViewMain.Location = new System.Drawing.Point(0, 0);
      this.radPageViewMain.Name = "radPageViewMain";
      this.radPageViewMain.RootElement.ControlBounds = new System.Drawing.Rectangle(0, 0, 400, 300);
      this.radPageViewMain.SelectedPage = this.radPageRun;
      this.radPageViewMain.Size = new System.Drawing.Size(500, 451);
      this.radPageViewMain.TabIndex = 0;
      ((Telerik.WinControls.UI.RadPageViewStripElement)(this.radPageViewMain.GetChildAt(0))).StripButtons = Telerik.WinControls.UI.StripViewButtons.Auto;
      ((Telerik.WinControls.UI.RadPageViewStripElement)(this.radPageViewMain.GetChildAt(0))).ShowItemCloseButton = false;
      // 
      // radPageRun
      // 
      this.radPageRun.Controls.Add(this.radGroupBox2);
      this.radPageRun.Controls.Add(this.radGroupBox1);
      this.radPageRun.ItemSize = new System.Drawing.SizeF(41F, 28F);
      this.radPageRun.Location = new System.Drawing.Point(10, 37);
      this.radPageRun.Name = "radPageRun";
      this.radPageRun.Size = new System.Drawing.Size(479, 403);
      this.radPageRun.Text = "Run";
      // 
      // radGroupBox2
      // 
      this.radGroupBox2.AccessibleRole = System.Windows.Forms.AccessibleRole.Grouping;
      this.radGroupBox2.BackColor = System.Drawing.SystemColors.ControlLightLight;
      this.radGroupBox2.Controls.Add(this.textBoxStatus);
      this.radGroupBox2.Font = new System.Drawing.Font("Segoe UI", 12F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
      this.radGroupBox2.GroupBoxStyle = Telerik.WinControls.UI.RadGroupBoxStyle.Office;
      this.radGroupBox2.HeaderText = "Status";
      this.radGroupBox2.Location = new System.Drawing.Point(12, 135);
      this.radGroupBox2.Name = "radGroupBox2";
      this.radGroupBox2.RootElement.ControlBounds = new System.Drawing.Rectangle(12, 135, 200, 100);
      this.radGroupBox2.Size = new System.Drawing.Size(456, 183);
      this.radGroupBox2.TabIndex = 9;
      this.radGroupBox2.Text = "Status";
      // 
      // radGroupBox1
      // 
      this.radGroupBox1.AccessibleRole = System.Windows.Forms.AccessibleRole.Grouping;
      this.radGroupBox1.BackColor = System.Drawing.SystemColors.ControlLightLight;
      this.radGroupBox1.Controls.Add(this.radButtonReadNow);
      this.radGroupBox1.Controls.Add(this.textBoxClock);
      this.radGroupBox1.Controls.Add(this.radButtonPlayPause);
      this.radGroupBox1.Font = new System.Drawing.Font("Segoe UI", 12F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
      this.radGroupBox1.GroupBoxStyle = Telerik.WinControls.UI.RadGroupBoxStyle.Office;
      this.radGroupBox1.HeaderText = "Countdown";
      this.radGroupBox1.Location = new System.Drawing.Point(12, 15);
      this.radGroupBox1.Name = "radGroupBox1";
      this.radGroupBox1.RootElement.ControlBounds = new System.Drawing.Rectangle(12, 15, 200, 100);
      this.radGroupBox1.Size = new System.Drawing.Size(456, 114);
      this.radGroupBox1.TabIndex = 8;
      this.radGroupBox1.Text = "Countdown";
      // 
      // radButtonReadNow
      // 
      this.radButtonReadNow.BackColor = System.Drawing.SystemColors.ControlLightLight;
      this.radButtonReadNow.Enabled = false;
      this.radButtonReadNow.Font = new System.Drawing.Font("Microsoft Sans Serif", 14.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
      this.radButtonReadNow.Location = new System.Drawing.Point(294, 51);
      this.radButtonReadNow.Name = "radButtonReadNow";
      this.radButtonReadNow.RootElement.ControlBounds = new System.Drawing.Rectangle(294, 51, 110, 24);
      this.radButtonReadNow.RootElement.Enabled = false;
      this.radButtonReadNow.Size = new System.Drawing.Size(134, 38);
      this.radButtonReadNow.TabIndex = 38;
      this.radButtonReadNow.Text = "Read Now";
      this.radButtonReadNow.Click += new System.EventHandler(this.buttonReadNow_Click);
      // 
      // radPageSetup
      // 
      this.radPageSetup.Controls.Add(this.groupBox5);
      this.radPageSetup.Controls.Add(this.groupBox1);
      this.radPageSetup.Controls.Add(this.groupBox3);
      this.radPageSetup.ItemSize = new System.Drawing.SizeF(52F, 28F);
      this.radPageSetup.Location = new System.Drawing.Point(10, 37);
      this.radPageSetup.Name = "radPageSetup";
      this.radPageSetup.Size = new System.Drawing.Size(479, 403);
      this.radPageSetup.Text = "Setup";
      // 
      // radPageViewCommodities
      // 
      this.radPageViewCommodities.Controls.Add(this.radListTopics);
      this.radPageViewCommodities.Controls.Add(this.grpBoxSymbols);
      this.radPageViewCommodities.Controls.Add(this.chkTopicEnabled);
      this.radPageViewCommodities.Controls.Add(this.btnNewTopic);
      this.radPageViewCommodities.Controls.Add(this.label11);
      this.radPageViewCommodities.Controls.Add(this.label3);
      this.radPageViewCommodities.Controls.Add(this.comboBoxContentGroup);
      this.radPageViewCommodities.Controls.Add(this.btnCancelNewTopic);
      this.radPageViewCommodities.Controls.Add(this.btnSaveTopic);
      this.radPageViewCommodities.Controls.Add(this.textTopicName);
      this.radPageViewCommodities.ItemSize = new System.Drawing.SizeF(95F, 28F);
      this.radPageViewCommodities.Location = new System.Drawing.Point(10, 37);
      this.radPageViewCommodities.Name = "radPageViewCommodities";
      this.radPageViewCommodities.Size = new System.Drawing.Size(479, 403);
      this.radPageViewCommodities.Text = "Commodities";
      this.radPageViewCommodities.ToolTipText = "Setup Topics and Commodities";
      // 
      // radListTopics
      // 
      this.radListTopics.BackColor = System.Drawing.SystemColors.ControlLightLight;
      this.radListTopics.DropDownAnimationEnabled = true;
      this.radListTopics.Font = new System.Drawing.Font("Segoe UI", 10F);
      this.radListTopics.Location = new System.Drawing.Point(102, 36);
      this.radListTopics.Name = "radListTopics";
      this.radListTopics.RootElement.ControlBounds = new System.Drawing.Rectangle(102, 36, 125, 20);
      this.radListTopics.RootElement.StretchVertically = true;
      this.radListTopics.Size = new System.Drawing.Size(290, 23);
      this.radListTopics.TabIndex = 4;
      this.radListTopics.SelectedIndexChanged += new Telerik.WinControls.UI.Data.PositionChangedEventHandler(this.radListTopics_SelectedIndexChanged);
      // 
      // grpBoxSymbols
      // 
      this.grpBoxSymbols.AccessibleRole = System.Windows.Forms.AccessibleRole.Grouping;
      this.grpBoxSymbols.BackColor = System.Drawing.SystemColors.ControlLightLight;
      this.grpBoxSymbols.Controls.Add(this.textBoxSymbolAdd);
      this.grpBoxSymbols.Controls.Add(this.labelSymbolCount);
      this.grpBoxSymbols.Controls.Add(this.labelSymbolName);
      this.grpBoxSymbols.Controls.Add(this.btnAddSymbol);
      this.grpBoxSymbols.Controls.Add(this.gridSymbols);
      this.grpBoxSymbols.Font = new System.Drawing.Font("Segoe UI", 11F);
      this.grpBoxSymbols.HeaderText = "Symbols";
      this.grpBoxSymbols.Location = new System.Drawing.Point(2, 76);
      this.grpBoxSymbols.Name = "grpBoxSymbols";
      this.grpBoxSymbols.RootElement.ControlBounds = new System.Drawing.Rectangle(2, 76, 200, 100);
      this.grpBoxSymbols.Size = new System.Drawing.Size(476, 324);
      this.grpBoxSymbols.TabIndex = 8;
      this.grpBoxSymbols.Text = "Symbols";
      // 
      // textBoxSymbolAdd
      // 
      this.textBoxSymbolAdd.BackColor = System.Drawing.SystemColors.ControlLightLight;
      this.textBoxSymbolAdd.CharacterCasing = System.Windows.Forms.CharacterCasing.Upper;
      this.textBoxSymbolAdd.Font = new System.Drawing.Font("Segoe UI", 10F);
      this.textBoxSymbolAdd.Location = new System.Drawing.Point(303, 18);
      this.textBoxSymbolAdd.Name = "textBoxSymbolAdd";
      this.textBoxSymbolAdd.RootElement.ControlBounds = new System.Drawing.Rectangle(303, 18, 100, 20);
      this.textBoxSymbolAdd.RootElement.StretchVertically = true;
      this.textBoxSymbolAdd.Size = new System.Drawing.Size(78, 23);
      this.textBoxSymbolAdd.TabIndex = 2;
      this.textBoxSymbolAdd.TextChanged += new System.EventHandler(this.textBoxSymbol_TextChanged);
      this.textBoxSymbolAdd.PreviewKeyDown += new System.Windows.Forms.PreviewKeyDownEventHandler(this.textBoxSymbolAdd_PreviewKeyDown);
      // 
      // labelSymbolCount
      // 
      this.labelSymbolCount.AutoSize = true;
      this.labelSymbolCount.BackColor = System.Drawing.Color.Aqua;
      this.labelSymbolCount.Font = new System.Drawing.Font("Segoe UI", 11F);
      this.labelSymbolCount.Location = new System.Drawing.Point(72, 0);
      this.labelSymbolCount.Name = "labelSymbolCount";
      this.labelSymbolCount.Padding = new System.Windows.Forms.Padding(0, 1, 0, 2);
      this.labelSymbolCount.Size = new System.Drawing.Size(35, 23);
      this.labelSymbolCount.TabIndex = 0;
      this.labelSymbolCount.Text = "(88)";
      // 
      // labelSymbolName
      // 
      this.labelSymbolName.AutoEllipsis = true;
      this.labelSymbolName.BackColor = System.Drawing.Color.Transparent;
      this.labelSymbolName.Font = new System.Drawing.Font("Microsoft Sans Serif", 9.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
      this.labelSymbolName.Location = new System.Drawing.Point(6, 21);
      this.labelSymbolName.Name = "labelSymbolName";
      this.labelSymbolName.Size = new System.Drawing.Size(291, 16);
      this.labelSymbolName.TabIndex = 1;
      this.labelSymbolName.Text = "... symbol name ...";
      this.labelSymbolName.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
      // 
      // btnAddSymbol
      // 
      this.btnAddSymbol.BackColor = System.Drawing.SystemColors.ControlLightLight;
      this.btnAddSymbol.Font = new System.Drawing.Font("Microsoft Sans Serif", 9.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
      this.btnAddSymbol.Location = new System.Drawing.Point(387, 19);
      this.btnAddSymbol.Name = "btnAddSymbol";
      this.btnAddSymbol.RootElement.ControlBounds = new System.Drawing.Rectangle(387, 19, 110, 24);
      this.btnAddSymbol.Size = new System.Drawing.Size(84, 21);
      this.btnAddSymbol.TabIndex = 3;
      this.btnAddSymbol.Text = "Add Symbol";
      this.btnAddSymbol.Click += new System.EventHandler(this.btnAddSymbol_Click);
      // 
      // gridSymbols
      // 
      this.gridSymbols.BackColor = System.Drawing.SystemColors.ControlLightLight;
      this.gridSymbols.Location = new System.Drawing.Point(9, 46);
      // 
      // 
      // 
      this.gridSymbols.MasterTemplate.AllowAddNewRow = false;
      this.gridSymbols.MasterTemplate.AllowColumnReorder = false;
      this.gridSymbols.MasterTemplate.AllowDragToGroup = false;
      this.gridSymbols.MasterTemplate.AllowEditRow = false;
      this.gridSymbols.MasterTemplate.AllowRowResize = false;
      this.gridSymbols.MasterTemplate.AutoGenerateColumns = false;
      this.gridSymbols.MasterTemplate.ClipboardPasteMode = Telerik.WinControls.UI.GridViewClipboardPasteMode.Disable;
      gridViewTextBoxColumn1.AllowGroup = false;
      gridViewTextBoxColumn1.AllowHide = false;
      gridViewTextBoxColumn1.AllowReorder = false;
      gridViewTextBoxColumn1.FieldName = "symbol";
      gridViewTextBoxColumn1.HeaderText = "Symbol";
      gridViewTextBoxColumn1.IsPinned = true;
      gridViewTextBoxColumn1.MaxLength = 40;
      gridViewTextBoxColumn1.MaxWidth = 80;
      gridViewTextBoxColumn1.MinWidth = 20;
      gridViewTextBoxColumn1.Name = "symbol";
      gridViewTextBoxColumn1.PinPosition = Telerik.WinControls.UI.PinnedColumnPosition.Left;
      gridViewTextBoxColumn1.TextAlignment = System.Drawing.ContentAlignment.TopLeft;
      gridViewTextBoxColumn2.AllowGroup = false;
      gridViewTextBoxColumn2.FieldName = "name";
      gridViewTextBoxColumn2.HeaderText = "Name";
      gridViewTextBoxColumn2.MinWidth = 20;
      gridViewTextBoxColumn2.Name = "name";
      gridViewTextBoxColumn2.TextAlignment = System.Drawing.ContentAlignment.TopLeft;
      gridViewTextBoxColumn2.Width = 370;
      gridViewTextBoxColumn3.FieldName = "ID";
      gridViewTextBoxColumn3.HeaderText = "ID";
      gridViewTextBoxColumn3.IsVisible = false;
      gridViewTextBoxColumn3.Name = "id";
      gridViewTextBoxColumn3.ReadOnly = true;
      gridViewTextBoxColumn3.VisibleInColumnChooser = false;
      this.gridSymbols.MasterTemplate.Columns.AddRange(new Telerik.WinControls.UI.GridViewDataColumn[] {
            gridViewTextBoxColumn1,
            gridViewTextBoxColumn2,
            gridViewTextBoxColumn3});
      this.gridSymbols.MasterTemplate.MultiSelect = true;
      this.gridSymbols.MasterTemplate.ViewDefinition = tableViewDefinition1;
      this.gridSymbols.Name = "gridSymbols";
      this.gridSymbols.ReadOnly = true;
      this.gridSymbols.RootElement.ControlBounds = new System.Drawing.Rectangle(9, 46, 240, 150);
      this.gridSymbols.Size = new System.Drawing.Size(462, 273);
      this.gridSymbols.TabIndex = 4;
      this.gridSymbols.ThemeName = "Office2010Blue";
      this.gridSymbols.ContextMenuOpening += new Telerik.WinControls.UI.ContextMenuOpeningEventHandler(this.gridSymbols_ContextMenuOpening);
      // 
      // chkTopicEnabled
      // 
      this.chkTopicEnabled.AutoSize = true;
      this.chkTopicEnabled.Location = new System.Drawing.Point(398, 39);
      this.chkTopicEnabled.Name = "chkTopicEnabled";
      this.chkTopicEnabled.Size = new System.Drawing.Size(77, 20);
      this.chkTopicEnabled.TabIndex = 6;
      this.chkTopicEnabled.Text = "Enabled";
      this.chkTopicEnabled.UseVisualStyleBackColor = true;
      this.chkTopicEnabled.Click += new System.EventHandler(this.chkTopicEnabled_Click);
      // 
      // btnNewTopic
      // 
      this.btnNewTopic.BackColor = System.Drawing.SystemColors.ControlLightLight;
      this.btnNewTopic.Font = new System.Drawing.Font("Microsoft Sans Serif", 9.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
      this.btnNewTopic.Location = new System.Drawing.Point(54, 36);
      this.btnNewTopic.Name = "btnNewTopic";
      this.btnNewTopic.RootElement.ControlBounds = new System.Drawing.Rectangle(54, 36, 110, 24);
      this.btnNewTopic.Size = new System.Drawing.Size(42, 22);
      this.btnNewTopic.TabIndex = 3;
      this.btnNewTopic.Text = "New";
      this.btnNewTopic.Click += new System.EventHandler(this.btnNewTopic_Click);
      // 
      // label11
      // 
      this.label11.AutoSize = true;
      this.label11.BackColor = System.Drawing.Color.Transparent;
      this.label11.Font = new System.Drawing.Font("Microsoft Sans Serif", 9.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
      this.label11.Location = new System.Drawing.Point(3, 39);
      this.label11.Name = "label11";
      this.label11.Size = new System.Drawing.Size(49, 16);
      this.label11.TabIndex = 2;
      this.label11.Text = "Topics";
      // 
      // label3
      // 
      this.label3.AutoSize = true;
      this.label3.BackColor = System.Drawing.Color.Transparent;
      this.label3.Font = new System.Drawing.Font("Microsoft Sans Serif", 9.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
      this.label3.Location = new System.Drawing.Point(3, 10);
      this.label3.Name = "label3";
      this.label3.Size = new System.Drawing.Size(92, 16);
      this.label3.TabIndex = 0;
      this.label3.Text = "Content Group";
      // 
      // comboBoxContentGroup
      // 
      this.comboBoxContentGroup.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
      this.comboBoxContentGroup.Enabled = false;
      this.comboBoxContentGroup.FormattingEnabled = true;
      this.comboBoxContentGroup.Location = new System.Drawing.Point(102, 7);
      this.comboBoxContentGroup.Name = "comboBoxContentGroup";
      this.comboBoxContentGroup.Size = new System.Drawing.Size(374, 23);
      this.comboBoxContentGroup.Sorted = true;
      this.comboBoxContentGroup.TabIndex = 1;
      this.comboBoxContentGroup.SelectedIndexChanged += new System.EventHandler(this.comboBoxContentGroup_SelectedIndexChanged);
      // 
      // btnCancelNewTopic
      // 
      this.btnCancelNewTopic.BackColor = System.Drawing.SystemColors.ControlLightLight;
      this.btnCancelNewTopic.Font = new System.Drawing.Font("Microsoft Sans Serif", 9.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
      this.btnCancelNewTopic.Location = new System.Drawing.Point(409, 36);
      this.btnCancelNewTopic.Name = "btnCancelNewTopic";
      this.btnCancelNewTopic.RootElement.ControlBounds = new System.Drawing.Rectangle(409, 36, 110, 24);
      this.btnCancelNewTopic.Size = new System.Drawing.Size(67, 22);
      this.btnCancelNewTopic.TabIndex = 7;
      this.btnCancelNewTopic.Text = "Cancel";
      this.btnCancelNewTopic.Visible = false;
      this.btnCancelNewTopic.Click += new System.EventHandler(this.btnCancelNewTopic_Click);
      // 
      // btnSaveTopic
      // 
      this.btnSaveTopic.BackColor = System.Drawing.SystemColors.ControlLightLight;
      this.btnSaveTopic.Font = new System.Drawing.Font("Microsoft Sans Serif", 9.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
      this.btnSaveTopic.Location = new System.Drawing.Point(319, 36);
      this.btnSaveTopic.Name = "btnSaveTopic";
      this.btnSaveTopic.RootElement.ControlBounds = new System.Drawing.Rectangle(319, 36, 110, 24);
      this.btnSaveTopic.Size = new System.Drawing.Size(84, 22);
      this.btnSaveTopic.TabIndex = 5;
      this.btnSaveTopic.Text = "Add Topic";
      this.btnSaveTopic.Visible = false;
      this.btnSaveTopic.Click += new System.EventHandler(this.btnSaveTopic_Click);
      // 
      // textTopicName
      // 
      this.textTopicName.BackColor = System.Drawing.Color.White;
      this.textTopicName.Font = new System.Drawing.Font("Microsoft Sans Serif", 9.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
      this.textTopicName.Location = new System.Drawing.Point(102, 36);
      this.textTopicName.Name = "textTopicName";
      this.textTopicName.Size = new System.Drawing.Size(211, 22);
      this.textTopicName.TabIndex = 7;
      this.textTopicName.Visible = false;
      // 
      // imageListStatus
      // 
      this.imageListStatus.ImageStream = ((System.Windows.Forms.ImageListStreamer)(resources.GetObject("imageListStatus.ImageStream")));
      this.imageListStatus.TransparentColor = System.Drawing.Color.Transparent;
      this.imageListStatus.Images.SetKeyName(0, "green_light.png");
      this.imageListStatus.Images.SetKeyName(1, "red_light.png");
      // 
      // timerTestDatabase
      // 
      this.timerTestDatabase.Interval = 300000;
      this.timerTestDatabase.Tick += new System.EventHandler(this.timerTestDatabase_Tick);
      // 
      // searchDelayTimer
      // 
      this.searchDelayTimer.Interval = 330;
      this.searchDelayTimer.Tick += new System.EventHandler(this.searchDelayTimer_Tick);
      // 
      // FormMain
      // 
      this.AutoScaleDimensions = new System.Drawing.SizeF(7F, 15F);
      this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
      this.BackColor = System.Drawing.Color.Gainsboro;
      this.ClientSize = new System.Drawing.Size(500, 497);
      this.Controls.Add(this.radPageViewMain);
      this.Controls.Add(this.pictureBoxDBStatus);
      this.Controls.Add(this.label10);
      this.Font = new System.Drawing.Font("Microsoft Sans Serif", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
      this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.Fixed3D;
      this.Icon = ((System.Drawing.Icon)(resources.GetObject("$this.Icon")));
      this.MaximizeBox = false;
      this.Name = "FormMain";
      this.Text = "Dummy Reader";
      this.FormClosing += new System.Windows.Forms.FormClosingEventHandler(this.FormMain_FormClosing);
      this.FormClosed += new System.Windows.Forms.FormClosedEventHandler(this.FormMain_FormClosed);
      this.Load += new System.EventHandler(this.FormMain_Load);
      ((System.ComponentModel.ISupportInitialize)(this.radButtonPlayPause)).EndInit();
      this.groupBox5.ResumeLayout(false);
      this.groupBox5.PerformLayout();
      this.groupBox1.ResumeLayout(false);
      this.groupBox1.PerformLayout();
      ((System.ComponentModel.ISupportInitialize)(this.btnApplyApiKey)).EndInit();
      ((System.ComponentModel.ISupportInitialize)(this.numericUpDownDatafeedInterval)).EndInit();
      this.groupBox3.ResumeLayout(false);
      this.groupBox3.PerformLayout();
      ((System.ComponentModel.ISupportInitialize)(this.radButtonGetDBInfo)).EndInit();
      ((System.ComponentModel.ISupportInitialize)(this.radButtonTestDBConnect)).EndInit();
      ((System.ComponentModel.ISupportInitialize)(this.pictureBoxDBStatus)).EndInit();
      ((System.ComponentModel.ISupportInitialize)(this.radPageViewMain)).EndInit();
      this.radPageViewMain.ResumeLayout(false);
      this.radPageRun.ResumeLayout(false);
      ((System.ComponentModel.ISupportInitialize)(this.radGroupBox2)).EndInit();
      this.radGroupBox2.ResumeLayout(false);
      this.radGroupBox2.PerformLayout();
      ((System.ComponentModel.ISupportInitialize)(this.radGroupBox1)).EndInit();
      this.radGroupBox1.ResumeLayout(false);
      this.radGroupBox1.PerformLayout();
      ((System.ComponentModel.ISupportInitialize)(this.radButtonReadNow)).EndInit();
      this.radPageSetup.ResumeLayout(false);
      this.radPageViewCommodities.ResumeLayout(false);
      this.radPageViewCommodities.PerformLayout();
      ((System.ComponentModel.ISupportInitialize)(this.radListTopics)).EndInit();
      ((System.ComponentModel.ISupportInitialize)(this.grpBoxSymbols)).EndInit();
      this.grpBoxSymbols.ResumeLayout(false);
      this.grpBoxSymbols.PerformLayout();
      ((System.ComponentModel.ISupportInitialize)(this.textBoxSymbolAdd)).EndInit();
      ((System.ComponentModel.ISupportInitialize)(this.btnAddSymbol)).EndInit();
      ((System.ComponentModel.ISupportInitialize)(this.gridSymbols.MasterTemplate)).EndInit();
      ((System.ComponentModel.ISupportInitialize)(this.gridSymbols)).EndInit();
      ((System.ComponentModel.ISupportInitialize)(this.btnNewTopic)).EndInit();
      ((System.ComponentModel.ISupportInitialize)(this.btnCancelNewTopic)).EndInit();
      ((System.ComponentModel.ISupportInitialize)(this.btnSaveTopic)).EndInit();
      this.ResumeLayout(false);
      this.PerformLayout();

    }

    #endregion

    private System.Windows.Forms.GroupBox groupBox3;
    private System.Windows.Forms.TextBox textBoxMysqlDatabase;
    private System.Windows.Forms.Label label8;
    public System.Windows.Forms.TextBox textBoxMysqlPassword;
    public System.Windows.Forms.TextBox textBoxMysqlUserid;
    private System.Windows.Forms.TextBox textBoxMysqlServer;
    private System.Windows.Forms.Label label4;
    private System.Windows.Forms.Label label6;
    private System.Windows.Forms.Label label7;
    private System.Windows.Forms.Label label10;
    private System.Windows.Forms.PictureBox pictureBoxDBStatus;
    private System.Windows.Forms.Timer timerDatafeed;
    private System.Windows.Forms.NumericUpDown numericUpDownDatafeedInterval;
    private System.Windows.Forms.Label label16;
    private System.Windows.Forms.Label label15;
    private System.Windows.Forms.TextBox textBoxStatus;
    private System.Windows.Forms.TextBox textBoxClock;
    private System.Windows.Forms.GroupBox groupBox1;
    private System.Windows.Forms.ToolTip toolTip;
    private System.Windows.Forms.GroupBox groupBox5;
    private System.Windows.Forms.TextBox textBoxInstance;
    private System.Windows.Forms.Label label1;
    private Telerik.WinControls.UI.RadPageView radPageViewMain;
    private Telerik.WinControls.UI.RadPageViewPage radPageRun;
    private Telerik.WinControls.UI.RadPageViewPage radPageSetup;
    private Telerik.WinControls.UI.RadButton radButtonTestDBConnect;
    private Telerik.WinControls.UI.RadButton radButtonReadNow;
    private Telerik.WinControls.UI.RadButton radButtonPlayPause;
    private System.Windows.Forms.ImageList imageListControls;
    private System.Windows.Forms.ImageList imageListStatus;
    private Telerik.WinControls.UI.RadGroupBox radGroupBox2;
    private Telerik.WinControls.UI.RadGroupBox radGroupBox1;
    private Telerik.WinControls.UI.RadButton radButtonGetDBInfo;
    private System.Windows.Forms.TextBox textBoxFlowURL;
    private System.Windows.Forms.Label label2;
    private System.Windows.Forms.Timer timerTestDatabase;
    private System.Windows.Forms.Label label5;
    private System.Windows.Forms.Label labelDocumentation;
    private System.Windows.Forms.TextBox textApiKey;
    private System.Windows.Forms.TextBox textBoxMySqlPort;
    private System.Windows.Forms.Label label9;
    private Telerik.WinControls.UI.RadButton btnApplyApiKey;
    private Telerik.WinControls.UI.RadPageViewPage radPageViewCommodities;
    private Telerik.WinControls.UI.RadButton btnSaveTopic;
    private System.Windows.Forms.TextBox textTopicName;
    private Telerik.WinControls.UI.RadButton btnNewTopic;
    private System.Windows.Forms.Label label11;
    private System.Windows.Forms.Label label3;
    private System.Windows.Forms.ComboBox comboBoxContentGroup;
    private Telerik.WinControls.UI.RadButton btnCancelNewTopic;
    private System.Windows.Forms.CheckBox chkTopicEnabled;
    private Telerik.WinControls.UI.RadGridView gridSymbols;
    private Telerik.WinControls.UI.RadGroupBox grpBoxSymbols;
    private System.Windows.Forms.Label labelSymbolName;
    private Telerik.WinControls.UI.RadButton btnAddSymbol;
    private Telerik.WinControls.UI.RadDropDownList radListTopics;
    private System.Windows.Forms.Timer searchDelayTimer;
    private Telerik.WinControls.UI.RadTextBox textBoxSymbolAdd;
    private System.Windows.Forms.Label labelSymbolCount;
  }
}
