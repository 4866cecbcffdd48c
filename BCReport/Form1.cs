/*
 * Runs the main window of a report tool that talks to battery test units over a serial port and
 * keeps their data in folders on disk. The constructor does the first-run licence and USB driver
 * step, reads a pipe-separated config file into port, size and data-root settings, creates the
 * data folders, fills the port list and then starts the two background workers. The workers and
 * this form share the many start flags, result codes and parsed-data fields declared below. Worker
 * threads reach the controls only through the Update callbacks, which re-enter themselves on the
 * UI thread through Invoke. FormClosing closes the port and writes the config back.
 */
using System;
using System.ComponentModel;
using System.Linq;
using System.Text;
using System.Windows.Forms;
using System.Timers;
using System.Diagnostics;
using System.IO;
using System.IO.Ports;
using System.Threading;
using System.Globalization;
using System.Runtime.InteropServices;

/*
 * Reports for BC-6000, BC-7000 and BC-8000
 */

namespace BCReport
{
    public partial class Form1 : Form
    {
        /// <summary>
        /// Besides being the startup size, the width is also the smallest width the config may
        /// restore; the config's smallest height is 280, not this value.
        /// </summary>
        const int defaultForm1Width = 435;
        const int defaultForm1Height = 287;
        System.IO.StreamWriter configFile;
        /* State Machines */
        int stateMachine000;
        /* State Machines ref Flags */
        bool startDiscoverLIN2412U;
        int startDiscoverResult;
        /// <summary>
        /// Cleared together with re-enabling button1Discover in Updatebutton1DiscoverEnable, so the
        /// flag and the button's Enabled state change as one.
        /// </summary>
        bool button1Discover_Click_busy = false;

        bool startGetRecords = false;
        int startGetRecordsResult;

        bool startMarkRecordPrinted;
        int markRecordPrinted;
        int markRecordPrintedResult;

        bool startSetDateTime;
        int startSetDateTimeResult;

        bool startGetDateTime;
        int startGetDateTimeResult;
        bool startSetSerialNumber;
        int startSetSerialNumberResult;

        bool serialBellTrig = false;
        int serialBellTrigCtr = 0;
        int serialErrorCtr = 0;
        int prevSerialRxStringLength = 0;
        bool startSetSeikoCal = false;
        int startSetSeikoCalResult;
        bool startGetSeikoCal;
        int startGetSeikoCalResult;
        string sseikoCal = "00";
        string sgseikoCal = string.Empty;
        string sgetSeikoCal = string.Empty;

        bool startGetNumberDataLogRecs;
        int startGetNumberDataLogRecsResult;
        string sgetNumberDataLogRecs = string.Empty;

        string[] data_records = new string[12];
        string sgetDataPoint = string.Empty;
        /// <summary>
        /// Must stay equal to strdataArray's length of 100; if the two drift apart, an index
        /// checked against the limit can fall outside the array.
        /// </summary>
        int STRDATALIMIT = 100;
        string[] strdataArray = new string[100];
        int strdataIndx1 = 0;

        /// <summary>
        /// Public, and it fixes the length of voltageDataPoints_RAW, so one change resizes the
        /// buffer.
        /// </summary>
        public const int voltageDataPoints_size = 376;
        int voltageRecordsRetrieved = 0;
        double[] voltageDataPoints_RAW = new double[voltageDataPoints_size];

        string sunit_data_record = string.Empty;
        int unit_flags;
        int unit_month;
        int unit_date;
        int unit_year;
        int unit_hour;
        int unit_minute;
        int unit_testvolt;
        int unit_testamps_100mA;
        int unit_C1percent;
        int unit_checkcode;

        bool unit_isBusyTesting;
        double unit_EPV;
        /// <summary>
        /// Exactly one of these three flags is meant to be true;
        /// Convert_C1_100percentValToBitMapped sets them from C1_percentPassValue. The starting
        /// values match the default of 850.
        /// </summary>
        bool unit_C1_80percent = false;
        bool unit_C1_85percent = true;          //UPDATE 20190328 makes 0.85 the default.
        bool unit_C1_100percent = false;
        /// <summary>
        /// Pass level in thousandths: 800, 850 and 1000 map to the 80, 85 and 100 percent flags.
        /// </summary>
        int C1_percentPassValue = 850;
        int unit_tenthsMins = -1;
        double unit_datalog_tick = 15.0;

        double picADvoltsPerCount;
        double totalWattHours;
        double totalAmpHours;
        bool cancel_flag;

        string str_unit_SN = string.Empty;
        string str_rectype = string.Empty;
        string str_unit_testmonth = string.Empty;
        string str_sunit_testdate_us = string.Empty;
        string str_sunit_testdate_dt = string.Empty;
        string str_unit_testyear = string.Empty;
        string str_unit_testhour = string.Empty;
        string str_unit_testmin = string.Empty;

        double ampsResolution = 1.0;    //amps per count multiplier 1A/100mA or 1A/10mA
        int dataloggerMultiplier = 1;
        int priorVer200_dataloggerMultiplier = 1;

        string sgiantDataRecord = string.Empty;

        int operatorMode = OPERMODE_CAPACITY;
        /// <summary>
        /// DDR_MAX_RECORDS_SAFETY below sizes the DDR arrays 100 entries larger than this count
        /// (1680 + 100 = 1780).
        /// </summary>
        private const int DDR_MAX_RECORDS = 1680;
        string sgextendedDischargeParams = string.Empty;
        string extendedDischargeVerString = string.Empty;
        string str_xorigMaxedMultiplier = string.Empty;

        string str_EEintrnl_DATALOG_OPERMODE = string.Empty;
        string str_EEintrnl_DATALOGMULTIPLIER = string.Empty;

