namespace Jalbevel
{
    partial class Form1
    {
        /// <summary>
        /// Clean up any resources being used; a running firmware update is stopped.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing)
            {
                KillBootControl();
                if (components != null)
                {
                    components.Dispose();
                }
            }
            base.Dispose(disposing);
        }

        #region Windows Form Designer generated code

        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            this.toolStrip1 = new System.Windows.Forms.ToolStrip();
            this.tsbtnReadAudit = new System.Windows.Forms.ToolStripButton();
            this.tsbtnFWUpdate = new System.Windows.Forms.ToolStripButton();
            this.toolStripLabel1 = new System.Windows.Forms.ToolStripLabel();
            this.nudCommPort = new System.Windows.Forms.NumericUpDown();
            this.tsbtnExit = new System.Windows.Forms.ToolStripButton();
            this.menuStrip1 = new System.Windows.Forms.MenuStrip();
            this.fileToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.openToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.saveToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.exitToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.statusStrip1 = new System.Windows.Forms.StatusStrip();
            this.sbPanel1 = new System.Windows.Forms.ToolStripStatusLabel();
            this.sbPanel2 = new System.Windows.Forms.ToolStripStatusLabel();
            this.splitContainer1 = new System.Windows.Forms.SplitContainer();
            this.c1CommandHolder1 = new C1.Win.C1Command.C1CommandHolder();
            this.c1OutBar1 = new C1.Win.C1Command.C1OutBar();
            this.c1OutPage1 = new C1.Win.C1Command.C1OutPage();
            this.c1ToolBar1 = new C1.Win.C1Command.C1ToolBar();
            this.c1OutPage2 = new C1.Win.C1Command.C1OutPage();
            this.c1ToolBar2 = new C1.Win.C1Command.C1ToolBar();
            this.c1OutPage3 = new C1.Win.C1Command.C1OutPage();
            this.c1ToolBar3 = new C1.Win.C1Command.C1ToolBar();
            this.c1OutPage4 = new C1.Win.C1Command.C1OutPage();
            this.c1ToolBar4 = new C1.Win.C1Command.C1ToolBar();
            this.c1CmdInfo = new C1.Win.C1Command.C1Command();
            this.c1CLInfo = new C1.Win.C1Command.C1CommandLink();
            this.c1CmdMachine = new C1.Win.C1Command.C1Command();
            this.c1CLMachine = new C1.Win.C1Command.C1CommandLink();
            this.c1CmdEnergyPeltevan = new C1.Win.C1Command.C1Command();
            this.c1CLEnergyPeltevan = new C1.Win.C1Command.C1CommandLink();
            this.c1CmdBlocking = new C1.Win.C1Command.C1Command();
            this.c1CLBlocking = new C1.Win.C1Command.C1CommandLink();
            this.c1CmdValueVend = new C1.Win.C1Command.C1Command();
            this.c1CLValueVend = new C1.Win.C1Command.C1CommandLink();
            this.c1MotorCoupling = new C1.Win.C1Command.C1Command();
            this.c1CLMotorCoupling = new C1.Win.C1Command.C1CommandLink();
            this.c1CmdPower = new C1.Win.C1Command.C1Command();
            this.c1CLPower = new C1.Win.C1Command.C1CommandLink();
            this.c1CmdDoor = new C1.Win.C1Command.C1Command();
            this.c1CLDoor = new C1.Win.C1Command.C1CommandLink();
            this.c1CmdTemperature = new C1.Win.C1Command.C1Command();
            this.c1CLtemperature = new C1.Win.C1Command.C1CommandLink();
            this.c1CmdCooling = new C1.Win.C1Command.C1Command();
            this.c1CLCooling = new C1.Win.C1Command.C1CommandLink();
            this.c1CmdData = new C1.Win.C1Command.C1Command();
            this.c1CLData = new C1.Win.C1Command.C1CommandLink();
            this.panInfo = new System.Windows.Forms.Panel();
            this.panMachine = new System.Windows.Forms.Panel();
            this.panEnergy = new System.Windows.Forms.Panel();
            this.panBlocking = new System.Windows.Forms.Panel();
            this.panValueVend = new System.Windows.Forms.Panel();
            this.panMtrCoupling = new System.Windows.Forms.Panel();
            this.panLog = new System.Windows.Forms.Panel();
            this.panDexData = new System.Windows.Forms.Panel();
            this.c1TDBGProdInfo = new C1.Win.C1TrueDBGrid.C1TrueDBGrid();
            this.c1TDBGBlockInfo = new C1.Win.C1TrueDBGrid.C1TrueDBGrid();
            this.c1TDBGValueVend = new C1.Win.C1TrueDBGrid.C1TrueDBGrid();
            this.c1tdbgMtrCoupling = new C1.Win.C1TrueDBGrid.C1TrueDBGrid();
            this.c1TdbgLog = new C1.Win.C1TrueDBGrid.C1TrueDBGrid();
            this.label5 = new System.Windows.Forms.Label();
            this.cboModel = new System.Windows.Forms.ComboBox();
            this.label7 = new System.Windows.Forms.Label();
            this.cboFrozenType = new System.Windows.Forms.ComboBox();
            this.label6 = new System.Windows.Forms.Label();
            this.nudSetPoint = new System.Windows.Forms.NumericUpDown();
            this.label8 = new System.Windows.Forms.Label();
            this.nudDefrost = new System.Windows.Forms.NumericUpDown();
            this.chkKeyPad = new System.Windows.Forms.CheckBox();
            this.chkEnableES = new System.Windows.Forms.CheckBox();
            this.chkLitePwr = new System.Windows.Forms.CheckBox();
            this.label2 = new System.Windows.Forms.Label();
            this.rbBP1 = new System.Windows.Forms.RadioButton();
            this.rbBP2 = new System.Windows.Forms.RadioButton();
            this.rbBP3 = new System.Windows.Forms.RadioButton();
            this.rbBP4 = new System.Windows.Forms.RadioButton();
            this.label1 = new System.Windows.Forms.Label();
            this.SbStart = new System.Windows.Forms.DateTimePicker();
            this.SbEnd = new System.Windows.Forms.DateTimePicker();
            this.chkSbSun = new System.Windows.Forms.CheckBox();
            this.chkSbMon = new System.Windows.Forms.CheckBox();
            this.chkSbTue = new System.Windows.Forms.CheckBox();
            this.chkSbWed = new System.Windows.Forms.CheckBox();
            this.chkSbThur = new System.Windows.Forms.CheckBox();
            this.chkSbFri = new System.Windows.Forms.CheckBox();
            this.chkSbSat = new System.Windows.Forms.CheckBox();
            this.label3 = new System.Windows.Forms.Label();
            this.tbDexData = new System.Windows.Forms.TextBox();
            this.dex1 = new PrileFen.Dex();
            this.tmrDexTo = new System.Windows.Forms.Timer(this.components);
            this.tmrStartBoot = new System.Windows.Forms.Timer(this.components);
            this.openFileDialog1 = new System.Windows.Forms.OpenFileDialog();
            this.saveFileDialog1 = new System.Windows.Forms.SaveFileDialog();
            this.toolStrip1.SuspendLayout();
            this.menuStrip1.SuspendLayout();
            this.statusStrip1.SuspendLayout();
            this.splitContainer1.Panel1.SuspendLayout();
            this.splitContainer1.Panel2.SuspendLayout();
            this.splitContainer1.SuspendLayout();
            this.SuspendLayout();
            // 
            // toolStrip1
            // 
            this.toolStrip1.Items.AddRange(new System.Windows.Forms.ToolStripItem[] { this.tsbtnReadAudit, this.tsbtnFWUpdate, this.toolStripLabel1, new System.Windows.Forms.ToolStripControlHost(this.nudCommPort), this.tsbtnExit });
            this.toolStrip1.Name = "toolStrip1";
            // 
            // tsbtnReadAudit
            // 
            this.tsbtnReadAudit.Name = "tsbtnReadAudit";
            this.tsbtnReadAudit.Text = "Read Audit";
            this.tsbtnReadAudit.Click += new System.EventHandler(this.tsbtnReadAudit_Click);
            // 
            // tsbtnFWUpdate
            // 
            this.tsbtnFWUpdate.Name = "tsbtnFWUpdate";
            this.tsbtnFWUpdate.Text = "Firmware Update";
            this.tsbtnFWUpdate.Click += new System.EventHandler(this.tsbtnFWUpdate_Click);
            // 
            // toolStripLabel1
            // 
            this.toolStripLabel1.Name = "toolStripLabel1";
            this.toolStripLabel1.Text = "COM";
            // 
            // nudCommPort
            // 
            this.nudCommPort.Name = "nudCommPort";
            this.nudCommPort.Minimum = 1;
            this.nudCommPort.Maximum = 99;
            this.nudCommPort.Value = 1;
            this.nudCommPort.MinimumSize = new System.Drawing.Size(50, 20);
            // 
            // tsbtnExit
            // 
            this.tsbtnExit.Name = "tsbtnExit";
            this.tsbtnExit.Text = "Exit";
            this.tsbtnExit.Click += new System.EventHandler(this.Exit_Click);
            // 
            // menuStrip1
            // 
            this.menuStrip1.Items.AddRange(new System.Windows.Forms.ToolStripItem[] { this.fileToolStripMenuItem });
            this.menuStrip1.Name = "menuStrip1";
            // 
            // fileToolStripMenuItem
            // 
            this.fileToolStripMenuItem.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] { this.openToolStripMenuItem, this.saveToolStripMenuItem, this.exitToolStripMenuItem });
            this.fileToolStripMenuItem.Name = "fileToolStripMenuItem";
            this.fileToolStripMenuItem.Text = "&File";
            // 
            // openToolStripMenuItem
            // 
            this.openToolStripMenuItem.Name = "openToolStripMenuItem";
            this.openToolStripMenuItem.Text = "&Open...";
            this.openToolStripMenuItem.Click += new System.EventHandler(this.openToolStripMenuItem_Click);
            // 
            // saveToolStripMenuItem
            // 
            this.saveToolStripMenuItem.Name = "saveToolStripMenuItem";
            this.saveToolStripMenuItem.Text = "&Save...";
            this.saveToolStripMenuItem.Click += new System.EventHandler(this.saveToolStripMenuItem_Click);
            // 
            // exitToolStripMenuItem
            // 
            this.exitToolStripMenuItem.Name = "exitToolStripMenuItem";
            this.exitToolStripMenuItem.Text = "E&xit";
            this.exitToolStripMenuItem.Click += new System.EventHandler(this.Exit_Click);
            // 
            // statusStrip1
            // 
            this.statusStrip1.Items.AddRange(new System.Windows.Forms.ToolStripItem[] { this.sbPanel1, this.sbPanel2 });
            this.statusStrip1.Name = "statusStrip1";
            // 
            // sbPanel1
            // 
            this.sbPanel1.Name = "sbPanel1";
            this.sbPanel1.Spring = true;
            this.sbPanel1.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // sbPanel2
            // 
            this.sbPanel2.Name = "sbPanel2";
            // 
            // splitContainer1
            // 
            this.splitContainer1.Dock = System.Windows.Forms.DockStyle.Fill;
            this.splitContainer1.Name = "splitContainer1";
            this.splitContainer1.Panel1.Controls.Add(this.c1OutBar1);
            this.splitContainer1.Panel2.Controls.Add(this.panInfo);
            this.splitContainer1.Panel2.Controls.Add(this.panMachine);
            this.splitContainer1.Panel2.Controls.Add(this.panEnergy);
            this.splitContainer1.Panel2.Controls.Add(this.panBlocking);
            this.splitContainer1.Panel2.Controls.Add(this.panValueVend);
            this.splitContainer1.Panel2.Controls.Add(this.panMtrCoupling);
            this.splitContainer1.Panel2.Controls.Add(this.panLog);
            this.splitContainer1.Panel2.Controls.Add(this.panDexData);
            this.splitContainer1.FixedPanel = System.Windows.Forms.FixedPanel.Panel1;
            this.splitContainer1.Size = new System.Drawing.Size(1000, 570);
            this.splitContainer1.SplitterDistance = 220;
            // 
            // c1OutBar1
            // 
            this.c1OutBar1.Controls.AddRange(new System.Windows.Forms.Control[] { this.c1OutPage1, this.c1OutPage2, this.c1OutPage3, this.c1OutPage4 });
            this.c1OutBar1.Dock = System.Windows.Forms.DockStyle.Fill;
            this.c1OutBar1.Name = "c1OutBar1";
            // 
            // c1OutPage1
            // 
            this.c1OutPage1.Controls.Add(this.c1ToolBar1);
            this.c1OutPage1.Name = "c1OutPage1";
            this.c1OutPage1.Text = "Setup";
            // 
            // c1ToolBar1
            // 
            this.c1ToolBar1.Location = new System.Drawing.Point(6, 19);
            this.c1ToolBar1.Name = "c1ToolBar1";
            // 
            // c1OutPage2
            // 
            this.c1OutPage2.Controls.Add(this.c1ToolBar2);
            this.c1OutPage2.Name = "c1OutPage2";
            this.c1OutPage2.Text = "Pricing";
            // 
            // c1ToolBar2
            // 
            this.c1ToolBar2.Location = new System.Drawing.Point(6, 19);
            this.c1ToolBar2.Name = "c1ToolBar2";
            // 
            // c1OutPage3
            // 
            this.c1OutPage3.Controls.Add(this.c1ToolBar3);
            this.c1OutPage3.Name = "c1OutPage3";
            this.c1OutPage3.Text = "Logs";
            // 
            // c1ToolBar3
            // 
            this.c1ToolBar3.Location = new System.Drawing.Point(6, 19);
            this.c1ToolBar3.Name = "c1ToolBar3";
            // 
            // c1OutPage4
            // 
            this.c1OutPage4.Controls.Add(this.c1ToolBar4);
            this.c1OutPage4.Name = "c1OutPage4";
            this.c1OutPage4.Text = "Audit";
            // 
            // c1ToolBar4
            // 
            this.c1ToolBar4.Location = new System.Drawing.Point(6, 19);
            this.c1ToolBar4.Name = "c1ToolBar4";
            // 
            // c1CmdInfo
            // 
            this.c1CmdInfo.Text = "Product Info";
            this.c1CmdInfo.Click += new System.EventHandler(this.c1Cmd_Click);
            // 
            // c1CLInfo
            // 
            this.c1CLInfo.Command = this.c1CmdInfo;
            this.c1ToolBar1.CommandLinks.Add(this.c1CLInfo);
            this.c1CommandHolder1.Commands.Add(this.c1CmdInfo);
            // 
            // c1CmdMachine
            // 
            this.c1CmdMachine.Text = "Machine";
            this.c1CmdMachine.Click += new System.EventHandler(this.c1Cmd_Click);
            // 
            // c1CLMachine
            // 
            this.c1CLMachine.Command = this.c1CmdMachine;
            this.c1ToolBar1.CommandLinks.Add(this.c1CLMachine);
            this.c1CommandHolder1.Commands.Add(this.c1CmdMachine);
            // 
            // c1CmdEnergyPeltevan
            // 
            this.c1CmdEnergyPeltevan.Text = "Energy Save";
            this.c1CmdEnergyPeltevan.Click += new System.EventHandler(this.c1Cmd_Click);
            // 
            // c1CLEnergyPeltevan
            // 
            this.c1CLEnergyPeltevan.Command = this.c1CmdEnergyPeltevan;
            this.c1ToolBar1.CommandLinks.Add(this.c1CLEnergyPeltevan);
            this.c1CommandHolder1.Commands.Add(this.c1CmdEnergyPeltevan);
            // 
            // c1CmdBlocking
            // 
            this.c1CmdBlocking.Text = "Block Pricing";
            this.c1CmdBlocking.Click += new System.EventHandler(this.c1Cmd_Click);
            // 
            // c1CLBlocking
            // 
            this.c1CLBlocking.Command = this.c1CmdBlocking;
            this.c1ToolBar2.CommandLinks.Add(this.c1CLBlocking);
            this.c1CommandHolder1.Commands.Add(this.c1CmdBlocking);
            // 
            // c1CmdValueVend
            // 
            this.c1CmdValueVend.Text = "Value Vend";
            this.c1CmdValueVend.Click += new System.EventHandler(this.c1Cmd_Click);
            // 
            // c1CLValueVend
            // 
            this.c1CLValueVend.Command = this.c1CmdValueVend;
            this.c1ToolBar2.CommandLinks.Add(this.c1CLValueVend);
            this.c1CommandHolder1.Commands.Add(this.c1CmdValueVend);
            // 
            // c1MotorCoupling
            // 
            this.c1MotorCoupling.Text = "Motor Coupling";
            this.c1MotorCoupling.Click += new System.EventHandler(this.c1Cmd_Click);
            // 
            // c1CLMotorCoupling
            // 
            this.c1CLMotorCoupling.Command = this.c1MotorCoupling;
            this.c1ToolBar2.CommandLinks.Add(this.c1CLMotorCoupling);
            this.c1CommandHolder1.Commands.Add(this.c1MotorCoupling);
            // 
            // c1CmdPower
            // 
            this.c1CmdPower.Text = "Power Log";
            this.c1CmdPower.Click += new System.EventHandler(this.c1Cmd_Click);
            // 
            // c1CLPower
            // 
            this.c1CLPower.Command = this.c1CmdPower;
            this.c1ToolBar3.CommandLinks.Add(this.c1CLPower);
            this.c1CommandHolder1.Commands.Add(this.c1CmdPower);
            // 
            // c1CmdDoor
            // 
            this.c1CmdDoor.Text = "Door Log";
            this.c1CmdDoor.Click += new System.EventHandler(this.c1Cmd_Click);
            // 
            // c1CLDoor
            // 
            this.c1CLDoor.Command = this.c1CmdDoor;
            this.c1ToolBar3.CommandLinks.Add(this.c1CLDoor);
            this.c1CommandHolder1.Commands.Add(this.c1CmdDoor);
            // 
            // c1CmdTemperature
            // 
            this.c1CmdTemperature.Text = "Temperature Log";
            this.c1CmdTemperature.Click += new System.EventHandler(this.c1Cmd_Click);
            // 
            // c1CLtemperature
            // 
            this.c1CLtemperature.Command = this.c1CmdTemperature;
            this.c1ToolBar3.CommandLinks.Add(this.c1CLtemperature);
            this.c1CommandHolder1.Commands.Add(this.c1CmdTemperature);
            // 
            // c1CmdCooling
            // 
            this.c1CmdCooling.Text = "Cooling Log";
            this.c1CmdCooling.Click += new System.EventHandler(this.c1Cmd_Click);
            // 
            // c1CLCooling
            // 
            this.c1CLCooling.Command = this.c1CmdCooling;
            this.c1ToolBar3.CommandLinks.Add(this.c1CLCooling);
            this.c1CommandHolder1.Commands.Add(this.c1CmdCooling);
            // 
            // c1CmdData
            // 
            this.c1CmdData.Text = "DEX Data";
            this.c1CmdData.Click += new System.EventHandler(this.c1Cmd_Click);
            // 
            // c1CLData
            // 
            this.c1CLData.Command = this.c1CmdData;
            this.c1ToolBar4.CommandLinks.Add(this.c1CLData);
            this.c1CommandHolder1.Commands.Add(this.c1CmdData);
            // 
            // panInfo
            // 
            this.panInfo.Controls.AddRange(new System.Windows.Forms.Control[] { this.c1TDBGProdInfo });
            this.panInfo.Dock = System.Windows.Forms.DockStyle.Fill;
            this.panInfo.Name = "panInfo";
            this.panInfo.Visible = false;
            // 
            // panMachine
            // 
            this.panMachine.Controls.AddRange(new System.Windows.Forms.Control[] { this.label5, this.cboModel, this.label7, this.cboFrozenType, this.label6, this.nudSetPoint, this.label8, this.nudDefrost, this.chkKeyPad });
            this.panMachine.Dock = System.Windows.Forms.DockStyle.Fill;
            this.panMachine.Name = "panMachine";
            this.panMachine.Visible = false;
            // 
            // panEnergy
            // 
            this.panEnergy.Controls.AddRange(new System.Windows.Forms.Control[] { this.chkEnableES, this.chkLitePwr });
            this.panEnergy.Dock = System.Windows.Forms.DockStyle.Fill;
            this.panEnergy.Name = "panEnergy";
            this.panEnergy.Visible = false;
            // 
            // panBlocking
            // 
            this.panBlocking.Controls.AddRange(new System.Windows.Forms.Control[] { this.label2, this.rbBP1, this.rbBP2, this.rbBP3, this.rbBP4, this.label1, this.SbStart, this.SbEnd, this.chkSbSun, this.chkSbMon, this.chkSbTue, this.chkSbWed, this.chkSbThur, this.chkSbFri, this.chkSbSat, this.c1TDBGBlockInfo });
            this.panBlocking.Dock = System.Windows.Forms.DockStyle.Fill;
            this.panBlocking.Name = "panBlocking";
            this.panBlocking.Visible = false;
            // 
            // panValueVend
            // 
            this.panValueVend.Controls.AddRange(new System.Windows.Forms.Control[] { this.label3, this.c1TDBGValueVend });
            this.panValueVend.Dock = System.Windows.Forms.DockStyle.Fill;
            this.panValueVend.Name = "panValueVend";
            this.panValueVend.Visible = false;
            // 
            // panMtrCoupling
            // 
            this.panMtrCoupling.Controls.AddRange(new System.Windows.Forms.Control[] { this.c1tdbgMtrCoupling });
            this.panMtrCoupling.Dock = System.Windows.Forms.DockStyle.Fill;
            this.panMtrCoupling.Name = "panMtrCoupling";
            this.panMtrCoupling.Visible = false;
            // 
            // panLog
            // 
            this.panLog.Controls.AddRange(new System.Windows.Forms.Control[] { this.c1TdbgLog });
            this.panLog.Dock = System.Windows.Forms.DockStyle.Fill;
            this.panLog.Name = "panLog";
            this.panLog.Visible = false;
            // 
            // panDexData
            // 
            this.panDexData.Controls.AddRange(new System.Windows.Forms.Control[] { this.tbDexData });
            this.panDexData.Dock = System.Windows.Forms.DockStyle.Fill;
            this.panDexData.Name = "panDexData";
            this.panDexData.Visible = false;
            // 
            // c1TDBGProdInfo
            // 
            this.c1TDBGProdInfo.Dock = System.Windows.Forms.DockStyle.Fill;
            this.c1TDBGProdInfo.Name = "c1TDBGProdInfo";
            this.c1TDBGProdInfo.AfterColUpdate += new C1.Win.C1TrueDBGrid.ColEventHandler(this.c1TDBGProdInfo_AfterColUpdate);
            // 
            // c1tdbgMtrCoupling
            // 
            this.c1tdbgMtrCoupling.Dock = System.Windows.Forms.DockStyle.Fill;
            this.c1tdbgMtrCoupling.Name = "c1tdbgMtrCoupling";
            // 
            // c1TdbgLog
            // 
            this.c1TdbgLog.Dock = System.Windows.Forms.DockStyle.Fill;
            this.c1TdbgLog.Name = "c1TdbgLog";
            // 
            // label5
            // 
            this.label5.Location = new System.Drawing.Point(12, 15);
            this.label5.AutoSize = true;
            this.label5.Name = "label5";
            this.label5.Text = "Model";
            // 
            // cboModel
            // 
            this.cboModel.Location = new System.Drawing.Point(120, 12);
            this.cboModel.Size = new System.Drawing.Size(160, 21);
            this.cboModel.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.cboModel.Items.AddRange(new object[] { "Snack", "Food", "Freeze Fresh Vend" });
            this.cboModel.Name = "cboModel";
            this.cboModel.SelectedIndexChanged += new System.EventHandler(this.cboModel_SelectedIndexChanged);
            // 
            // label7
            // 
            this.label7.Location = new System.Drawing.Point(12, 45);
            this.label7.AutoSize = true;
            this.label7.Name = "label7";
            this.label7.Text = "Frozen Type";
            // 
            // cboFrozenType
            // 
            this.cboFrozenType.Location = new System.Drawing.Point(120, 42);
            this.cboFrozenType.Size = new System.Drawing.Size(160, 21);
            this.cboFrozenType.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.cboFrozenType.Items.AddRange(new object[] { "Frozen", "Slacked", "Refrig", "Frozen Snack" });
            this.cboFrozenType.Name = "cboFrozenType";
            this.cboFrozenType.SelectedIndexChanged += new System.EventHandler(this.cboFrozenType_SelectedIndexChanged);
            // 
            // label6
            // 
            this.label6.Location = new System.Drawing.Point(12, 75);
            this.label6.AutoSize = true;
            this.label6.Name = "label6";
            this.label6.Text = "Set Point";
            // 
            // nudSetPoint
            // 
            this.nudSetPoint.Location = new System.Drawing.Point(120, 72);
            this.nudSetPoint.Size = new System.Drawing.Size(80, 20);
            this.nudSetPoint.Name = "nudSetPoint";
            // 
            // label8
            // 
            this.label8.Location = new System.Drawing.Point(12, 105);
            this.label8.AutoSize = true;
            this.label8.Name = "label8";
            this.label8.Text = "Defrost";
            // 
            // nudDefrost
            // 
            this.nudDefrost.Location = new System.Drawing.Point(120, 102);
            this.nudDefrost.Size = new System.Drawing.Size(80, 20);
            this.nudDefrost.Name = "nudDefrost";
            // 
            // chkKeyPad
            // 
            this.chkKeyPad.Location = new System.Drawing.Point(12, 135);
            this.chkKeyPad.AutoSize = true;
            this.chkKeyPad.Name = "chkKeyPad";
            this.chkKeyPad.Text = "Keypad";
            // 
            // chkEnableES
            // 
            this.chkEnableES.Location = new System.Drawing.Point(12, 15);
            this.chkEnableES.AutoSize = true;
            this.chkEnableES.Name = "chkEnableES";
            this.chkEnableES.Text = "Energy Save";
            // 
            // chkLitePwr
            // 
            this.chkLitePwr.Location = new System.Drawing.Point(12, 45);
            this.chkLitePwr.AutoSize = true;
            this.chkLitePwr.Name = "chkLitePwr";
            this.chkLitePwr.Text = "Lite Power";
            // 
            // label2
            // 
            this.label2.Location = new System.Drawing.Point(12, 15);
            this.label2.AutoSize = true;
            this.label2.Name = "label2";
            this.label2.Text = "Period";
            // 
            // rbBP1
            // 
            this.rbBP1.Location = new System.Drawing.Point(70, 12);
            this.rbBP1.Size = new System.Drawing.Size(45, 24);
            this.rbBP1.Name = "rbBP1";
            this.rbBP1.Text = "1";
            this.rbBP1.CheckedChanged += new System.EventHandler(this.rbBP_CheckedChanged);
            // 
            // rbBP2
            // 
            this.rbBP2.Location = new System.Drawing.Point(120, 12);
            this.rbBP2.Size = new System.Drawing.Size(45, 24);
            this.rbBP2.Name = "rbBP2";
            this.rbBP2.Text = "2";
            this.rbBP2.CheckedChanged += new System.EventHandler(this.rbBP_CheckedChanged);
            // 
            // rbBP3
            // 
            this.rbBP3.Location = new System.Drawing.Point(170, 12);
            this.rbBP3.Size = new System.Drawing.Size(45, 24);
            this.rbBP3.Name = "rbBP3";
            this.rbBP3.Text = "3";
            this.rbBP3.CheckedChanged += new System.EventHandler(this.rbBP_CheckedChanged);
            // 
            // rbBP4
            // 
            this.rbBP4.Location = new System.Drawing.Point(220, 12);
            this.rbBP4.Size = new System.Drawing.Size(45, 24);
            this.rbBP4.Name = "rbBP4";
            this.rbBP4.Text = "4";
            this.rbBP4.CheckedChanged += new System.EventHandler(this.rbBP_CheckedChanged);
            // 
            // label1
            // 
            this.label1.Location = new System.Drawing.Point(12, 45);
            this.label1.AutoSize = true;
            this.label1.Name = "label1";
            this.label1.Text = "Start / End";
            // 
            // SbStart
            // 
            this.SbStart.Location = new System.Drawing.Point(90, 42);
            this.SbStart.Size = new System.Drawing.Size(100, 20);
            this.SbStart.Format = System.Windows.Forms.DateTimePickerFormat.Time;
            this.SbStart.ShowUpDown = true;
            this.SbStart.Name = "SbStart";
            this.SbStart.ValueChanged += new System.EventHandler(this.BlockDow_Changed);
            // 
            // SbEnd
            // 
            this.SbEnd.Location = new System.Drawing.Point(200, 42);
            this.SbEnd.Size = new System.Drawing.Size(100, 20);
            this.SbEnd.Format = System.Windows.Forms.DateTimePickerFormat.Time;
            this.SbEnd.ShowUpDown = true;
            this.SbEnd.Name = "SbEnd";
            this.SbEnd.ValueChanged += new System.EventHandler(this.BlockDow_Changed);
            // 
            // chkSbSun
            // 
            this.chkSbSun.Location = new System.Drawing.Point(12, 75);
            this.chkSbSun.AutoSize = true;
            this.chkSbSun.Name = "chkSbSun";
            this.chkSbSun.Text = "Sun";
            this.chkSbSun.CheckedChanged += new System.EventHandler(this.BlockDow_Changed);
            // 
            // chkSbMon
            // 
            this.chkSbMon.Location = new System.Drawing.Point(67, 75);
            this.chkSbMon.AutoSize = true;
            this.chkSbMon.Name = "chkSbMon";
            this.chkSbMon.Text = "Mon";
            this.chkSbMon.CheckedChanged += new System.EventHandler(this.BlockDow_Changed);
            // 
            // chkSbTue
            // 
            this.chkSbTue.Location = new System.Drawing.Point(122, 75);
            this.chkSbTue.AutoSize = true;
            this.chkSbTue.Name = "chkSbTue";
            this.chkSbTue.Text = "Tue";
            this.chkSbTue.CheckedChanged += new System.EventHandler(this.BlockDow_Changed);
            // 
            // chkSbWed
            // 
            this.chkSbWed.Location = new System.Drawing.Point(177, 75);
            this.chkSbWed.AutoSize = true;
            this.chkSbWed.Name = "chkSbWed";
            this.chkSbWed.Text = "Wed";
            this.chkSbWed.CheckedChanged += new System.EventHandler(this.BlockDow_Changed);
            // 
            // chkSbThur
            // 
            this.chkSbThur.Location = new System.Drawing.Point(232, 75);
            this.chkSbThur.AutoSize = true;
            this.chkSbThur.Name = "chkSbThur";
            this.chkSbThur.Text = "Thu";
            this.chkSbThur.CheckedChanged += new System.EventHandler(this.BlockDow_Changed);
            // 
            // chkSbFri
            // 
            this.chkSbFri.Location = new System.Drawing.Point(287, 75);
            this.chkSbFri.AutoSize = true;
            this.chkSbFri.Name = "chkSbFri";
            this.chkSbFri.Text = "Fri";
            this.chkSbFri.CheckedChanged += new System.EventHandler(this.BlockDow_Changed);
            // 
            // chkSbSat
            // 
            this.chkSbSat.Location = new System.Drawing.Point(342, 75);
            this.chkSbSat.AutoSize = true;
            this.chkSbSat.Name = "chkSbSat";
            this.chkSbSat.Text = "Sat";
            this.chkSbSat.CheckedChanged += new System.EventHandler(this.BlockDow_Changed);
            // 
            // c1TDBGBlockInfo
            // 
            this.c1TDBGBlockInfo.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) | System.Windows.Forms.AnchorStyles.Left) | System.Windows.Forms.AnchorStyles.Right)));
            this.c1TDBGBlockInfo.Location = new System.Drawing.Point(12, 105);
            this.c1TDBGBlockInfo.Size = new System.Drawing.Size(760, 420);
            this.c1TDBGBlockInfo.Name = "c1TDBGBlockInfo";
            // 
            // label3
            // 
            this.label3.Location = new System.Drawing.Point(12, 15);
            this.label3.AutoSize = true;
            this.label3.Name = "label3";
            this.label3.Text = "Double-click a group to pick its two products";
            // 
            // c1TDBGValueVend
            // 
            this.c1TDBGValueVend.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) | System.Windows.Forms.AnchorStyles.Left) | System.Windows.Forms.AnchorStyles.Right)));
            this.c1TDBGValueVend.Location = new System.Drawing.Point(12, 40);
            this.c1TDBGValueVend.Size = new System.Drawing.Size(760, 485);
            this.c1TDBGValueVend.Name = "c1TDBGValueVend";
            this.c1TDBGValueVend.DoubleClick += new System.EventHandler(this.c1TDBGValueVend_DoubleClick);
            // 
            // tbDexData
            // 
            this.tbDexData.Dock = System.Windows.Forms.DockStyle.Fill;
            this.tbDexData.Multiline = true;
            this.tbDexData.ReadOnly = true;
            this.tbDexData.ScrollBars = System.Windows.Forms.ScrollBars.Both;
            this.tbDexData.WordWrap = false;
            this.tbDexData.Font = new System.Drawing.Font(System.Drawing.FontFamily.GenericMonospace, 9F);
            this.tbDexData.Name = "tbDexData";
            // 
            // dex1
            // 
            this.dex1.DexEv += new PrileFen.DexEvHandler(this.dex1_DexEv);
            // 
            // tmrDexTo
            // 
            this.tmrDexTo.Interval = 20000;
            this.tmrDexTo.Tick += new System.EventHandler(this.tmrDexTo_Tick);
            // 
            // tmrStartBoot
            // 
            this.tmrStartBoot.Tick += new System.EventHandler(this.tmrStartBoot_Tick);
            // 
            // openFileDialog1
            // 
            this.openFileDialog1.Filter = "DEX files (*.dex;*.txt)|*.dex;*.txt|All files (*.*)|*.*";
            // 
            // saveFileDialog1
            // 
            this.saveFileDialog1.Filter = "DEX files (*.dex)|*.dex|All files (*.*)|*.*";
            // 
            // Form1
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(1000, 640);
            this.Controls.Add(this.splitContainer1);
            this.Controls.Add(this.statusStrip1);
            this.Controls.Add(this.toolStrip1);
            this.Controls.Add(this.menuStrip1);
            this.MainMenuStrip = this.menuStrip1;
            this.Name = "Form1";
            this.Text = "Jalbevel";
            this.toolStrip1.ResumeLayout(false);
            this.toolStrip1.PerformLayout();
            this.menuStrip1.ResumeLayout(false);
            this.menuStrip1.PerformLayout();
            this.statusStrip1.ResumeLayout(false);
            this.statusStrip1.PerformLayout();
            this.splitContainer1.Panel1.ResumeLayout(false);
            this.splitContainer1.Panel2.ResumeLayout(false);
            this.splitContainer1.ResumeLayout(false);
            this.ResumeLayout(false);
            this.PerformLayout();
        }

        #endregion
    }
}
