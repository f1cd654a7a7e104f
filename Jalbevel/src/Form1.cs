/*
 * Main window of a desktop tool that reads DEX audit data from a serial COM port, loads and saves
 * DEX text files, runs firmware updates, and edits the product, blocking-period, value-vend and
 * motor-coupling tables that clsData holds. An audit read starts on the toolbar: state is reset,
 * the toolbar is disabled and dex1 is started. dex1's events are marshalled to the UI thread,
 * where each one restarts tmrDexTo and received blocks are appended to _strDexSession until the
 * session completes or aborts and the text is imported into MyDexSeg. A firmware update is started
 * by tmrStartBoot and reports back through OnNotification and BootEv. The outbar commands switch
 * which panel is visible in splitContainer1's right side, and the model and frozen-type combos set
 * the allowed range of the set-point control.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Threading;
using System.Windows.Forms;
using System.Data;
using System.IO.Ports;
using System.Text;

using PrileFen;
using EtiRegRW;

namespace Jalbevel
{
    public partial class Form1 : Form, IEventListener
    {
        // put dependent variables here!
        const int MinSnack = 60;
        const int MaxSnack = 75;
        const int DefSnack = 65;

        /// <summary>
        /// Each Min/Max/Def group here and above is a set-point range passed to
        /// AssignTempSetPtRange. ConfigTempInterface uses the snack range for model index 0 and the
        /// food range for any other model except index 2.
        /// </summary>
        const int MinFood = 40;
        const int MaxFood = 59;
        const int DefFood = 40;

        const int MinFoodHS = 40;
        const int MaxFoodHS = 41;

        /// <summary>
        /// The frozen, slacked, refrigerated and frozen-snack groups are chosen by
        /// ConfigFFVTempRange from cboFrozenType indexes 0 to 3. They apply only when model index 2
        /// has enabled that combo.
        /// </summary>
        const int MinFrozen = -10;
        const int MaxFrozen = 1;
        const int DefFrozen = -1;

        const int MinSlacked = 10;
        const int MaxSlacked = 26;
        const int DefSlacked = 26;

        const int MinRefrig = 36;
        const int MaxRefrig = 40;
        const int DefRefrig = 40;

        const int MinFrozenSnack = 42;
        const int MaxFrozenSnack = 75;
        const int DefFrozenSnack = 75;

        /// <summary>
        /// Filled by the constructor before any grid is bound, and read again whenever a log
        /// command or blocking period is selected.
        /// </summary>
        public clsData MyData;
        /// <summary>
        /// The day-of-week row of the blocking period now shown. While it is null, BlockDow_Changed
        /// ignores control changes, so loading a period's values doesn't write them back into the
        /// row.
        /// </summary>
        DataRow drBlockDow;
        clsGp MyGp;
        /// <summary>
        /// Exists only while a firmware update runs. It is created in tmrStartBoot_Tick and
        /// disposed by KillBootControl.
        /// </summary>
        BootControl MyBc;

        /// <summary>
        /// Session flags. They are reset together before each audit read, and _blDexDone decides in
        /// DexUiEv whether the session's text is imported into MyDexSeg.
        /// </summary>
        private bool _blDexActive;
        private bool _blDexDone;
        private bool _blDexAborted;
        private bool _blNonInteractive;
        private bool _blDexCommTo;

        /// <summary>
        /// Holds the parsed DEX data used by Open, Save and completed reads. It is cleared before
        /// each import, so only the latest source is kept.
        /// </summary>
        DexSegment MyDexSeg;

        private System.ComponentModel.IContainer components;
        private System.Windows.Forms.ToolStrip toolStrip1;
        private System.Windows.Forms.ToolStripButton tsbtnExit;
        private System.Windows.Forms.ToolStripSeparator toolStripSeparator1;
        private System.Windows.Forms.StatusStrip statusStrip1;
        private System.Windows.Forms.ToolStripStatusLabel sbPanel1;
        private System.Windows.Forms.ToolStripStatusLabel sbDate;
        private System.Windows.Forms.ToolStripStatusLabel sbTime;
        private C1.Win.C1Command.C1CommandHolder c1CommandHolder1;
        private C1.Win.C1Command.C1Command c1CmdInfo;
        private C1.Win.C1Command.C1Command c1CmdTray;
        private System.Windows.Forms.SplitContainer splitContainer1;
        private C1.Win.C1Command.C1OutBar c1OutBar1;
        private C1.Win.C1Command.C1OutPage c1OutPage1;
        private C1.Win.C1Command.C1ToolBar c1ToolBar1;
        private C1.Win.C1Command.C1CommandLink c1CLInfo;
        private C1.Win.C1Command.C1CommandLink c1CLTray;
        private C1.Win.C1Command.C1CommandLink c1CommandLink1;
        private C1.Win.C1Command.C1OutPage c1OutPage2;
        private C1.Win.C1Command.C1ToolBar c1ToolBar2;
        private System.Windows.Forms.ToolStripButton tsbtnReadAudit;
        private System.Windows.Forms.ToolStripButton tsbtnReadCfg;
        private System.Windows.Forms.ToolStripButton tsbtnWriteCfg;
        private System.Windows.Forms.ToolStripSeparator toolStripSeparator2;
        private System.Windows.Forms.ToolStripButton tsbtnFWUpdate;
        private C1.Win.C1Command.C1Command c1CmdMachine;
        private C1.Win.C1Command.C1CommandLink c1CLMachine;
        private C1.Win.C1Command.C1Command c1CmdClock;
        private C1.Win.C1Command.C1Command c1CmdValueVend;
        private C1.Win.C1Command.C1Command c1CmdMDB;
        private C1.Win.C1Command.C1CommandLink c1CLBlocking;
        private C1.Win.C1Command.C1CommandLink c1CLValueVend;
        private C1.Win.C1Command.C1CommandLink c1CLMDB;
        private C1.Win.C1Command.C1OutPage c1OutPage3;
        private C1.Win.C1Command.C1ToolBar c1ToolBar3;
        private System.Windows.Forms.Panel panInfo;
        private C1.Win.C1TrueDBGrid.C1TrueDBGrid c1TDBGProdInfo;
        private C1.Win.C1Command.C1Command c1CmdOptions;
        private C1.Win.C1Command.C1Command c1CmdBlocking;
        private C1.Win.C1Command.C1CommandLink c1CLOptions;
        private C1.Win.C1Command.C1CommandLink c1CLClock;
        private C1.Win.C1Command.C1Command c1CmdEnergyPeltevan;
        private C1.Win.C1Command.C1Command c1CmdPower;
        private C1.Win.C1Command.C1Command c1CmdDoor;
        private C1.Win.C1Command.C1Command c1CmdTemperature;
        private C1.Win.C1Command.C1CommandLink c1CLEnergyPeltevan;
        private C1.Win.C1Command.C1CommandLink c1CLPower;
        private C1.Win.C1Command.C1CommandLink c1CLDoor;
        private C1.Win.C1Command.C1CommandLink c1CLtemperature;
        private C1.Win.C1Command.C1CommandMenu c1Command1;
        private C1.Win.C1Command.C1Command c1Command2;
        private C1.Win.C1Command.C1Command c1Command3;
        private C1.Win.C1Command.C1CommandControl c1Command4;
        private System.Windows.Forms.MenuStrip menuStrip1;
        private System.Windows.Forms.ToolStripMenuItem fileToolStripMenuItem;
        private System.Windows.Forms.ToolStripMenuItem newToolStripMenuItem;
        private System.Windows.Forms.ToolStripMenuItem openToolStripMenuItem;
        private System.Windows.Forms.ToolStripMenuItem saveToolStripMenuItem;
        private System.Windows.Forms.ToolStripSeparator toolStripMenuItem1;
        private System.Windows.Forms.ToolStripMenuItem printerSetupToolStripMenuItem;
        private System.Windows.Forms.ToolStripMenuItem defaultPrinterToolStripMenuItem;
        private System.Windows.Forms.ToolStripMenuItem noneToolStripMenuItem;
        private System.Windows.Forms.ToolStripSeparator toolStripMenuItem2;
        private System.Windows.Forms.ToolStripMenuItem exitToolStripMenuItem;
        private System.Windows.Forms.ToolStripMenuItem preferencesToolStripMenuItem;
        private System.Windows.Forms.ToolStripMenuItem helpToolStripMenuItem;
        private System.Windows.Forms.ToolStripMenuItem preferencesToolStripMenuItem1;
        private System.Windows.Forms.ToolStripMenuItem aboutToolStripMenuItem;
        private C1.Win.C1Command.C1Command c1CmdCooling;
        private C1.Win.C1Command.C1Command c1CmdData;
        private C1.Win.C1Command.C1Command c1CmdAccounting;
        private C1.Win.C1Command.C1CommandLink c1CLCooling;
        private C1.Win.C1Command.C1OutPage c1OutPage4;
        private C1.Win.C1Command.C1ToolBar c1ToolBar4;
        private C1.Win.C1Command.C1CommandLink c1CLData;
        private C1.Win.C1Command.C1CommandLink c1CLAccounting;
        private System.Windows.Forms.Panel panTray;
        private System.Windows.Forms.Panel panAccounting;
        private System.Windows.Forms.Panel panBlocking;
        private C1.Win.C1TrueDBGrid.C1TrueDBGrid c1TDBGBlockInfo;
        private System.Windows.Forms.Label label1;
        private System.Windows.Forms.CheckBox chkSbSat;
        private System.Windows.Forms.CheckBox chkSbFri;
        private System.Windows.Forms.CheckBox chkSbThur;
        private System.Windows.Forms.CheckBox chkSbWed;
        private System.Windows.Forms.CheckBox chkSbTue;
        private System.Windows.Forms.CheckBox chkSbMon;
        private System.Windows.Forms.CheckBox chkSbSun;
        private System.Windows.Forms.Label label2;
        private System.Windows.Forms.RadioButton rbBP4;
        private System.Windows.Forms.RadioButton rbBP3;
        private System.Windows.Forms.RadioButton rbBP2;
        private System.Windows.Forms.RadioButton rbBP1;
        private System.Windows.Forms.Panel panValueVend;
        private System.Windows.Forms.Label label3;
        private System.Windows.Forms.Panel panMachine;
        private System.Windows.Forms.RichTextBox rtbDexAccounting;
        private System.Windows.Forms.GroupBox groupBox3;
        private System.Windows.Forms.CheckBox chkUseForChngrSn;
        private System.Windows.Forms.Label label4;
        private System.Windows.Forms.GroupBox groupBox2;
        private System.Windows.Forms.CheckBox chkSaleDelay;
        private System.Windows.Forms.TextBox txtMachSn;
        private System.Windows.Forms.ComboBox cboModel;
        private System.Windows.Forms.Label label5;
        private System.Windows.Forms.GroupBox groupBox4;
        private System.Windows.Forms.ComboBox cboFrozenType;
        private System.Windows.Forms.Label label7;
        private System.Windows.Forms.Label label6;
        private System.Windows.Forms.Label label8;
        private System.Windows.Forms.NumericUpDown nudDefrost;
        private System.Windows.Forms.NumericUpDown nudSetPoint;
        private System.Windows.Forms.DateTimePicker dtSalesDelay;
        private System.Windows.Forms.NumericUpDown nudValVendMaxRspTO;
        private System.Windows.Forms.DateTimePicker SbStart;
        private System.Windows.Forms.DateTimePicker SbEnd;
        private System.Windows.Forms.Panel panMdb;
        private System.Windows.Forms.CheckBox chkL2CoinMech;
        private System.Windows.Forms.CheckBox chkMultVend;
        private System.Windows.Forms.CheckBox chkHoldLostCredit;
        private System.Windows.Forms.CheckBox chkChangeBill;
        private System.Windows.Forms.CheckBox chkNoCheat;
        private System.Windows.Forms.CheckBox chkForceVend;
        private System.Windows.Forms.CheckBox chkInstantReval;
        private System.Windows.Forms.Panel panOptions;
        private System.Windows.Forms.TextBox txtUserMsg;
        private System.Windows.Forms.Label label9;
        private System.Windows.Forms.GroupBox groupBox6;
        private System.Windows.Forms.GroupBox groupBox5;
        private System.Windows.Forms.NumericUpDown nudPrize;
        private System.Windows.Forms.Label label10;
        private System.Windows.Forms.CheckBox chkProdSensEna;
        private System.Windows.Forms.CheckBox chkAuxOut;
        private System.Windows.Forms.CheckBox chkFreeVend;
        private System.Windows.Forms.Label label11;
        private System.Windows.Forms.CheckBox chkSpeech;
        private System.Windows.Forms.ComboBox cboAltLang;
        private System.Windows.Forms.ComboBox cboPriLang;
        private System.Windows.Forms.Label label12;
        private System.Windows.Forms.Panel panClock;
        private System.Windows.Forms.CheckBox chkSyncClock;
        private System.Windows.Forms.CheckBox chk12HrMode;
        private System.Windows.Forms.CheckBox chkShowTime;
        private System.Windows.Forms.ComboBox cboDS;
        private System.Windows.Forms.Label label13;
        private System.Windows.Forms.Panel panEnergy;
        private System.Windows.Forms.Label label16;
        private System.Windows.Forms.Label label15;
        private System.Windows.Forms.Label label14;
        private System.Windows.Forms.CheckBox chkLitePwr;
        private System.Windows.Forms.CheckBox chkEnableES;
        private System.Windows.Forms.NumericUpDown nudEsPattTime;
        private System.Windows.Forms.NumericUpDown nudEsTempChg;
        private System.Windows.Forms.Label label17;
        private System.Windows.Forms.NumericUpDown nudEsDlytime;
        private System.Windows.Forms.NumericUpDown nudEsHistFact;
        private System.Windows.Forms.Panel panLog;
        private C1.Win.C1TrueDBGrid.C1TrueDBGrid c1TdbgLog;
        private System.Windows.Forms.Panel panDexData;
        private System.Windows.Forms.TextBox tbDexData;
        public System.Windows.Forms.CheckBox chkKeyPad;
        public C1.Win.C1TrueDBGrid.C1TrueDBGrid c1TDBGValueVend;
        /// <summary>
        /// Serial DEX transport. Its port is set from nudCommPort before each read, and it reports
        /// through dex1_DexEv.
        /// </summary>
        private PrileFen.Dex dex1;
        private System.Windows.Forms.ToolStripStatusLabel sbPanel2;
        private System.Windows.Forms.Timer timer1;
        /// <summary>
        /// Inactivity watchdog for a DEX session. It is restarted on every DEX event, so it
        /// measures silence between events, not the length of the whole session.
        /// </summary>
        private System.Windows.Forms.Timer tmrDexTo;
        private System.Windows.Forms.NumericUpDown nudLEDBright;
        private System.Windows.Forms.Label label18;
        private System.Windows.Forms.Button btnAllUnSwitched;
        private System.Windows.Forms.Button btnAllSwitched;
        private System.Windows.Forms.ComboBox cboMtrTypeT1;
        private System.Windows.Forms.Label lblTray4;
        private System.Windows.Forms.Label lblTray3;
        private System.Windows.Forms.Label lblTray2;
        private System.Windows.Forms.Label lblTray1;
        private System.Windows.Forms.ComboBox cboMtrTypeT8;
        private System.Windows.Forms.ComboBox cboMtrTypeT7;
        private System.Windows.Forms.ComboBox cboMtrTypeT6;
        private System.Windows.Forms.ComboBox cboMtrTypeT5;
        private System.Windows.Forms.ComboBox cboMtrTypeT4;
        private System.Windows.Forms.ComboBox cboMtrTypeT3;
        private System.Windows.Forms.ComboBox cboMtrTypeT2;
        private System.Windows.Forms.Label lblTray8;
        private System.Windows.Forms.Label lblTray7;
        private System.Windows.Forms.Label lblTray6;
        private System.Windows.Forms.Label lblTray5;
        private System.Windows.Forms.CheckBox chkHideCardVal;
        private System.Windows.Forms.CheckBox chkCardRefund;
        private System.Windows.Forms.GroupBox groupBox1;
        private System.Windows.Forms.Label label27;
        private System.Windows.Forms.ComboBox cboDexType;
        /// <summary>
        /// Shared by Open and Firmware Update. The firmware path is read from its FileName later,
        /// when tmrStartBoot ticks.
        /// </summary>
        private System.Windows.Forms.OpenFileDialog openFileDialog1;
        private System.Windows.Forms.SaveFileDialog saveFileDialog1;
        private System.Windows.Forms.ToolStripButton tsbtRcvDataLogs;
        private System.Windows.Forms.ToolStripSeparator toolStripSeparator3;
        private System.Windows.Forms.Timer tmrOpenFile;
        private System.Windows.Forms.ToolStripSeparator toolStripSeparator4;
        private System.Windows.Forms.ToolStripLabel toolStripLabel1;
        private System.Windows.Forms.NumericUpDown nudCommPort;
        private C1.Win.C1Command.C1Command c1MotorCoupling;
        private C1.Win.C1Command.C1CommandLink c1CLMotorCoupling;
        private System.Windows.Forms.Panel panMtrCoupling;
        public C1.Win.C1TrueDBGrid.C1TrueDBGrid c1tdbgMtrCoupling;
        /// <summary>
        /// One-shot delay between choosing a firmware file and creating BootControl, armed by
        /// StartBoot.
        /// </summary>
        private System.Windows.Forms.Timer tmrStartBoot;
        private EtiRegRW.EtiRegRW etiRegRW1;

        /// <summary>
        /// Accumulates RCV_BLOCK data for one session. It is replaced with a new builder at the
        /// start of each read, so blocks from an earlier session are never mixed in.
        /// </summary>
        private StringBuilder _strDexSession = new StringBuilder();
        /// <summary>
        /// The command passed to dex1.Start. DexSpRxEv checks it on SESSION_COMPLETE to decide
        /// whether the received text is shown.
        /// </summary>
        private string _dexcmd = "";

        public Form1()
        {
            InitializeComponent();
            // MyGp is created outside the try, so the catch below can use it to report a failure
            // in any later step.
            MyGp = new clsGp();
            try
            {
                // The order matters: every table must be filled before the grids are bound and
                // formatted. Block info is filled for periods 1 to 4, one for each of the rbBP1 to
                // rbBP4 radio buttons.
                MyData = new clsData();
                MyData.ErrEv += new EventHandler<clsDataEvArgs>(MyData_ErrEv);
                MyData.FillProdInfo();
                for (int i = 1; i <= 4; i++)
                {
                    MyData.FillBlockInfo(i);
                }
                MyData.FillBlockDowInfo();
                MyData.FillVVInfo();
                MyData.FillMtrCouple();
                c1TDBGProdInfo.DataSource = MyData.GetProdInfo();
                c1TDBGValueVend.DataSource = MyData.GetVVData();
                c1tdbgMtrCoupling.DataSource = MyData.GetMtrCoupling();
                FormatProdInfoGrid();
                // The DEX parsing hints are registered before any data can be imported into
                // MyDexSeg.
                AddHints();
                MyDexSeg = new DexSegment("", 0);
                // Changing the selection from none to the first model raises the model combo's
                // change event, which sets up the set-point controls with the snack range.
                cboModel.SelectedIndex = 0;
                // Binds period 1's table to c1TDBGBlockInfo and formats it.
                rbBP1.Checked = true;
                // If any step above throws a SystemException, the remaining steps are skipped and
                // the message is shown.
                ShowPanel(panInfo);
            }
            catch (SystemException e)
            {
                MyGp.ShowEx("Form1", e.Message);
            }
        }

        void MyData_ErrEv(object sender, clsDataEvArgs e)
        {
            MyGp.ShowEx("clsData", e.ExErr.Message);
        }

        /// <summary>
        /// Panel 0 is sbPanel1, any other sbPanel2.
        /// </summary>
        void UdPanel(int iPanel, string sText)
        {
            if (0 == iPanel)
            {
                sbPanel1.Text = sText;
            }
            else
            {
                sbPanel2.Text = sText;
            }
        }

        void RestartDexTo()
        {
            // Stop then Start resets the countdown, so the full interval starts again from now.
            tmrDexTo.Stop();
            tmrDexTo.Start();
        }

        /// <summary>
        /// BootControl's events come on its worker thread and are shown on the form's.
        /// </summary>
        public void OnNotification(IEventPublisher publisher, PublisherListenerEventArgs args)
        {
            if (InvokeRequired)
            {
                // BeginInvoke posts the call asynchronously, so BootControl's thread doesn't wait
                // for the UI.
                BeginInvoke(new CrossThreadEventHandler(BootEv), publisher, args);
            }
            else
            {
                BootEv(publisher, args);
            }
        }

        void BootEv(object sender, PublisherListenerEventArgs args)
        {
            // EventID is cast straight to the boot event enum. Events with no formatted data show
            // their integer data in the status bar instead.
            PublisherListenerPublicEvents.OnBootControlEventTypes ev = (PublisherListenerPublicEvents.OnBootControlEventTypes)args.EventID;
            UdPanel(1, String.Format("{0} {1}", ev, args.EventFormattedData ?? args.EventIntData.ToString()));
            switch (ev)
            {
                // These four events end an update, whether it worked or not: the boot controller
                // is disposed and the toolbar comes back. Any other event only updates the status
                // text.
                case PublisherListenerPublicEvents.OnBootControlEventTypes.NoPortAvailable:
                case PublisherListenerPublicEvents.OnBootControlEventTypes.FileException:
                case PublisherListenerPublicEvents.OnBootControlEventTypes.ProgramDonePass:
                case PublisherListenerPublicEvents.OnBootControlEventTypes.ProgramDoneFail:
                    UdPanel(0, String.Format("Firmware Update: {0}", ev));
                    KillBootControl();
                    AssignUI(true);
                    break;
            }
        }

        /// <summary>
        /// dex1 reports on the transport's threads; DexSpRxEv runs on the form's.
        /// </summary>
        void dex1_DexEv(object sender, DexEvArgs e)
        {
            if (InvokeRequired)
            {
                BeginInvoke(new DexEvCallBack(DexUiEv), e);
            }
            else
            {
                DexUiEv(e);
            }
        }

        /// <summary>
        /// At the end of a session the toolbar comes back; a finished read goes into MyDexSeg.
        /// </summary>
        void DexUiEv(DexEvArgs e)
        {
            // DexSpRxEv must run first: it sets _blDexDone on SESSION_COMPLETE before the check
            // below reads it. It also restarts tmrDexTo, which is why the timer is stopped after
            // it.
            DexSpRxEv(e);
            if (DexEvEnum.SESSION_COMPLETE == e.DexEv || DexEvEnum.DEX_ABORT == e.DexEv)
            {
                tmrDexTo.Stop();
                _blDexActive = false;
                AssignUI(true);
                // An aborted or timed-out session leaves _blDexDone false, so MyDexSeg keeps its
                // earlier contents.
                if (_blDexDone)
                {
                    MyDexSeg.Clear();
                    MyDexSeg.Import(_strDexSession);
                    ShowPanel(panDexData);
                    HighLightBtn(c1CmdData);
                }
            }
        }

        private void tsbtnReadAudit_Click(object sender, EventArgs e)
        {
            try
            {
                // All session state is reset before Start, so events from this session never meet
                // leftover flags or text.
                _dexcmd = "R";
                _strDexSession = new StringBuilder();
                _blDexActive = true;
                _blDexDone = false;
                _blDexAborted = false;
                _blDexCommTo = false;
                // The port name is built from the spinner, so a value of 3 gives "COM3".
                dex1.Port = "COM" + nudCommPort.Value.ToString();
                // The toolbar is disabled before the session starts, so a second read or a
                // firmware update can't start while this one runs.
                AssignUI(false);
                UdPanel(0, "Reading Audit");
                UdPanel(1, "");
                // The watchdog is armed only when the port opened. On failure the flags and the
                // toolbar are restored here, because no DEX event will arrive to do it.
                if (dex1.Start(_dexcmd))
                {
                    RestartDexTo();
                }
                else
                {
                    _blDexActive = false;
                    UdPanel(0, String.Format("Can't open {0}", dex1.Port));
                    AssignUI(true);
                }
            }
            catch (SystemException ex)
            {
                MyGp.ShowEx("tsbtnReadAudit_Click", ex.Message);
            }
        }

        private void tmrDexTo_Tick(object sender, EventArgs e)
        {
            // The timer is stopped first so it doesn't tick again while the abort is under way.
            // The toolbar is re-enabled only when dex1 then reports DEX_ABORT or SESSION_COMPLETE
            // through DexUiEv.
            tmrDexTo.Stop();
            _blDexCommTo = true;
            UdPanel(0, "Dex Time Out");
            dex1.Abort();
        }

        private void openToolStripMenuItem_Click(object sender, EventArgs e)
        {
            try
            {
                if (DialogResult.OK == openFileDialog1.ShowDialog(this))
                {
                    // A file is parsed the same way as a completed read. Here the raw text goes
                    // straight to tbDexData, because no SESSION_COMPLETE event runs to fill it.
                    string sText = System.IO.File.ReadAllText(openFileDialog1.FileName);
                    MyDexSeg.Clear();
                    MyDexSeg.Import(new StringBuilder(sText));
                    tbDexData.Text = sText;
                    ShowPanel(panDexData);
                    HighLightBtn(c1CmdData);
                }
            }
            catch (SystemException ex)
            {
                MyGp.ShowEx("openToolStripMenuItem_Click", ex.Message);
            }
        }

        private void saveToolStripMenuItem_Click(object sender, EventArgs e)
        {
            try
            {
                if (DialogResult.OK == saveFileDialog1.ShowDialog(this))
                {
                    // File.Create replaces any existing file. The using block closes the stream
                    // even if Export throws.
                    using (System.IO.FileStream fs = System.IO.File.Create(saveFileDialog1.FileName))
                    {
                        MyDexSeg.Export(fs);
                    }
                }
            }
            catch (SystemException ex)
            {
                MyGp.ShowEx("saveToolStripMenuItem_Click", ex.Message);
            }
        }

        private void tsbtnFWUpdate_Click(object sender, EventArgs e)
        {
            // Cancelling the dialog leaves the UI untouched. On OK the toolbar stays disabled
            // until BootEv receives one of its end-of-update events.
            if (DialogResult.OK == openFileDialog1.ShowDialog(this))
            {
                AssignUI(false);
                UdPanel(0, "Firmware Update");
                StartBoot();
            }
        }

        private void tmrStartBoot_Tick(object sender, EventArgs e)
        {
            try
            {
                // The timer is stopped first so the update starts only once. Any earlier boot
                // controller is disposed before the new one is created.
                tmrStartBoot.Stop();
                KillBootControl();
                MyBc = new BootControl();
                // The form is registered as a listener before programming starts, so no early
                // event is missed.
                MyBc.RegisterListener(this);
                MyBc.StartProgramming("COM" + nudCommPort.Value.ToString(), openFileDialog1.FileName);
            }
            catch (SystemException ex)
            {
                MyGp.ShowEx("tmrStartBoot_Tick", ex.Message);
            }
        }

        private void Exit_Click(object sender, EventArgs e)
        {
            CloseForm();
        }

        /// <summary>
        /// Each outbar command shows its panel; the four logs share panLog.
        /// </summary>
        private void c1Cmd_Click(object sender, EventArgs e)
        {
            try
            {
                // The command is matched by reference.
                if (sender == c1CmdInfo) ShowPanel(panInfo);
                else if (sender == c1CmdMachine) ShowPanel(panMachine);
                else if (sender == c1CmdEnergyPeltevan) ShowPanel(panEnergy);
                else if (sender == c1CmdBlocking) ShowPanel(panBlocking);
                else if (sender == c1CmdValueVend) ShowPanel(panValueVend);
                else if (sender == c1MotorCoupling) ShowPanel(panMtrCoupling);
                else if (sender == c1CmdData) ShowPanel(panDexData);
                else
                {
                    // Any command not matched above falls through to the last branch and shows the
                    // cooling log. All four logs share one grid and panel and differ only in the
                    // data source.
                    if (sender == c1CmdPower) c1TdbgLog.DataSource = MyData.GetPwrLog();
                    else if (sender == c1CmdDoor) c1TdbgLog.DataSource = MyData.GetDoorLog();
                    else if (sender == c1CmdTemperature) c1TdbgLog.DataSource = MyData.GetTempLog();
                    else c1TdbgLog.DataSource = MyData.GetCoolLog();
                    ShowPanel(panLog);
                }
                // The sender is cast to C1Command. A sender of another type would throw
                // InvalidCastException, which the catch below reports.
                HighLightBtn((C1.Win.C1Command.C1Command)sender);
            }
            catch (SystemException ex)
            {
                MyGp.ShowEx("c1Cmd_Click", ex.Message);
            }
        }

        private void cboModel_SelectedIndexChanged(object sender, EventArgs e)
        {
            ConfigTempInterface();
        }

        private void cboFrozenType_SelectedIndexChanged(object sender, EventArgs e)
        {
            ConfigFFVTempRange();
        }

        CheckBox[] SbDays()
        {
            // The order Sunday to Saturday matters: index i maps to column Sunday + i of the day
            // row. For example, chkSbWed at index 3 maps to column Sunday + 3.
            return new CheckBox[] { chkSbSun, chkSbMon, chkSbTue, chkSbWed, chkSbThur, chkSbFri, chkSbSat };
        }

        /// <summary>
        /// The checked period's products go to c1TDBGBlockInfo and its day row to the controls.
        /// </summary>
        private void rbBP_CheckedChanged(object sender, EventArgs e)
        {
            RadioButton rb = (RadioButton)sender;
            // CheckedChanged fires both for the button being unchecked and for the one being
            // checked, so only the newly checked button is handled.
            if (!rb.Checked)
            {
                return;
            }
            try
            {
                // The button's text is the period number. For example, "2" loads GetBlockProd(2)
                // but GetBlockDowRow(1), because the day rows are indexed from zero. Text that
                // isn't a number throws FormatException, which the catch reports.
                int iPeriod = Convert.ToInt32(rb.Text);
                c1TDBGBlockInfo.DataSource = MyData.GetBlockProd(iPeriod);
                FormatBlockGrid();
                // Cleared while the controls are set, so that they don't write back.
                drBlockDow = null;
                DataRow dr = MyData.GetBlockDowRow(iPeriod - 1);
                SbStart.Value = (DateTime)dr["Start"];
                SbEnd.Value = (DateTime)dr["End"];
                CheckBox[] chkDays = SbDays();
                for (int i = 0; i < chkDays.Length; i++)
                {
                    chkDays[i].Checked = (bool)dr[(int)clsData.enuBlockDow.Sunday + i];
                }
                // The row is set again only after every control holds its value. If a step above
                // throws, drBlockDow stays null and edits are ignored until another period is
                // chosen.
                drBlockDow = dr;
            }
            catch (SystemException ex)
            {
                MyGp.ShowEx("rbBP_CheckedChanged", ex.Message);
            }
        }

        private void BlockDow_Changed(object sender, EventArgs e)
        {
            if (null == drBlockDow)
            {
                return;
            }
            // Every change writes the whole set back: the start and end times and all seven day
            // flags. This is simpler than finding which control changed.
            drBlockDow["Start"] = SbStart.Value;
            drBlockDow["End"] = SbEnd.Value;
            CheckBox[] chkDays = SbDays();
            for (int i = 0; i < chkDays.Length; i++)
            {
                drBlockDow[(int)clsData.enuBlockDow.Sunday + i] = chkDays[i].Checked;
            }
        }

        private void c1TDBGProdInfo_AfterColUpdate(object sender, C1.Win.C1TrueDBGrid.ColEventArgs e)
        {
            // Only edits to the MtrLink column lead to the re-scan of matching rows.
            if ("MtrLink" == c1TDBGProdInfo.Columns[e.ColIndex].DataField)
            {
                ColorCodeMtrLink((string)c1TDBGProdInfo.Columns["MtrLink"].Value);
            }
        }

        private void c1TDBGValueVend_DoubleClick(object sender, EventArgs e)
        {
            // The using block disposes the modal dialog once it closes.
            using (frmValueVend frm = new frmValueVend())
            {
                frm.ShowDialog(this);
            }
        }

        void DexSpRxEv(DexEvArgs e)
        {
            // Any DEX event counts as activity for the timeout, whatever its type.
            RestartDexTo();

            switch (e.DexEv)
            {
                case DexEvEnum.DEX_DELAY:
                    UdPanel(1, String.Format("Dex Delay {0}", e.DexData));
                    break;

                case DexEvEnum.HS1OK:
                    UdPanel(1, "HS1 OK");
                    break;

                case DexEvEnum.HS2OK:
                    UdPanel(1, "HS2 OK");
                    break;

                case DexEvEnum.RCV_BLOCK:
                    // BlockCount is read from dex1 when the event is handled, not from the event
                    // arguments.
                    UdPanel(1, String.Format("Receive Block {0}", dex1.BlockCount));
                    // Received block data accumulates across the session. It is shown only when
                    // SESSION_COMPLETE arrives for an "R" command.
                    _strDexSession.Append(e.DexData);
                    break;

                case DexEvEnum.SENT_BLOCK:
                    UdPanel(1, String.Format("Sent Block {0}", dex1.BlockCount));
                    break;

                case DexEvEnum.SESSION_COMPLETE:
                    _blDexDone = true;
                    UdPanel(0, "Dex Complete");
                    UdPanel(1, "");
                    // Only the "R" command puts the received text into tbDexData. Any other
                    // command completes with just the status update.
                    switch (_dexcmd)
                    {
                        case "R":
                            tbDexData.Text = _strDexSession.ToString();
                            break;
                    }
                    break;

                case DexEvEnum.DEX_ABORT:
                    // Not used by the code in this file to decide anything. DexUiEv handles the
                    // end of an aborted session by itself.
                    _blDexAborted = true;
                    break;
            }
        }

        void AssignUI(bool blMode)
        {
            // Only the toolbar is switched. The menu and the outbar stay usable while a session or
            // an update runs.
            toolStrip1.Enabled = blMode;
        }

        void KillBootControl()
        {
            try
            {
                // MyBc is set to null after disposal, so calling this again does nothing. Both
                // tmrStartBoot_Tick and BootEv rely on that.
                if (null != MyBc)
                {
                    MyBc.Dispose();
                    MyBc = null;
                }
            }
            catch (SystemException e)
            {
                MyGp.ShowEx("KillBootControl", e.Message);
            }
        }

        void StartBoot()
        {
            // The update starts from a later timer tick on the UI thread, 500 ms after the dialog
            // returns, instead of inside the click handler.
            tmrStartBoot.Interval = 500;
            tmrStartBoot.Start();
        }

        void AddHints()
        {
            // Each hint names a regex whose "index" group holds the digits after the segment id.
            // For example, "CFGPI*12" gives index 12 and "MA5*3*TEMP LOG" gives index 3.
            DexSegment.AddHint("CFGBD", @"CFGBD\*(?<index>\d+)", "");
            DexSegment.AddHint("CFGBT", @"CFGBT\*(?<index>\d+)", "");
            DexSegment.AddHint("CFGPI", @"CFGPI\*(?<index>\d+)", "");
            DexSegment.AddHint("CFGPL", @"CFGPL\*(?<index>\d+)", "");
            DexSegment.AddHint("CFGVL", @"CFGVL\*(?<index>\d+)", "");

            DexSegment.AddHint("MA5_TEMP_LOG", @"MA5\*(?<index>\d+)\*TEMP LOG", "");
            DexSegment.AddHint("MA5_DOOR_LOG", @"MA5\*(?<index>\d+)\*DOOR LOG", "");
            DexSegment.AddHint("MA5_PWR_LOG", @"MA5\*(?<index>\d+)\*PWR LOG", "");
            DexSegment.AddHint("MA5_COOL_LOG", @"MA5\*(?<index>\d+)\*COOL LOG", "");
        }

        void AssignTempSetPtRange(int iMin, int iMax, int iDefault)
        {
            try
            {
                // The range is first widened so that setting Value can't throw
                // ArgumentOutOfRangeException. For example, going from the snack range (60 to 75)
                // to the frozen default of -1 would throw if the minimum were still 60. Narrowing
                // afterwards is safe because the default already lies inside the new bounds.
                nudSetPoint.Minimum = -9999;
                nudSetPoint.Maximum =  9999;
                nudSetPoint.Value =  iDefault;
                nudSetPoint.Maximum = iMax;
                nudSetPoint.Minimum = iMin;
            }
            catch (SystemException e)
            {
                MyGp.ShowEx("AssignTempSetPtRange", e.Message);
            }
        }

        void ConfigFFVTempRange()
        {
            // The frozen-type combo is enabled only for model index 2. With no frozen type
            // selected (index -1) no case matches, and the range stays as it was.
            if (true == cboFrozenType.Enabled)
            {
                switch (cboFrozenType.SelectedIndex)
                {
                    case 0:
                        AssignTempSetPtRange(MinFrozen, MaxFrozen, DefFrozen);
                        break;

                    case 1:
                        AssignTempSetPtRange(MinSlacked, MaxSlacked, DefSlacked);
                        break;

                    case 2:
                        AssignTempSetPtRange(MinRefrig, MaxRefrig, DefRefrig);
                        break;

                    case 3:
                        AssignTempSetPtRange(MinFrozenSnack, MaxFrozenSnack, DefFrozenSnack);
                        break;
                }
            }
        }

        void ConfigTempInterface()
        {
            try
            {

                // set energy save and lite power to false
                chkLitePwr.Checked = false;
                chkEnableES.Checked = false;

                // set up Set Point interface
                switch (cboModel.SelectedIndex)
                {
                    case 2:   /* Freeze Fresh Vend */
                        cboFrozenType.Enabled = true;
                        chkEnableES.Enabled = false;
                        chkLitePwr.Enabled = false;
                        // For this model the keypad is forced on and locked, and defrost is
                        // enabled and set to 3.
                        chkKeyPad.Checked = true;
                        chkKeyPad.Enabled = false;
                        // Setting index 0 may raise the combo's change event, but it won't fire if
                        // the index is already 0. The explicit call below makes sure the range is
                        // set in both cases.
                        cboFrozenType.SelectedIndex = 0;
                        nudDefrost.Enabled = true;
                        nudDefrost.Value = 3;
                        ConfigFFVTempRange();
                        break;

                    default:
                        nudDefrost.Enabled = false;
                        chkKeyPad.Enabled = true;
                        cboFrozenType.Enabled = false;
                        // Index -1 clears the frozen type, so ConfigFFVTempRange would do nothing
                        // for this model.
                        cboFrozenType.SelectedIndex = -1;
                        chkEnableES.Enabled = true;
                        chkLitePwr.Enabled = true;

                        // Index 0 gets the snack range (60 to 75, default 65). Every other model
                        // index except 2 gets the food range (40 to 59, default 40).
                        if (0 == cboModel.SelectedIndex)
                        {
                            AssignTempSetPtRange(MinSnack, MaxSnack, DefSnack);
                        }
                        else
                        {
                            AssignTempSetPtRange(MinFood, MaxFood, DefFood);
                        }
                        break;
                }
            }
            catch (SystemException e)
            {
                MyGp.ShowEx("ConfigTempInterface", e.Message);
            }
        }
        
        void ShowPanel(Panel p)
        {
            try
            {
                // Only Panel controls in the right-hand side are hidden, so other controls there
                // are left as they are. p is still made visible even if it isn't one of them.
                foreach (Control ctl in splitContainer1.Panel2.Controls)
                {
                    if (ctl is Panel)
                    {
                        if (p != ctl)
                        {
                            ctl.Visible = false;
                        }
                    }
                }

                p.Visible = true;
            }
            catch (SystemException e)
            {
                MyGp.ShowEx("ShowPanel", e.Message);
            }
        }

        void HighLightBtn(C1.Win.C1Command.C1Command c1Cmd)
        {
            try
            {
                // unhighlight the others

                //make sure all are unmarked
                for (int i = 0; i < c1ToolBar1.CommandLinks.Count; i++)
                {
                    // Commands on all four outbar toolbars are cleared, so exactly one shows as
                    // checked afterwards, even when it sits on another page.
                    c1ToolBar1.CommandLinks[i].Command.Checked = false;
                }

                //make sure all are unmarked
                for (int i = 0; i < c1ToolBar2.CommandLinks.Count; i++)
                {
                    c1ToolBar2.CommandLinks[i].Command.Checked = false;
                }

                //make sure all are unmarked
                for (int i = 0; i < c1ToolBar3.CommandLinks.Count; i++)
                {
                    c1ToolBar3.CommandLinks[i].Command.Checked = false;
                }

                //make sure all are unmarked
                for (int i = 0; i < c1ToolBar4.CommandLinks.Count; i++)
                {
                    c1ToolBar4.CommandLinks[i].Command.Checked = false;
                }

                // highlight the button
                c1Cmd.Checked = true;
            }
            catch (SystemException e)
            {
                MyGp.ShowEx("HighLightBtn", e.Message);
            }
        }

        void CloseForm()
        {
            try
            {
                // Any exception from Close is swallowed, so exiting never shows an error.
                Close();
            }
            catch
            {
            }


        }

        void ColorCodeMtrLink(string MtrVal)
        {
            try
            {
                c1TDBGProdInfo.SuspendLayout();
                // The current row is saved and restored, so the walk over the rows doesn't move
                // the user's position. The walk covers only bookmarks 0 to 9, and for each row
                // whose MtrLink equals MtrVal it sets the current column to 5.
                int Bk = c1TDBGProdInfo.Bookmark;
                c1TDBGProdInfo.Bookmark = 0;
                while (c1TDBGProdInfo.Bookmark < 10)
                {
                    if ((string)c1TDBGProdInfo[c1TDBGProdInfo.Bookmark, "MtrLink"] == MtrVal)
                    {
                        c1TDBGProdInfo.Col = 5;
                    }
                    c1TDBGProdInfo.Bookmark++;
                }
                c1TDBGProdInfo.Bookmark = Bk;
                c1TDBGProdInfo.ResumeLayout();
            }
            catch (SystemException e)
            {
                MyGp.ShowEx("ColorCodeMtrLink", e.Message);
            }
        }

        void FormatProdInfoGrid()
        {

            try
            {
                // A layout saved in the user's local app-data folder takes the place of every
                // default below. None of the captions, value items or alignments are applied when
                // that file exists.
                if (System.IO.File.Exists(Application.LocalUserAppDataPath + "\\c1TDBGProdInfo.xml"))
                {
                    c1TDBGProdInfo.LoadLayout(Application.LocalUserAppDataPath + "\\c1TDBGProdInfo.xml");
                }
                else
                {
                    c1TDBGProdInfo.Splits[0].DisplayColumns["NumericId"].Style.BackColor = Color.LightGray;
                    c1TDBGProdInfo.Splits[0].DisplayColumns["NumericId"].Visible = false;
                    c1TDBGProdInfo.Splits[0].DisplayColumns["AlphaId"].Style.BackColor = Color.LightGray;
                    c1TDBGProdInfo.Splits[0].DisplayColumns["MtrCouple"].Visible = false;
                    c1TDBGProdInfo.Columns["NumericID"].Caption = "Selection ID";
                    c1TDBGProdInfo.Columns["AlphaID"].Caption = "Selection ID";
                    c1TDBGProdInfo.Columns["DelayStop"].Caption = "Delayed Stop";
                    c1TDBGProdInfo.Columns["DelaySale"].Caption = "Delay Sale";
                    c1TDBGProdInfo.Columns["ProdName"].Caption = "Product Name";
                    c1TDBGProdInfo.Columns["MtrLink"].Caption = "Motor Link #";
                    c1TDBGProdInfo.Columns["HS_Exempt"].Caption = "H&S Exempt";
                    c1TDBGProdInfo.Columns["MtrLink"].ValueItems.Presentation = C1.Win.C1TrueDBGrid.PresentationEnum.ComboBox;
                    c1TDBGProdInfo.Columns["MtrLink"].ValueItems.Translate = true;
                    c1TDBGProdInfo.Columns["MtrLink"].ValueItems.Validate = true;
                    c1TDBGProdInfo.Splits[0].DisplayColumns["MtrLink"].FetchStyle = true;

                    // "None"
                    C1.Win.C1TrueDBGrid.ValueItem vi = new C1.Win.C1TrueDBGrid.ValueItem("255", "None");
                    c1TDBGProdInfo.Columns["MtrLink"].ValueItems.Values.Add(vi);

                    // Stored values are zero-based but shown one-based. The loop adds stored "0"
                    // to "39" shown as 1 to 40, so a stored "4" appears as 5. Translate maps
                    // stored values to shown values, and Validate accepts only listed items.
                    for (int i = 1; i <= 40; i++)
                    {
                        C1.Win.C1TrueDBGrid.ValueItem vim = new C1.Win.C1TrueDBGrid.ValueItem();
                        vim.Value = (i - 1).ToString();
                        vim.DisplayValue = i.ToString();
                        c1TDBGProdInfo.Columns["MtrLink"].ValueItems.Values.Add(vim);
                    }
                    c1TDBGProdInfo.Columns["MtrLink"].ValueItems.DefaultItem = 0;

                    // Force some numerical formats
                    c1TDBGProdInfo.Columns["Price"].NumberFormat = "Currency";
                    c1TDBGProdInfo.Columns["DelayStop"].NumberFormat = ".0";

                    foreach (C1.Win.C1TrueDBGrid.C1DisplayColumn c in c1TDBGProdInfo.Splits[0].DisplayColumns)
                    {
                        c.Style.VerticalAlignment = C1.Win.C1TrueDBGrid.AlignVertEnum.Center;

                        // Product names are aligned near, the numeric columns far, and every other
                        // column is centred.
                        switch (c.DataColumn.DataField)
                        {
                            case "ProdName":
                                c.Style.HorizontalAlignment = C1.Win.C1TrueDBGrid.AlignHorzEnum.Near;
                                break;
                            case "DelayStop":
                            case "Price":
                            case "MtrLink":
                                c.Style.HorizontalAlignment = C1.Win.C1TrueDBGrid.AlignHorzEnum.Far;
                                break;
                            default:
                                c.Style.HorizontalAlignment = C1.Win.C1TrueDBGrid.AlignHorzEnum.Center;
                                break;
                        }
                    }
                }
            }
            catch (SystemException e)
            {
                MyGp.ShowEx("FormatProdInfoGrid", e.Message);
            }
        }

        void FormatBlockGrid()
        {
            try
            {
                // As with the product grid, a saved layout file replaces all the default
                // formatting below.
                if (System.IO.File.Exists(Application.LocalUserAppDataPath + "\\c1TDBGBlockInfo.xml"))
                {
                    c1TDBGBlockInfo.LoadLayout(Application.LocalUserAppDataPath + "\\c1TDBGBlockInfo.xml");
                }
                else
                {
                    // Hide the RowID in the block grid
                    c1TDBGBlockInfo.Splits[0].DisplayColumns["RowID"].Visible = false;
                    c1TDBGBlockInfo.Splits[0].DisplayColumns["RowID"].AllowFocus = false;
                    c1TDBGBlockInfo.Splits[0].DisplayColumns["RowID"].AllowSizing = false;

                    // Both id columns get the caption "Row", but NumericId is hidden, so only
                    // AlphaId is shown.
                    c1TDBGBlockInfo.Columns["AlphaId"].Caption = "Row";
                    c1TDBGBlockInfo.Splits[0].DisplayColumns["AlphaId"].Style.BackColor = Color.LightGray;
                    c1TDBGBlockInfo.Splits[0].DisplayColumns["AlphaId"].HeadingStyle.VerticalAlignment = C1.Win.C1TrueDBGrid.AlignVertEnum.Center;
                    c1TDBGBlockInfo.Splits[0].DisplayColumns["AlphaId"].HeadingStyle.HorizontalAlignment = C1.Win.C1TrueDBGrid.AlignHorzEnum.Center;
                    c1TDBGBlockInfo.Columns["NumericId"].Caption = "Row";
                    c1TDBGBlockInfo.Splits[0].DisplayColumns["NumericId"].Style.BackColor = Color.LightGray;
                    c1TDBGBlockInfo.Splits[0].DisplayColumns["NumericId"].Visible = false;
                    c1TDBGBlockInfo.Splits[0].DisplayColumns["NumericId"].HeadingStyle.VerticalAlignment = C1.Win.C1TrueDBGrid.AlignVertEnum.Center;
                    c1TDBGBlockInfo.Splits[0].DisplayColumns["NumericId"].HeadingStyle.HorizontalAlignment = C1.Win.C1TrueDBGrid.AlignHorzEnum.Center;
                    // add this to all columns!
                    foreach (C1.Win.C1TrueDBGrid.C1DisplayColumn c in c1TDBGBlockInfo.Splits[0].DisplayColumns)
                    {
                        c.Style.VerticalAlignment = C1.Win.C1TrueDBGrid.AlignVertEnum.Center;
                        c.Style.HorizontalAlignment = C1.Win.C1TrueDBGrid.AlignHorzEnum.Center;
                    }
                }
            }
            catch (SystemException e)
            {
                MyGp.ShowEx("FormatBlockGrid", e.Message);
            }
        }
    }
}