        string str_EEintrnl_DATALOG_DISCHRG_MODETIME = string.Empty;
        string str_EEintrnl_DATALOG_minhrs = string.Empty;

        int chainState = 0;

        bool startGetExtendedDischargerParams = false;
        int startGetExtendedDischargerParamsResult;
        int dischrg_modeTime;
        double dischrg_MinHrs;
        int dischrgHrMode;
        /// <summary>
        /// startGetDDRdataResult is set to -1 on failure and to 1 once the DDR CSV file is written;
        /// UpdateDDRresults sets it in both cases.
        /// </summary>
        bool startGetDDRdata;
        int startGetDDRdataResult;
        string ddr_raw_data = string.Empty;
        string sgextDDRParams = string.Empty;
        string ddr_raw_time = string.Empty;
        const int DDR_MAX_RECORDS_SAFETY = 1780;
        /// <summary>
        /// The four ddr arrays run in parallel: index i of each one describes the same DDR record.
        /// </summary>
        int[] ddrFlagByte = new int[DDR_MAX_RECORDS_SAFETY];
        int[] ddrTimeStamp = new int[DDR_MAX_RECORDS_SAFETY];
        double[] ddrVolts = new double[DDR_MAX_RECORDS_SAFETY];
        double[] ddrAmps = new double[DDR_MAX_RECORDS_SAFETY];
        string ddr_start_time = string.Empty;
        string ddr_end_time = string.Empty;
        string ddrcsvFileName = string.Empty;
        int ddrVerCode;
        int ddrLogRecIndex;
        int ddrBaseEEPROMeeAddr;
        int ddrRecSize;
        int ddrDataBytesPerBlock;
        int ddrDataTotalEEPROMbytes;
        int ddrAsciiTotalCharsIncludingPreAndPost;
        /// <summary>
        /// DDR record flag codes 0 to 4 run in sequence; 15 and 99 sit apart from that run, so they
        /// cannot be mistaken for one of its steps.
        /// </summary>
        const int DDRREC_FLAGS_BEFORESTART = 0;
        const int DDRREC_FLAGS_DDR1 = 1;
        const int DDRREC_FLAGS_DDR1_END = 2;
        const int DDRREC_FLAGS_DDR2 = 3;
        const int DDRREC_FLAGS_DONE = 4;

        const int DDRREC_FLAGS_TIMELIMITEXCEEDED = 15; //Special condition occurs when Discharge DOnE not found
        const int DDRREC_FLAGS_NOTUSED = 99;

        const int EEextrnl_DDR_TIME_START = 68;
        const int EEextrnl_DDR_TIME_END = 76;

        /// <summary>
        /// Positions 0 to 6 of the unit's date-time fields, in year, month, date, DAT, hour,
        /// minute, second order.
        /// </summary>
        const int DDR_SEIKO_DT_YEAR = 0;
        const int DDR_SEIKO_DT_MONTH = 1;
        const int DDR_SEIKO_DT_DATE = 2;
        const int DDR_SEIKO_DT_DAT = 3;
        const int DDR_SEIKO_DT_HOUR = 4;
        const int DDR_SEIKO_DT_MIN = 5;
        const int DDR_SEIKO_DT_SEC = 6;
        readonly CRC_Modbus crcc = new CRC_Modbus();
        readonly Misc misc = new Misc();
        readonly Crc32 crc32 = new Crc32();
        bool userEntereddatalog_dischrg_mode_hrs = false;
        double userEntered_datalog_dischrg_time = 0.0;
        private readonly DirectoryInfo di;
        string cp2102InstallExeFileName = string.Empty;
        Form2 form2 = new Form2();
        string configFileStr = string.Empty;
        string lastComPortUsed = string.Empty;
        string lastModelUsed = string.Empty;
        string lastver_exe = string.Empty;
        string modelNumber = "none";
        string lastHeightUsed = "220";
        string lastWidthUsed = "380";

        string serialRxstring = string.Empty;

        string discoveryReplyDorvorixURL = "WWW.DORVORIX.EXAMPLE";
        /// <summary>
        /// Each model reply is the URL string above followed by a comma and the model name.
        /// </summary>
        string discoveryReplyStrBC6000 = "WWW.DORVORIX.EXAMPLE,BC-6000";
        string discoveryReplyStrBC7000 = "WWW.DORVORIX.EXAMPLE,BC-7000";
        string discoveryReplyStrBC8000 = "WWW.DORVORIX.EXAMPLE,BC-8000";

        string[] drives = new string[100];

        string sgetDateTime = string.Empty;
        string sSetSerialNumber = string.Empty;
        string selectedComport = string.Empty;

        string sunit_cookie = string.Empty;

        string sunit_modelAndVersion = string.Empty;
        string sunit_ModelOnly = string.Empty;
        string sunit_VerPart1 = string.Empty;
        string sunit_VerPart2 = string.Empty;
        string sunit_UnitMode = string.Empty;
        string sunit_UnitOptions = string.Empty;

        string sunit_testdate_us = string.Empty;
        string sunit_testdate_dt = string.Empty;
        string sunit_testtime = string.Empty;
        string sunit_datafilename = string.Empty;
        string sunit_voltDataRecCount = string.Empty;

        string sbatterySN = string.Empty;
        string sbatteryModel = string.Empty;
        string stestPerson = string.Empty;
        string str_e001 = string.Empty;
        string sserialNumber = string.Empty;
        string sflags = string.Empty;
        string smonth = string.Empty;
        string sdate = string.Empty;
        string syear = string.Empty;
        string shour = string.Empty;
        string sminute = string.Empty;
        string stestvolt = string.Empty;
        string stestamp = string.Empty;
        string sc1percent = string.Empty;
        string scrc16 = string.Empty;
        readonly string sfileMayHaveBeenTampered = "File checkcode is invalid. File may have been tampered with.";
        /// <summary>
        /// The constructor sets this to 0x01 when no serial port is found. It does so just before
        /// returning without starting the workers.
        /// </summary>
        int forcedClose = 0x00;
        byte extraOptions1 = 0x00;
        const string tag_20200405 = "==========20200405";
        const string tag_f001 = "f001";
        const string tag_batteryModel = "batteryModel";
        const string tag_testPerson = "testPerson";
        bool fileMayHaveBeenTampered = false;
        int debug_int1 = 0;

        // The data folders are named below the data root, c:\ unless the config's
        // altRootFolderForData names another; the constructor puts the root in front of them.
        string altRootFolderForData = @"c:\";
        string dataFileFolder = string.Empty;
        string _6000_dataFileFolder = @"Torrinex\BC-6000\";
        string _7000_dataFileFolder = @"Torrinex\BC-7000\";
        string _8000_dataFileFolder = @"Torrinex\BC-8000\";
        /// <summary>
        /// Unlike the other three folders, the constructor does not create this one.
        /// UpdateDDRresults creates it the first time DDR data is parsed.
        /// </summary>
        string _8000_DDRdataFileFolder = @"Torrinex\BC-8000 DDR\";
        /// <summary>
        /// Despite its name this holds the config file's own path. The constructor reads it, and
        /// WriteConfigFileStr and WriteConfigFile overwrite it.
        /// </summary>
        string configFileFolder = rootFolderName + "BCReport.cfg";
        /// <summary>
        /// The marker's content is the window title; at startup a missing marker or a different
        /// title runs the licence and driver step again.
        /// </summary>
        string USBdriverAlreadyInstalledFileName = rootFolderName + "USBdriverInstalled.txt";
        bool USBdriverAlreadyInstalled = false;
        bool printPreviewDialog1Busy = false;
        string firmwareVersion_string = string.Empty;
        bool connectedToUnit = false;
        bool closeFormForUSButility = false;
        bool parseDataRecordAlreadyDone = false;

        #region DllImports and helper functions 
        /// <summary>
        /// Turns off WOW64 file-system redirection for the calling thread, so a 32-bit process on
        /// 64-bit Windows sees the real System32 rather than SysWOW64.
        /// </summary>
        [DllImport("Kernel32.dll", CharSet = CharSet.Unicode, SetLastError = true)]
        private static extern bool Wow64DisableWow64FsRedirection(out IntPtr OldValue);

        /// <summary>
        /// Reports in Wow64Process whether the given process runs as a 32-bit process under WOW64
        /// on 64-bit Windows.
        /// </summary>
        [DllImport("Kernel32.dll", CharSet = CharSet.Unicode, SetLastError = true)]
        private static extern bool IsWow64Process(IntPtr hProcess, out bool Wow64Process);

        #endregion DllImports and helper functions

        private System.ComponentModel.IContainer components = null;
        private StatusStrip statusStrip1;
        private ToolStripProgressBar toolStripProgressBar1;
        private ToolStripStatusLabel toolStripStatusLabel1;
        private System.Drawing.Printing.PrintDocument printDocument1;
        private PrintPreviewDialog printPreviewDialog1;
        private System.IO.Ports.SerialPort serialPort1;
        private System.ComponentModel.BackgroundWorker backgroundWorker_DiscoverLIN2412U;
        private System.ComponentModel.BackgroundWorker backgroundWorkerChain;
        private GroupBox groupBox1;
        private Button button5GetSN;
        private Button btnSetSN2;
        private Button btnGetClockCalibration;
        private Button btnSetClockCalibration;
        private Button button4GetDateTime;
        private Button button3Discover;
        private Label label16;
        private TextBox textBoxPasswordSNchange;
        private TextBox textBoxSN2;
        private TextBox txtBoxMeasuredPeriod;
        private Label label12;
        private Label label14;
        private Label label11;
        private Label lbl2UnitVer;
        private Label label17;
        private Panel panel1;
        private ListBox listBox2;
        private ListBox listBoxRecords;
        private TabControl tabControlGKdebug;
        private TabPage tabPage1;
        private CheckBox checkBox1;
        private TextBox textBoxSetSN;
        private TextBox textBoxSeikoPeriod;
        private Button btnLoadFile;
        private Button btnGetSeikoCal;
        private Button btnSetSeikoCal;
        private Button btnSetSerialNumber;
        private Button btnGetData;
        private Button btnGetDateTime;
        private Button btnSetDateTime;
        private Button btn_getrecords;
        private Button button1Discover;
        private Label label5;
        private ProgressBar progressBar1;
        private Label label4;
        private ListBox listBox1;
        private Label label9;
        private Label label1;
        private Label label6;
        private Label label7;
        private Label label8;
        private Label lblUnitVer;
        private Label label2;
        private TabPage tabPage2;
        private Button btnDDR_Rquestion;
        private Button button1;
        private Label label13;
        private TextBox textBox1;
        private TabPage tabPage3;
        private TextBox textBox2;
        private System.Windows.Forms.Timer timer1;
        private Panel panel3;
        private TextBox textBoxTestPerson;
        private Label label15;
        private Label label3;
        private CheckBox cbDDRreport;
        private TextBox textBoxBatteryModel;
        private Panel pnlBC7000;
        private Panel pnlBC8000;
        private Button btnConnect;
        private RadioButton radFromDisc;
        private RadioButton radFromAnalyzer;
        private Button btnSetDateTime2;
        private Button btnPrintReport;
        private Button btnLoadDataFrom;
        private Button btnExit;
        private TextBox textBoxBatterySN;
        private Panel pnlBC6000;
        private Label label10;
        private TabPage tabPage4;
        private GroupBox groupBox2;
        private RadioButton radBC8000test;
        private RadioButton radBC7000test;
        private RadioButton radBC6000test;
        private Button btnCreateTesttdf;
        private Label label20;
        private Label label19;
        private Label label18;
        private TextBox textCreateC1percent;
        private TextBox textCreateAmps;
        private TextBox textCreateVolts;
        private CheckBox chkBox24Vbatt;
        private TextBox textBoxCreateEPV;
        private Label label21;
        private Label label24;
        private Label label23;
        private Label label22;
        private TextBox textBoxCreateBattSN;
        private TextBox textBoxCreateBattModel;
        private TextBox textBoxCreateTestPerson;
        private Label label25;

        /// <summary>
        /// Startup order matters: controls exist only after InitializeComponent, the config must be
        /// read before the folder prefixes are applied, and the workers start last, once the port
        /// list is filled.
        /// </summary>
        public Form1()
        {
            InitializeComponent();
            // Fixes this thread's culture to en-US, so formatting and parsing here use '.' as the
            // decimal separator whatever the machine's regional settings.
            System.Threading.Thread.CurrentThread.CurrentCulture = CultureInfo.CreateSpecificCulture("en-US");
            serialPort1.Encoding = System.Text.Encoding.ASCII;
            // Mono's print preview has a ToolBar whose print button (the first) only writes "do
            // print here"; it gets the print that the Windows preview's button does. The Windows
            // preview has no ToolBar, so nothing changes there.
            foreach (ToolBar previewBar in printPreviewDialog1.Controls.OfType<ToolBar>())
            {
                previewBar.ButtonClick += (sender, e) =>
                {
                    if (previewBar.Buttons.IndexOf(e.Button) == 0)
                    {
                        // StandardPrintController prints without the page-progress dialog that
                        // Windows Forms shows by default.
                        printDocument1.PrintController = new System.Drawing.Printing.StandardPrintController();
                        printDocument1.Print();
                    }
                };
            }
            DebugMSG("Initialize\r\n");
            bool useForm1AsSpecified = false;
            bool openPortWasLocked = false;
            string str1 = string.Empty;
            string str2 = string.Empty;
            string s2 = string.Empty;

            bool doCloseAfterUSBdriverInstall = false;

            crcc.TestCRC16();
            str1 = String.Format("{0:0}", 123.0);
            str2 = String.Format("{0:0.00}V/div", 123.456);
            str1 = "15120506140630";
            misc.Convert_BCD_YYMMDDWWHHMMSS_to_date_time_strings(str1, ref str2, ref s2, false);
            misc.Convert_BCD_YYMMDDWWHHMMSS_to_date_time_strings(str1, ref str2, ref s2, true);

            // The marker only counts if its text, with line breaks removed, equals this window's
            // title. For example, "X\r\n" matches a title of "X"; any other title clears the flag
            // and repeats the setup.
            USBdriverAlreadyInstalled = File.Exists(USBdriverAlreadyInstalledFileName);
            if (USBdriverAlreadyInstalled)
            {
                string s1 = File.ReadAllText(USBdriverAlreadyInstalledFileName);
                if (s1.Replace("\r\n", "") != Text)
                {
                    USBdriverAlreadyInstalled = false;
                    doCloseAfterUSBdriverInstall = true;
                }
            }
            if (!USBdriverAlreadyInstalled)
            {
                // Runs form2 as a separate message loop that returns only when form2 closes, so
                // the licence answer is known before Form1 goes on.
                Application.Run(form2);
                if (form2.userAgreesWithTermsOfLicense == false)
                {
                    // Leaving the constructor early still yields a Form1; Form1_Shown sees the
                    // same false flag and closes it, and FormClosing then skips the config write.
                    return;
                }

                // Made only once the terms are agreed, so declining leaves nothing behind.
                if (!Directory.Exists(rootFolderName))
                {
                    Directory.CreateDirectory(rootFolderName);
                }

                string argumentStr = @"c:\Torrinex\cp2102_univ\silabser.inf";
                // pnputil is started through an elevated PowerShell ("runas" verb, which only a
                // shell execute honours) to add the driver package; the trailing "pause" keeps the
                // console open so the user can read the result.
                ProcessStartInfo startInfo = new()
                {
                    FileName = @"C:\Windows\System32\WindowsPowerShell\v1.0\powershell.exe",
                    UseShellExecute = true,
                    Verb = "runas",
                    Arguments = string.Format(@"C:\windows\system32\pnputil -i -a ""{0}""" + "\r\npause", argumentStr),
                    WorkingDirectory = @"C:\windows\system32",
                };
                // Under WOW64 the absolute System32 paths in startInfo would be redirected to the
                // 32-bit folder; turning redirection off makes them resolve to the 64-bit
                // PowerShell and pnputil.
                bool Is32BitProcessOn64BitProcessor = false;
                IsWow64Process(Process.GetCurrentProcess().Handle, out Is32BitProcessOn64BitProcessor);
                if (Is32BitProcessOn64BitProcessor)
                {
                    IntPtr sysdir = IntPtr.Zero;
                    Wow64DisableWow64FsRedirection(out sysdir);
                }
                // Process.Start does not wait for the install to finish; the marker is written
                // straight after, whatever the install's outcome.
                Process.Start(startInfo);

                FileInfo fi = new(USBdriverAlreadyInstalledFileName);
                StreamWriter sw = fi.CreateText();
                // CRLF as on Windows, also under Mono, since the check above strips "\r\n".
                sw.NewLine = "\r\n";
                sw.WriteLine(Text);
                sw.Close();
                // In the shown code this flag only forces the config file below to be rewritten
                // with defaults.
                doCloseAfterUSBdriverInstall = true;
            }
            else
            {
                // A valid marker counts as earlier agreement, which lets Form1_Shown keep the
                // window open and FormClosing save the config.
                form2.userAgreesWithTermsOfLicense = true;
            }

            toolStripStatusLabel1.Text = string.Empty;
            // useForm1AsSpecified stays false, so the size is always reset here; the
            // lastHeightWidth entry read below can then enlarge it. The single '|' evaluates every
            // operand.
            if (!useForm1AsSpecified | (Width < defaultForm1Width) | (Height < defaultForm1Height))
            {
                Width = defaultForm1Width;
                Height = defaultForm1Height;
            }

            label12.Text = "     ";
            str2 = string.Empty;
            lastComPortUsed = string.Empty;
            lastModelUsed = string.Empty;

            // Check to see if Config File exist, if it doesn't make one
            if (!File.Exists(configFileFolder) | doCloseAfterUSBdriverInstall)
            {
                // With the defaults, the string is "comport,|model,|lastHeightWidth,287,435|";
                // WriteConfigFileStr turns each '|' into a CRLF, giving three lines.
                configFileStr = "comport,|model,|" + "lastHeightWidth," + defaultForm1Height.ToString() + "," + defaultForm1Width.ToString() + "|";
                WriteConfigFileStr();
            }

            //  Read previous selections

            StreamReader configStreamRdr = new(configFileFolder);
            str2 = configStreamRdr.ReadToEnd();
            configStreamRdr.Close();

            // Lines become '|'-separated records again, so the loop below splits on one delimiter
            // whether the file was written by WriteConfigFileStr or WriteConfigFile.
            configFileStr = str2.Replace("\r\n", "|");
            s2 = configFileStr;
            // Each pass takes the next '|' record into str2. The first key found anywhere in the
            // record picks the branch, checked in the order ver_exe, comport, model,
            // lastHeightWidth, altRootFolderForData.
            while (s2.Length > 0)
            {
                _ = misc.ExtractNextArg(ref s2, ref str2, "|");
                if (MyStringExtensionsToTry.Contains(str2, "ver_exe"))
                {
                    // The first call yields the key and the second yields the value, which
                    // overwrites it in the same variable. For example, "model,M1" leaves
                    // lastModelUsed as "M1".
                    misc.ExtractNextArg(ref str2, ref lastver_exe, ",");
                    misc.ExtractNextArg(ref str2, ref lastver_exe, ",");
                }
                else if (MyStringExtensionsToTry.Contains(str2, "comport"))
                {
                    misc.ExtractNextArg(ref str2, ref lastComPortUsed, ",");
                    misc.ExtractNextArg(ref str2, ref lastComPortUsed, ",");
                    // An optional third field such as "comport,COM3,Locked" is lowercased; if it
                    // contains "lock", port enumeration is skipped and only the saved port is
                    // listed. WriteConfigFile never writes this field.
                    misc.ExtractNextArg(ref str2, ref str1, ",");
                    str2 = str1.ToLower(new System.Globalization.CultureInfo("en-US", false));
                    if (MyStringExtensionsToTry.Contains(str2, "lock"))
                    {
                        openPortWasLocked = true;
                    }
                }
                else if (MyStringExtensionsToTry.Contains(str2, "model"))
                {
                    misc.ExtractNextArg(ref str2, ref lastModelUsed, ",");
                    misc.ExtractNextArg(ref str2, ref lastModelUsed, ",");
                }
                else if (MyStringExtensionsToTry.Contains(str2, "lastHeightWidth"))
                {
                    misc.ExtractNextArg(ref str2, ref lastHeightUsed, ",");
                    misc.ExtractNextArg(ref str2, ref lastHeightUsed, ",");
                    misc.ExtractNextArg(ref str2, ref lastWidthUsed, ",");
                    // Height is raised to at least 280 and width to at least defaultForm1Width.
                    // For example, "lastHeightWidth,200,500" gives Height 280 and Width 500. A
                    // non-numeric value makes int.Parse throw.
                    int wTemp = int.Parse(lastHeightUsed);
                    if (wTemp < 280)
                    {
                        wTemp = 280;
                    }
                    Height = wTemp;
                    wTemp = int.Parse(lastWidthUsed);
                    if (wTemp < defaultForm1Width)
                    {
                        wTemp = defaultForm1Width;
                    }
                    Width = wTemp;
                } else if (MyStringExtensionsToTry.Contains(str2, "altRootFolderForData"))
                {
                    // The root is joined to the folder names by plain concatenation, so it must
                    // end in a path separator, as the default c:\ does.
                    misc.ExtractNextArg(ref str2, ref altRootFolderForData, ",");
                    misc.ExtractNextArg(ref str2, ref altRootFolderForData, ",");
                }
            }

            // The prefix is applied once, after the config has been read; the roots read from the
            // config therefore take effect here.
            _6000_dataFileFolder = altRootFolderForData + _6000_dataFileFolder;
            _7000_dataFileFolder = altRootFolderForData + _7000_dataFileFolder;
            _8000_dataFileFolder = altRootFolderForData + _8000_dataFileFolder;
            _8000_DDRdataFileFolder = altRootFolderForData + _8000_DDRdataFileFolder;
            if (!Directory.Exists(_6000_dataFileFolder))
            {
                Directory.CreateDirectory(_6000_dataFileFolder);
            }
            if (!Directory.Exists(_7000_dataFileFolder))
            {
                Directory.CreateDirectory(_7000_dataFileFolder);
            }
            if (!Directory.Exists(_8000_dataFileFolder))
            {
                Directory.CreateDirectory(_8000_dataFileFolder);
            }

            if (lastComPortUsed != string.Empty)
            {
                // Added before any enumerated port, so the saved port is the first entry in
                // listBox1.
                lastComPortUsed = lastComPortUsed.ToUpper();

                // this will make the last comport used the first option
                listBox1.Items.Add(lastComPortUsed);
            }

            if (!openPortWasLocked)
            {
                string[] ports = SerialPort.GetPortNames();
                bool skipfirst = false;
                // Any name without "COM" is dropped; the entry right after it is still taken.
                foreach (string port in ports)
                {
                    if (skipfirst)
                    {
                        skipfirst = false;
                    }
                    else
                    {
                        // Names returned by enumeration are kept only if they contain "COM"; a
                        // saved port can also appear again in this list.
                        if (MyStringExtensionsToTry.Contains(port, "COM"))
                        {
                            _ = listBox1.Items.Add(port);
                        }
                        else
                        {
                            skipfirst = false;
                        }
                    }
                }
            }

            // With no port listed, the constructor returns before either background worker starts.
            if (listBox1.Items.Count == 0)
            {
                _ = MessageBox.Show("Unit was not detected. Check your USB cable. Make sure the unit's USB cable is connected to the computer. BC6000 gets power from USB. BC7000 & BC8000 require AC power and must be turned on. Certain USB HUBs can be a problem, try connecting USB unit directly to the computer. After making changes, cycle the power to the unit and restart BC Report. If you require further assistance, our email address is info@dorvorix.example");
                forcedClose = 0x01;
                return;
            }

            backgroundWorker_DiscoverLIN2412U.RunWorkerAsync();
            backgroundWorkerChain.RunWorkerAsync();

            return;
        }

        /// <summary>
        /// Closes the window as soon as it loads whenever closeFormForUSButility is true.
        /// </summary>
        private void Form1_Load(object sender, EventArgs e)
        {
            if (closeFormForUSButility == true)
            {
                Close();
                return;
            }
        }

        /// <summary>
        /// The constructor cannot close the form itself, so a declined licence is acted on here,
        /// once the window is first shown.
        /// </summary>
        private void Form1_Shown(object sender, EventArgs e)
        {
            if (form2.userAgreesWithTermsOfLicense == false)
            {
                Close();
            }
        }

        /// <summary>
        /// The port is closed first; the config is then written with serialPort1's current PortName
        /// and the window's final size.
        /// </summary>
        private void Form1_FormClosing(object sender, FormClosingEventArgs e)
        {
            if (serialPort1.IsOpen)
            {
                serialPort1.Close();
            }
            // A declined licence closes the window before any file was made, and writes none.
            if (form2.userAgreesWithTermsOfLicense)
            {
                WriteConfigFile();
            }
        }

        /// <summary>
        /// Overwrites the config file with configFileStr, turning each '|' into CRLF, so "a,|b,|"
        /// becomes the two lines "a," and "b,".
        /// </summary>
        private void WriteConfigFileStr()
        {
            FileInfo logFileInfo = new FileInfo(configFileFolder);
            StreamWriter configStreamWrt = logFileInfo.CreateText();
            string writeLine = configFileStr;

            writeLine = writeLine.Replace("|", "\r\n");
            configStreamWrt.Write(writeLine);
            configStreamWrt.Close();
        }

        /// <summary>
        /// Checks run in order: a model containing sCyviLiaBC6000ModelName gives false, then a
        /// generation containing "Ver" gives false, then one containing "UsbGen003" gives true;
        /// anything else gives false.
        /// </summary>
        private bool USB_Gen003_or_greater()
        {
            if (MyStringExtensionsToTry.Contains(modelNumber, sCyviLiaBC6000ModelName))
            {
                return false;
            }

            if (MyStringExtensionsToTry.Contains(usbDataVersionGeneration, "Ver"))
            {
                return false;
            }

            if (MyStringExtensionsToTry.Contains(usbDataVersionGeneration, "UsbGen003"))
            {
                return true;
            }
            return false;
        }
        /// <summary>
        /// The comparison is by string order, not by number: "Ver2.50" gives true and "Ver1.90"
        /// gives false.
        /// </summary>
        private bool USB_Ver200thruVer299()
        {
            bool greater = false;
            if (usbDataVersionGeneration.CompareTo("Ver2.00") >= 0)
            {
                greater = true;
            }
            return greater;
        }
        /// <summary>
        /// Saves the port and window size, and keeps the model and alternate-root entries read at
        /// startup. The ver_exe entry is dropped on every close.
        /// </summary>
        private void WriteConfigFile()
        {
            // The StreamWriter(path) constructor replaces the whole file, so only the four entries
            // below survive.
            StreamWriter configStreamWrt = new StreamWriter(configFileFolder);
            // CRLF as on Windows, also under Mono, since the constructor splits records on "\r\n".
            configStreamWrt.NewLine = "\r\n";
            configStreamWrt.WriteLine("comport," + serialPort1.PortName);
            configStreamWrt.WriteLine("lastHeightWidth," + Height.ToString() + "," + Width.ToString());
            configStreamWrt.WriteLine("model," + lastModelUsed);
            // The root is written back as it was read, so the next start applies the same folder
            // prefix.
            configStreamWrt.WriteLine("altRootFolderForData," + altRootFolderForData);
            configStreamWrt.Close();
        }

        private void textBoxBatterySN_TextChanged(object sender, EventArgs e)
        {

        }


        /// <summary>
        /// The phrases are checked on mouse-up, not while typing, and the box text is lowercased
        /// before the check. Each match empties the box, turns off masking and makes the window
        /// taller. The first shows controls while hiding the serial-number change fields, the
        /// second shows groupBox1, and the third also shows tabControlGKdebug and widens the
        /// window.
        /// </summary>
        private void textBoxBatterySN_MouseUp(object sender, MouseEventArgs e)
        {
            string s = string.Empty;
            s = textBoxBatterySN.Text.ToLower();
            if (s == "invalid report calibrate" || s == "invalid report cal" || s == "invalid report")
            {
                Height = 700;
                textBoxBatterySN.Text = string.Empty;
                textBoxBatterySN.PasswordChar = '\0';
                groupBox1.Visible = false;
                btnSetSN2.Visible = false;
                button5GetSN.Visible = false;
                label14.Visible = false;
                textBoxSN2.Visible = false;
                textBoxPasswordSNchange.Visible = false;
                label16.Visible = false;
            }
            if (s == "invalid report 6071")
            {
                groupBox1.Visible = true;
                Height = 700;
                textBoxBatterySN.Text = string.Empty;
                textBoxBatterySN.PasswordChar = '\0';
            }
            if (s == "invalid report daisybud")
            {
                tabControlGKdebug.Visible = true;
                groupBox1.Visible = true;
                Height = 700;
                Width = 1480;
                textBoxBatterySN.Text = string.Empty;
                textBoxBatterySN.PasswordChar = '\0';
            }
        }

        /// <summary>
        /// KeyPress fires before the typed character is added, so masking starts on the key after
        /// the text first contains "invalid".
        /// </summary>
        private void textBoxBatterySN_KeyPress(object sender, KeyPressEventArgs e)
        {
            if (MyStringExtensionsToTry.Contains(textBoxBatterySN.Text, "invalid"))
            {
                textBoxBatterySN.PasswordChar = '*';
                return;
            }
            else
            {
                textBoxBatterySN.PasswordChar = '\0';
            }
        }

        private void textBoxPasswordSNchange_KeyPress(object sender, KeyPressEventArgs e)
        {
            // Masking starts at the first keypress and stays on; nothing in the shown code turns
            // it off for this box.
            textBoxPasswordSNchange.PasswordChar = '*';
        }

        /// <summary>
        /// All three flags are cleared first, so a value other than 800, 850 or 1000 (for example
        /// 900) leaves every flag false.
        /// </summary>
        private void Convert_C1_100percentValToBitMapped()
        {
            unit_C1_85percent = false;
            unit_C1_80percent = false;
            unit_C1_100percent = false;

            //Possible Baseline has beween set at 0.8 or 85% to 100%.
            switch (C1_percentPassValue)
            {
                case 800:
                    unit_C1_80percent = true;
                    break;
                case 850:
                    unit_C1_85percent = true;
                    break;
                case 1000:
                    unit_C1_100percent = true;
                    break;
            }
        }


        //------------------------------------------------------------------------
        //   CALLBACKS
        //------------------------------------------------------------------------
        public delegate void UpdateDDRresultsCallBack(string i);
        /// <summary>
        /// Callbacks called from worker threads re-enter themselves on the UI thread through
        /// Invoke. A form closing mid-call is ignored so it does not take down the worker; any
        /// other failure of the DDR work fails the DDR job and is shown.
        /// </summary>
        private void UpdateDDRresults(string xtext)
        {
            // The check uses listBoxRecords although listBox2 is updated; all of the form's
            // controls share one UI thread, so either control answers the same.
            if (listBoxRecords.InvokeRequired)
            {
                UpdateDDRresultsCallBack callB = new(UpdateDDRresults);
                try
                {
                    if (!IsDisposed)
                    {
                        // Invoke blocks the worker until the UI thread has run this method, so the
                        // DDR parse and file write below finish before the worker goes on.
                        Invoke(callB, new object[] { xtext });
                    }
                }
                catch (InvalidOperationException)
                {
                    // ignored
                }
                catch (Exception ex)
                {
                    // Exceptions thrown on the UI thread inside Invoke come back here, such as a
                    // failed parse or a FormatException from the firmware check.
                    startGetDDRdataResult = -1;
                    _ = MessageBox.Show(ex.GetBaseException().Message);
                }
            }
            else
            {
                // The keyword is found anywhere in xtext, and only the first matching keyword
                // among these four branches runs.
                if (MyStringExtensionsToTry.Contains(xtext, "clearListBox"))
                {
                    listBox2.Items.Clear();
                }
                else if (MyStringExtensionsToTry.Contains(xtext, "get DDR"))
                {
                    listBox2.Items.Add(xtext);
                }
                else if (MyStringExtensionsToTry.Contains(xtext, "parse DDR"))
                {
                    listBox2.Items.Add(xtext);

                    if (!Directory.Exists(_8000_DDRdataFileFolder))
                    {
                        Directory.CreateDirectory(_8000_DDRdataFileFolder);
                    }

                    // This runs on the UI thread, so Updatelabel1 sets the label directly without
                    // another Invoke.
                    Updatelabel1("Parsing DDR data");
                    // A negative result from Parse_DDR_hexascii means the DDR data could not be
                    // parsed; the CSV file is written only when parsing succeeds. Either ends the
                    // DDR job with its result.
                    if (Parse_DDR_hexascii() < 0)
                    {
                        startGetDDRdataResult = -1;
                        _ = MessageBox.Show("Read data ERROR. Reset the BC8000 by turning it OFF then ON.");
                    }
                    else
                    {
                        Create_DDR_CSV_file();
                        startGetDDRdataResult = 1;
                        Updatelabel1("Done");
                        _ = MessageBox.Show("DDR CSV file ready " + ddrcsvFileName);
                    }
                }
                else if (MyStringExtensionsToTry.Contains(xtext, "debug"))
                {
                    listBox2.Items.Add(xtext);
                }
                // This check is separate from the chain above, so it runs even when xtext also
                // matched one of the keywords. For example, firmwareVersion_string "V3.10" becomes
                // 3.1, which is at least 3.0, so cbDDRreport is shown.
                if (MyStringExtensionsToTry.Contains(xtext, "cbDDRreport.Visible"))
                {
                    if (Convert.ToDouble(firmwareVersion_string.Replace("V", ""), CultureInfo.InvariantCulture) >= 3.0)
                    {
                        cbDDRreport.Visible = true;
                    }
                }
                return;
            }
        }

        //---------------------
        public delegate void UpdatelistBoxRecordsCallBack(string i);
        /// <summary>
        /// Marshals to the UI thread like UpdateDDRresults, but swallows every exception; the text
        /// "clearListBox" empties listBoxRecords and is not itself added.
        /// </summary>
        private void UpdatelistBoxRecords(string xtext)
        {
            if (listBoxRecords.InvokeRequired)
            {
                UpdatelistBoxRecordsCallBack callB = new(UpdatelistBoxRecords);
                try
                {
                    if (!IsDisposed)
                    {
                        Invoke(callB, new object[] { xtext });
                    }
                }
                catch (Exception)
                {
                    // ignored
                }
            }
            else
            {
                if (MyStringExtensionsToTry.Contains(xtext, "clearListBox"))
                {
                    listBoxRecords.Items.Clear();
                    return;
                }

                listBoxRecords.Items.Add(xtext);
            }
        }

        //---------------------
        public delegate void UpdatelistBox2CallBack(string i);
        /// <summary>
        /// Same pattern for listBox2: a message containing "clearListBox" only clears the list, and
        /// any other text is appended as one item.
        /// </summary>
        private void UpdatelistBox2(string xtext)
        {
            if (listBox2.InvokeRequired)
            {
                UpdatelistBox2CallBack callB = new(UpdatelistBox2);
                try
                {
                    if (!IsDisposed)
                    {
                        Invoke(callB, new object[] { xtext });
                    }
                }
                catch (Exception)
                {
                    // ignored
                }
            }
            else
            {
                if (MyStringExtensionsToTry.Contains(xtext, "clearListBox"))
                {
                    listBox2.Items.Clear();
                    return;
                }

                listBox2.Items.Add(xtext);
            }
        }

        //---------------------
        public delegate void UpdateDebugScreenCallback(string i);
        /// <summary>
        /// Sets label2 from the argument, but the two version labels show serialRxstring as it is
        /// when the UI thread runs the call, not when the worker made it.
        /// </summary>
        private void UpdateDebugScreen(string xtext)
        {
            if (label2.InvokeRequired)
            {
                UpdateDebugScreenCallback callB = new(UpdateDebugScreen);
                try
                {
                    if (!IsDisposed)
                    {
                        Invoke(callB, new object[] { xtext });
                    }
                }
                catch (Exception)
                {
                    // ignored
                }
            }
            else
            {
                label2.Text = xtext;
                lblUnitVer.Text = serialRxstring;
                lbl2UnitVer.Text = serialRxstring;
            }
        }

        //---------------------
        public delegate void UpdateProgress1CallBack(int i);
        /// <summary>
        /// A value outside either bar's Minimum to Maximum range makes the setter throw. On a
        /// worker call, Invoke brings that exception back and the catch swallows it.
        /// </summary>
        private void UpdateProgress1(int xvalue)
        {
            if (progressBar1.InvokeRequired)
            {
                UpdateProgress1CallBack callB = new(UpdateProgress1);
                try
                {
                    if (!IsDisposed)
                    {
                        Invoke(callB, new object[] { xvalue });
                    }
                }
                catch (Exception)
                {
                    // ignored
                }
            }
            else
            {
                progressBar1.Value = xvalue;
                toolStripProgressBar1.Value = xvalue;
            }
        }
        
        //---------------------

        public delegate void Updatebutton1DiscoverEnableCallback();
        /// <summary>
        /// Invoked with an empty argument array, which matches the callback's lack of parameters.
        /// </summary>
        private void Updatebutton1DiscoverEnable()
        {
            if (button1Discover.InvokeRequired)
            {
                Updatebutton1DiscoverEnableCallback callB = new(Updatebutton1DiscoverEnable);
                try
                {
                    if (!IsDisposed)
                    {
                        Invoke(callB, new object[] { });
                    }
                }
                catch (Exception)
                {
                    // ignored
                }
            }
            else
            {
                button1Discover.Enabled = true;
                button1Discover_Click_busy = false;
            }
        }
        public delegate void Updatelabel1Callback(string i);
        /// <summary>
        /// Status text goes to both label1 and the status strip, so the two always show the same
        /// message.
        /// </summary>
        private void Updatelabel1(string xtext)
        {
            if (label1.InvokeRequired)
            {
                Updatelabel1Callback callB = new(Updatelabel1);
                try
                {
                    if (!IsDisposed)
                    {
                        Invoke(callB, new object[] { xtext });
                    }
                }
                catch (Exception)
                {
                    // ignored
                }
            }
            else
            {
                label1.Text = xtext;
                toolStripStatusLabel1.Text = xtext;
            }
        }
        public delegate void Updatelabel6Callback(string i);
        /// <summary>
        /// label12 gets the same text with a "Hex Value: " prefix, replacing the blank placeholder
        /// the constructor put there.
        /// </summary>
        private void Updatelabel6(string xtext)
        {
            if (label6.InvokeRequired)
            {
                Updatelabel6Callback callB = new(Updatelabel6);
                try
                {
                    if (!IsDisposed)
                    {
                        Invoke(callB, new object[] { xtext });
                    }
                }
                catch (Exception)
                {
                    // ignored
                }
            }
            else
            {
                label6.Text = xtext;
                label12.Text = "Hex Value: " + xtext;
            }
        }
    }
}
