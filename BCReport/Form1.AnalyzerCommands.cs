using System;
using System.ComponentModel;
using System.Drawing.Drawing2D;
using System.Drawing.Imaging;
using System.Globalization;
using System.Text;
using System.Threading;
using System.Timers;
using System.Windows.Forms;
using System.IO;
using System.IO.Ports;
using System.Runtime.InteropServices;

namespace BCReport
{
    public partial class Form1 : Form
    {
        /// <summary>
        /// Worker body for the whole command set. All job state lives in stateMachine000 and in the
        /// form's fields, so other code starts a job only by setting a start flag and reads the
        /// outcome from the matching result field. The locals below are declared outside for(;;),
        /// so they keep their values from pass to pass and from job to job unless a state assigns
        /// them.
        /// </summary>
        private void backgroundWorker_DiscoverLIN2412U_DoWork(object sender, DoWorkEventArgs e)
        {
            // Scratch strings for splitting replies into fields. str also carries the parsed
            // record from ParseDataRecord to UpdateTestDataFields in the record job.
            string str = String.Empty;
            string str1 = String.Empty;
            string str2 = String.Empty;
            string str3 = String.Empty;
            string str4 = String.Empty;
            int comPortChangeInc = 0;  // tracks position in the comport listBox1
            string comPortName = String.Empty;
            // Entries left to try in the current pass. It is set to the list count when a pass
            // starts and counted down once per entry; reaching zero ends the pass.
            int comPortsFound = 0;
            // Full passes over the port list so far. With comPortTimeoutLoops at 3, discovery
            // gives up after the third pass finds nothing.
            int tryoutLoops = 0;
            int comPortTimeoutLoops = 3;  // Try N times to find the port before giving up
            // Shared by the port scan and the block download; each sets it just before calling
            // UpdateProgress1.
            int progressPercentage = 0;
            // Attempt counter for the probe states 1000 and 1020. It is incremented before each
            // send, and a port is dropped once it goes past 3.
            int searchmode_i = 0;
            // Record count parsed from the unit's reply to "d". It is checked against 360 and
            // later passed to the conversion in the file-writing state.
            int nstartGetNumberDataLogRecs = 0;
            // Blocks still to request. The block loop counts it down and moves on to writing the
            // file when it reaches zero.
            int darecordToRetrieveBlockCountD = 0;
            // Total block count, kept unchanged as the divisor for progress while the working copy
            // above counts down.
            int darecordToRetrieveBlockCount = 0;
            // Blocks that came back with a non-empty reply; the numerator of the download
            // progress.
            int percentProgressRetrieveRecord = 0;
            bool changeToComPort = false;
            // Set by the model match in discovery and read only by the block loop, where true adds
            // 100 ms after each "D". Being local, it starts false when the worker starts and then
            // keeps the value from the last successful discovery.
            bool isUSBInterface = false;
            for(;;)
            {
                // Cancel is checked once per pass before the switch, so it takes effect between
                // states and not in the middle of a wait. It closes the port, and every job's
                // result reads as failed, so a caller waiting on the cancelled job goes on.
                if (cancel_flag == true)
                {
                    cancel_flag = false;
                    stateMachine000 = 0;
                    startDiscoverResult = startGetRecordsResult = startSetDateTimeResult = startGetDateTimeResult = startSetSerialNumberResult = -1;
                    startSetSeikoCalResult = startGetSeikoCalResult = startGetNumberDataLogRecsResult = startGetExtendedDischargerParamsResult = startGetDDRdataResult = -1;
                    if (serialPort1.IsOpen == true)
                    {
                        serialPort1.Close();
                    }
                    UpdateProgress1(0);
                    Updatelabel1("Cancelled");
                    Updatebutton1DiscoverEnable();
                }
                // Shows the list index, the current state and the port name on every pass, so the
                // debug screen traces each step of every job.
                UpdateDebugScreen(comPortChangeInc.ToString() + "," + stateMachine000.ToString() + "," + comPortName.ToString());
                // Each case does one step and sets the next state. The loop then comes back round,
                // checks cancel and logs before the next step, so even a long job can be stopped
                // between steps.
                switch (stateMachine000)
                {
                    case 0:
                        {

                            // The 500 ms sleep means a newly set start flag can wait up to half a
                            // second before its job begins.
                            Thread.Sleep(500);   // this is the idle task

                            // The flags are tested in this fixed order, and at most one job starts
                            // per pass. If several are set, the later ones stay set and start on
                            // later visits to idle, after the current job has reached the done
                            // state.
                            if (startDiscoverLIN2412U)  // 3000
                            {
                                startDiscoverLIN2412U = false;
                                stateMachine000 = 100;
                                // A result of 0 marks the job as running; the job's own states
                                // later change it to 1 or a negative value.
                                startDiscoverResult = 0;
                                break;
                            }
                            if (startGetRecords == true)  // 2000
                            {
                                startGetRecords = false;
                                stateMachine000 = 2000;
                                startGetRecordsResult = 0;
                                break;
                            }
                            if (startMarkRecordPrinted)
                            {
                                startMarkRecordPrinted = false;
                                markRecordPrintedResult = 0;
                                break;
                            }
                            if (startSetDateTime == true)
                            {
                                startSetDateTime = false;
                                startSetDateTimeResult = 0;
                                stateMachine000 = 5000;
                                break;
                            }
                            if (startGetDateTime == true)
                            {
                                startGetDateTime = false;
                                startGetDateTimeResult = 0;
                                stateMachine000 = 6000;
                                break;
                            }
                            if (startSetSerialNumber == true)
                            {
                                startSetSerialNumber = false;
                                startSetSerialNumberResult = 0;
                                stateMachine000 = 7000;
                                break;
                            }
                            if (startSetSeikoCal == true)
                            {
                                startSetSeikoCal = false;
                                startSetSeikoCalResult = 0;
                                stateMachine000 = 8000;
                                break;
                            }
                            if (startGetSeikoCal == true)
                            {
                                startGetSeikoCal = false;
                                startGetSeikoCalResult = 0;
                                stateMachine000 = 9000;
                                break;
                            }
                            if (startGetNumberDataLogRecs == true)
                            {
                                startGetNumberDataLogRecs = false;
                                startGetNumberDataLogRecsResult = 0;
                                stateMachine000 = 10000;
                                break;
                            }
                            if (startGetExtendedDischargerParams == true)
                            {
                                startGetExtendedDischargerParams = false;
                                startGetExtendedDischargerParamsResult = 0;
                                stateMachine000 = 11000;
                                break;
                            }
                            if (startGetDDRdata == true)  // 12000
                            {
                                startGetDDRdata = false;
                                startGetDDRdataResult = 0;
                                stateMachine000 = 12000;
                                break;
                            }
                            break;
                        }

                    case 100:
                        {
                            // Start of discovery: clears the remembered port name and index so the
                            // scan begins at the top of the list.
                            comPortName = "";
                            startDiscoverLIN2412U = false;
                            comPortChangeInc = 0;

                            comPortsFound = 0;
                            tryoutLoops = 0;
                            UpdatelistBoxRecords("clearListBox");
                            stateMachine000 = 200;
                            // Progress is the scanned index as a share of the list size, so it
                            // reads 0 here; at entry 2 of a 5-entry list it would read 100 * 2 / 5
                            // = 40.
                            progressPercentage = 100 * comPortChangeInc / listBox1.Items.Count;
                            UpdateProgress1(progressPercentage);

                            UpdateProgressSearchForSerialPort();
                            break;
                        }

                    case 200:
                        {
                            // Each arrival here starts a new pass. Coming from state 100 with
                            // tryoutLoops at 0, it becomes 1 and the pass begins; after the third
                            // pass fails, 3 < 3 is false and discovery fails.
                            if (tryoutLoops < comPortTimeoutLoops)
                            {
                                tryoutLoops++;
                                stateMachine000 = 209;
                                break;
                            }
                            startDiscoverResult = -1;
                            Updatelabel1("Can not find Analyzer");
                            // MessageBox.Show blocks this worker thread until the box is closed,
                            // so the done state, and the re-enabled button, follow only after the
                            // user dismisses it.
                            System.Windows.Forms.MessageBox.Show("Can not find Analyzer");
                            stateMachine000 = 90000;
                            break;
                        }

                    case 209:
                        {
                            // Takes the list count once per pass; state 231 counts this copy down,
                            // so each pass looks at each entry at most once.
                            comPortsFound = listBox1.Items.Count;
                            comPortChangeInc = 0;
                            stateMachine000 = 216;
                            break;
                        }

                    case 216:
                        {
                            // The index stays in range because state 231 stops advancing it once
                            // comPortsFound reaches zero.
                            comPortName = listBox1.Items[comPortChangeInc].ToString();
                            // changeToComPort is a one-shot skip flag that stays clear, so the
                            // entry after a non-COM one is examined too.
                            if (changeToComPort == true)
                            {
                                changeToComPort = false;
                                selectedComport = "";
                                stateMachine000 = 231;  // fall through
                                break;
                            }

                            // Only entries whose text contains "COM" are opened. Anything else
                            // moves on to the next entry.
                            if (MyStringExtensionsToTry.Contains(comPortName, "COM"))
                            {
                                stateMachine000 = 221;
                                break;
                            }
                            changeToComPort = false;
                            selectedComport = "";
                            stateMachine000 = 231;  // fall through
                            break;
                        }

                    case 221:
                        {
                            if (serialPort1.IsOpen == true)
                            {
                                serialPort1.Close();
                            }
                            // The port is configured while closed, because SerialPort does not
                            // allow PortName to change on an open port.
                            serialPort1.PortName = comPortName;
                            serialPort1.BaudRate = 38400;
                            serialPort1.Parity = System.IO.Ports.Parity.None;
                            serialPort1.RtsEnable = true;
                            // A read that gets nothing within 1000 ms throws a timeout rather than
                            // waiting forever.
                            serialPort1.ReadTimeout = 1000;
                            serialPort1.Encoding = System.Text.Encoding.ASCII;

                            // Same formula as at the start of the scan, now with the current
                            // index, so the bar advances one entry at a time.
                            progressPercentage = 100 * comPortChangeInc / listBox1.Items.Count;
                            UpdateProgress1(progressPercentage);
                            UpdateProgressSearchForSerialPort();

                            // Any exception from InitSerialRx drops this entry and moves on to the
                            // next one; with no exception the probe starts with its attempt
                            // counter at zero.
                            try
                            {
                                InitSerialRx(true);

                                searchmode_i = 0;
                                stateMachine000 = 1000;

                            }
                            catch
                            {
                                selectedComport = "";
                                // fall through
                                stateMachine000 = 231;
                            }
                            // Gives the unit 100 ms after the port is set up before the first
                            // probe is sent.
                            Thread.Sleep(100);
                            break;
                        }

                    case 231:
                        {
                            // Closing here means state 221 always starts from a closed port, and
                            // no port is left open when a pass ends without a match.
                            if (serialPort1.IsOpen == true)
                            {
                                serialPort1.Close();
                            }

                            lastComPortUsed = "";
                            Thread.Sleep(10);
                            // For a 3-entry list, the first failure leaves 2 and moves to index 1,
                            // the second leaves 1 and moves to index 2, and the third leaves 0 and
                            // goes back to state 200 to count a new pass.
                            comPortsFound--;
                            if (comPortsFound <= 0)     // No more items in the list?
                            {
                                stateMachine000 = 200;   // to restart the list
                                break;
                            }
                            // select another port
                            comPortChangeInc++;
                            stateMachine000 = 216;  // go to the top
                            break;
                        }

                    // 1000-Enter ESC, don't care about response
                    case 1000:
                        {
                            // Unit fields are reset before each probe. sunit_cookie stays "Error"
                            // unless a reply is recognized below, so a failed scan leaves no
                            // identity from an earlier unit.
                            sunit_testdate_us = String.Empty;
                            sunit_testdate_dt = String.Empty;
                            sunit_testtime = String.Empty;
                            sunit_cookie = "Error";
                            unit_flags = 0;
                            unit_testvolt = 0;
                            unit_testamps_100mA = 0;
                            unit_C1percent = 0;
                            serialRxstring = String.Empty;
                            // Cleared before sending, so that the test after the wait reflects
                            // only what arrives after this send.
                            serialBellTrig = false;

                            try
                            {
                                searchmode_i++;
                                // A bare carriage return is sent as a wake-up; its reply, if any,
                                // is not examined.
                                SerialTxPaced("\r");
                                Thread.Sleep(25);
                                stateMachine000 = 1020;
                            }
                            catch
                            {
                                selectedComport = "";
                                // fall through
                                stateMachine000 = 231;
                            }
                            // The try block has already set state 1020, so this state normally
                            // runs once per port. With a reply, the counter goes back to 0 and
                            // 1020 gets four tries; without one, the counter stays at 1 and state
                            // 1020 continues from there, leaving it three tries before the port is
                            // dropped.
                            WaitFor_serialBellTrig(2);
                            if (serialBellTrig == true)
                            {
                                stateMachine000 = 1020;
                                searchmode_i = 0;
                                break;
                            }

                            if (searchmode_i <= 3)
                            {
                                break;
                            }
                            stateMachine000 = 231;
                        }
                        break;

                    // 1020 Send "?cofko", parse result
                    case 1020:
                        {
                            // The short pauses around DiscardInBuffer let stray bytes from the
                            // wake-up arrive and be thrown away before the real query goes out.
                            Thread.Sleep(5);
                            serialPort1.DiscardInBuffer();
                            Thread.Sleep(5);
                            serialRxstring = String.Empty;

                            serialBellTrig = false;

                            // Instead of generic g use cofko
                            try
                            {
                                searchmode_i++;
                                SerialTxPaced("?cofko\r");      // This command will return the Unit ID: ie.   ?cofko\r
                                                                // Return string:                       /0CofK BC-6000/VER 1.0-04/0/4\r
                            }
                            catch
                            {
                                selectedComport = "";
                                // fall through
                                stateMachine000 = 231;
                            }


                            // Waits for the reply to the identity query; serialBellTrig is true
                            // only if a complete reply came in during the wait.
                            WaitFor_serialBellTrig(2);

                            // Use only the cofko string:    "/0CofKBC-8000/0/\r"    for the 8000
                            if (serialBellTrig == true)
                            {
                                DebugMSG(serialRxstring);
                                serialBellTrig = false;
                                // A reply containing any one of the three model reply strings
                                // accepts this port; anything else counts as a failed attempt.
                                if (MyStringExtensionsToTry.Contains(serialRxstring, discoveryReplyStrBC6000) |
                                    MyStringExtensionsToTry.Contains(serialRxstring, discoveryReplyStrBC7000) |
                                    MyStringExtensionsToTry.Contains(serialRxstring, discoveryReplyStrBC8000))
                                {
                                    // The full reply goes to UpdateModelImage before line-end and
                                    // bell characters are stripped; the stripped copy is then
                                    // split into fields.
                                    sunit_cookie = serialRxstring;
                                    UpdateModelImage(sunit_cookie);
                                    misc.RemoveAll_CRLFBELL(ref sunit_cookie);
                                    // unit_cookie will look something like this:  //0CofK BC-6000/VER 1.0-04/0/6
                                    string ustr = sunit_cookie;
                                    // Following the sample reply in the comments, each call takes
                                    // the next field off the front of ustr, so the fields must be
                                    // read in this order.
                                    misc.ExtractNextArg(ref ustr, ref str1);       // "//CofK"
                                    misc.ExtractNextArg(ref ustr, ref sunit_modelAndVersion);    // "BC-8000" model and version
                                                                                                 // Note. At this time BC-6000 always has version = 1.0
                                    string ustr1 = sunit_modelAndVersion;
                                    // The model-and-version field is split again, first at the
                                    // space and then at each dash, into model, version and
                                    // sub-version.
                                    misc.ExtractNextArg(ref ustr1, ref sunit_ModelOnly, " ");           // "BC-6000"
                                    misc.ExtractNextArg(ref ustr1, ref sunit_VerPart1, "-");     // "VER1.0"
                                    misc.ExtractNextArg(ref ustr1, ref sunit_VerPart2, "-");     // "04"

                                    misc.ExtractNextArg(ref ustr, ref sunit_UnitMode);        // "0"
                                    misc.ExtractNextArg(ref ustr, ref sunit_UnitOptions);         // "6"
                                    misc.RemoveAll_CRLFBELL(ref sunit_modelAndVersion);
                                    Updatelabel1("Found it");
                                    // The configuration is written as soon as the unit is
                                    // recognized, and again below once connectedToUnit is set.
                                    WriteConfigFile();

                                    // Determine the battery model earlier than before
                                    if (MyStringExtensionsToTry.Contains(serialRxstring, discoveryReplyStrBC6000) == true)
                                    {
                                        // The 6000 branch reads no extra fields from the reply;
                                        // its options come only from the general split above.
                                        modelNumber = sCyviLiaBC6000ModelName;
                                        dataFileFolder = _6000_dataFileFolder;
                                        isUSBInterface = true;
                                    }
                                    if (MyStringExtensionsToTry.Contains(serialRxstring, discoveryReplyStrBC7000) == true)
                                    {
                                        // Default values
                                        modelNumber = sCyviLiaBC7000ModelName;
                                        // Defaults are set before the extra parsing, so they
                                        // already hold if the busy check below ends the job.
                                        dataFileFolder = _7000_dataFileFolder;
                                        isUSBInterface = true;

                                        // Parse extra data out of that string...
                                        str = serialRxstring;
                                        misc.RemoveAll_CRLFBELL(ref str);
                                        //                                "/0CofKBC-7000/1-14/12.3V-t/0/6"    "//CofKBC-7000"
                                        misc.ExtractNextArg(ref str, ref str1);
                                        //                                "1-14/11.8V-/0/6"	
                                        misc.ExtractNextArg(ref str, ref str2);
                                        //                                "12.3V-t/0/6"	
                                        misc.ExtractNextArg(ref str, ref str1);
                                        // Any "t" in the third field means the unit is running a
                                        // test. Discovery then ends with -2 and the port closed,
                                        // and break leaves the switch with the model fields above
                                        // already set.
                                        if (MyStringExtensionsToTry.Contains(str1, "t"))
                                        {
                                            unit_isBusyTesting = true;
                                            Updatelabel1("Busy testing");
                                            System.Windows.Forms.MessageBox.Show("Busy testing.  Try again after test is finished.");
                                            startDiscoverResult = -2;
                                            serialPort1.Close();        // Added 20111214 for the final time
                                            stateMachine000 = 90000;
                                            break;
                                        }

                                        // The version text is cut at the space and then at the
                                        // dash, and its "V" is removed, leaving a plain number for
                                        // the firmware check.
                                        str3 = str2;        // "1.19V-1"		
                                        misc.ExtractNextArg(ref str3, ref str1, " ");
                                        misc.ExtractNextArg(ref str3, ref str3, "-");
                                        str3 = str3.Replace("V", "");
                                        // does the firmware support extra options
                                        if (System.Convert.ToDouble(str3, System.Globalization.CultureInfo.InvariantCulture) >= 1.19)
                                        {
                                            // we know that we have extra options
                                            misc.ExtractNextArg(ref str, ref str1);     // 0x%2X
                                            // The byte is the character code of the field's first
                                            // character, not its digit value; a field starting
                                            // with "7" gives 55.
                                            extraOptions1 = (byte)str1[0];
                                        }
                                    }
                                    if (MyStringExtensionsToTry.Contains(serialRxstring, discoveryReplyStrBC8000) == true)
                                    {
                                        // Default values
                                        modelNumber = sCyviLiaBC8000ModelName;
                                        dataFileFolder = _8000_dataFileFolder;
                                        // False here means the block download sends its "D"
                                        // commands without the extra 100 ms pause used for the
                                        // other two models.
                                        isUSBInterface = false;

                                        // Parse extra data out of that string...
                                        str = serialRxstring;
                                        misc.RemoveAll_CRLFBELL(ref str);
                                        //                                "/0CofKBC-8000/1-21/11.8V-1/0/7"    "//CofKBC-8000"
                                        misc.ExtractNextArg(ref str, ref str1);
                                        //                                "1-21/11.8V-1/0/7"	
                                        misc.ExtractNextArg(ref str, ref str2);
                                        //                                "11.8V-1/0/7"	
                                        misc.ExtractNextArg(ref str, ref str1);
                                        if (MyStringExtensionsToTry.Contains(str1, "t"))
                                        {
                                            unit_isBusyTesting = true;
                                            Updatelabel1("Busy testing");
                                            System.Windows.Forms.MessageBox.Show("Busy testing.  Try again after test is finished.");
                                            startDiscoverResult = -2;
                                            serialPort1.Close();        // Added 20111214 for the final time
                                            stateMachine000 = 90000;
                                            break;
                                        }


                                        // Unlike the 7000, the 8000 always reads the options
                                        // field, with no firmware check.
                                        misc.ExtractNextArg(ref str, ref str1);     // 0x%2X
                                        extraOptions1 = (byte)str1[0];

                                        // The operating mode codes are set only when an 8000 is
                                        // recognized here; for the other models these fields keep
                                        // whatever values they already had.
                                        OPERMODE_CONFIGURE = 0;
                                        OPERMODE_CAPACITY = 1;
                                        OPERMODE_DISCHARGE = 2;
                                        OPERMODE_CHARGE = 3;
                                        OPERMODE_POWERSUPPLY = 4;
                                        OPERMODE_DDR = 0;

                                        // Parse out the firmware version number for comparisions for which expansions are supported
                                        String bstr = str2;
                                        misc.ExtractNextArg(ref bstr, ref str1, " ");
                                        misc.ExtractNextArg(ref bstr, ref firmwareVersion_string, "-");
                                        UpdateDDRresults("cbDDRreport.Visible");
                                    }

                                    // From here on, discovery has succeeded: progress is set to
                                    // full and the final state is logged.
                                    UpdateProgress1(100);
                                    UpdateDebugScreen(comPortChangeInc.ToString() + "," + stateMachine000.ToString() + "," + comPortName.ToString());

                                    Thread.Sleep(10);

                                    // OK, connected serial port and found a Analyzer
                                    connectedToUnit = true;

                                    // Result 1 is set before the done state runs, so a caller
                                    // waiting on it may go on before the button is re-enabled.
                                    startDiscoverResult = 1;    // mark found
                                    stateMachine000 = 90000;    // there is only one port and discovered
                                    WriteConfigFile();
                                    break;
                                }
                                // A complete reply that names no known model counts as an attempt
                                // too; after four attempts the port is dropped, otherwise the
                                // query is sent again.
                                if (searchmode_i > 3)
                                {
                                    stateMachine000 = 231;
                                    break;
                                }
                                break;
                            }
                            // So we didn't get the right response at this port
                            // after a count of 4 we give up on this port and go to detect the next port
                            if (searchmode_i > 3)
                            {
                                // The receive side is reset before the port is abandoned, so the
                                // next port starts with an empty buffer.
                                InitSerialRx(true);
                                stateMachine000 = 231;

                                break;
                            }
                            // No reply yet and attempts remain, so the same query is sent again on
                            // the next pass.
                            stateMachine000 = 1020;
                            break;
                        }

                    // 2000   Connected to Analyzer and wants records from the 
                    //        selected serial port
                    case 2000:
                        {
                            // The record job expects the port opened by discovery; the receive
                            // side is reset before asking for data.
                            InitSerialRx(true);
                            UpdateProgress1(0);
                            Updatelabel1("Retrieving battery test data from Analyzer");
                        }
                        stateMachine000 = 2010;
                        break;

                    case 2010:
                        {
                            serialRxstring = String.Empty;

                            serialBellTrig = false;

                            try
                            {
                                // "r0" asks for the test record; its reply becomes record 0 below.
                                SerialTxPaced("r0\r");
                                stateMachine000 = 2020;
                            }
                            catch
                            {
                                Updatelabel1("No response 2692");
                                startGetRecordsResult = -1;
                                stateMachine000 = 2900;
                                break;
                            }
                            break;
                        }

                    case 2020:
                        {
                            // Waits with a limit of 4, twice the 2 used while probing, since a
                            // real data reply can take longer to arrive.
                            WaitFor_serialBellTrig(4);
                            if (serialBellTrig == true)
                            {
                                misc.RemoveAll_CRLFBELL(ref serialRxstring);
                                // Only slot 0 of data_records is filled here, and it holds the
                                // stripped reply; state 2500 parses that copy.
                                data_records[0] = serialRxstring;
                                UpdatelistBoxRecords(serialRxstring);
                                stateMachine000 = 2500;
                                // A 30 ms pause before parsing lets the list-box update go out
                                // first.
                                Thread.Sleep(30);
                                break;
                            }
                            Updatelabel1("No response 2714");
                            startGetRecordsResult = -1;
                            stateMachine000 = 2900;
                        }
                        break;

                    case 2500:
                        {
                            // In binary data format we know the data starts in str_unit_serialnumber
                            // so we manually parse it rather than using the ParseString
                            str_unit_SN = String.Empty;
                            str_unit_testmonth = String.Empty;
                            str_sunit_testdate_us = String.Empty;
                            str_sunit_testdate_dt = String.Empty;
                            str_unit_testyear = String.Empty;
                            str_unit_testhour = String.Empty;
                            str_unit_testmin = String.Empty;

                            String istr = data_records[0];
                            // The raw record is kept in sunit_data_record because the data-log
                            // file repeats it verbatim in its header.
                            sunit_data_record = istr;

                            int temp = 3648; // (NOVOLT) any voltage  -1 < voltage < 12.0; -1 = no load
                            // ParseDataRecord gets modelNumber, so the record format depends on
                            // the model found by discovery. A false return fails the job with
                            // "Data error" and skips the file-name step.
                            if (ParseDataRecord(modelNumber, istr, ref str, temp) == false)
                            {
                                Updatelabel1("Data error 2736");
                                stateMachine000 = 90000;
                                startGetRecordsResult = -1;
                                break;
                            }

                            String dstr = str;
                            UpdateTestDataFields(dstr);

                            // With serial S, two-digit year yy, month MM, day dd, hour hh and
                            // minute mm, the name comes out as S_20yyMMdd_hhmm.tdf; the "_20"
                            // prefix turns the two-digit year into four digits.
                            sunit_datafilename = str_unit_SN + "_20" + str_unit_testyear + str_unit_testmonth + str_sunit_testdate_us + "_" + str_unit_testhour + str_unit_testmin + ".tdf";


                            // Success also requires the parse to have returned true; the file name
                            // is set before this point, ready for the data-log job.
                            startGetRecordsResult = 1;
                            stateMachine000 = 2900;
                            break;
                        }

                    case 2900:
                        {
                            stateMachine000 = 90000;
                        }
                        break;

                    case 3000:
                        {
                            // Ignored
                        }
                        break;

                    // 5000   unit is connected - set its date and time
                    case 5000:
                        {

                            // The date-time job starts by clearing the record list and resetting
                            // the receive side.
                            UpdatelistBoxRecords("clearListBox");
                            InitSerialRx(true);
                            UpdateProgress1(0);
                            Updatelabel1("Setting Date and Time");
                        }
                        stateMachine000 = 5010;
                        break;

                    case 5010:
                        {
                            // The PC's local clock is used, read once so that all six fields come
                            // from the same instant.
                            System.DateTime today = System.DateTime.Now;
                            int idy = today.Day;
                            int idm = today.Month;
                            int idyr = today.Year;
                            int ihr = today.Hour;
                            int imin = today.Minute;
                            int isec = today.Second;

                            String dstr = idm.ToString();
                            String dstr1 = idy.ToString();
                            String dstr2 = idyr.ToString();
                            String dstr3 = ihr.ToString();
                            String dstr4 = imin.ToString();
                            String dstr5 = isec.ToString();

                            // Each field is padded to two digits: a month of 3 becomes "03" and a
                            // minute of 7 becomes "07".
                            if (dstr.Length < 2)
                                dstr = "0" + dstr;
                            if (dstr1.Length < 2)
                                dstr1 = "0" + dstr1;
                            // Substring(2) keeps the last two digits of the four-digit year.
                            dstr2 = dstr2.Substring(2);
                            if (dstr3.Length < 2)
                                dstr3 = "0" + dstr3;
                            if (dstr4.Length < 2)
                                dstr4 = "0" + dstr4;
                            if (dstr5.Length < 2)
                                dstr5 = "0" + dstr5;

                            String tstr;

                            // The command carries twelve digits in the order month, day, year,
                            // hour, minute, second. When checkBox1 is checked, twelve zeros are
                            // sent instead of the clock value.
                            if (checkBox1.Checked == false)
                                tstr = "tparky" + dstr + dstr1 + dstr2 + dstr3 + dstr4 + dstr5 + "\r";
                            else
                                tstr = "tparky" + "000000000000" + "\r";
                            serialRxstring = String.Empty;

                            serialBellTrig = false;

                            try
                            {
                                SerialTxPaced(tstr);
                                stateMachine000 = 5020;
                            }
                            catch
                            {
                                Updatelabel1("No response 2836");
                                startSetDateTimeResult = -1;
                                stateMachine000 = 5090;
                                break;
                            }
                        }
                        break;

                    case 5020:
                        {
                            WaitFor_serialBellTrig(4);
                            if (serialBellTrig == true)
                            {
                                // Only a reply containing "k" followed by CR, LF and BEL counts as
                                // acknowledged; any other complete reply fails the job with "Error
                                // in response".
                                if (MyStringExtensionsToTry.Contains(serialRxstring, "k\r\n\a"))
                                {
                                    startSetDateTimeResult = 1;
                                    stateMachine000 = 5090;
                                    break;
                                }
                                Updatelabel1("Error in response 2856");
                                startSetDateTimeResult = -1;
                                stateMachine000 = 5090;
                                break;
                            }
                            Updatelabel1("No response 2863");
                            startSetDateTimeResult = -1;
                            stateMachine000 = 5090;
                        }
                        break;

                    case 5090:
                        {
                            // The progress bar is filled whether the job succeeded or failed.
                            UpdateProgress1(100);
                            stateMachine000 = 90000;
                        }
                        break;

                    // 6000   Connected to Analyzer and wants the Date and Time
                    case 6000:
                        {
                            // sgetDateTime is emptied first, so after a failure it holds nothing
                            // rather than an earlier reading.
                            UpdatelistBoxRecords("clearListBox");
                            InitSerialRx(true);
                            UpdateProgress1(0);
                            sgetDateTime = String.Empty;

                            Updatelabel1("Getting date time");
                        }
                        stateMachine000 = 6010;
                        break;

                    case 6010:
                        {
                            serialRxstring = String.Empty;

                            serialBellTrig = false;

                            try
                            {
                                // "T" asks the unit for its current date and time.
                                SerialTxPaced("T\r");
                                stateMachine000 = 6020;
                            }
                            catch
                            {
                                Updatelabel1("No response 2908");
                                startGetDateTimeResult = -1;
                                stateMachine000 = 6090;
                                break;
                            }
                        }
                        break;

                    case 6020:
                        {
                            WaitFor_serialBellTrig(4);
                            if (serialBellTrig == true)
                            {
                                Updatelabel1("Success");
                                // The reply is stored as received, with its CR, LF and BEL still
                                // attached, unlike most other replies here.
                                sgetDateTime = serialRxstring;
                                startGetDateTimeResult = 1;
                                stateMachine000 = 6090;
                                break;
                            }
                            Updatelabel1("No response 2927");
                            startGetDateTimeResult = -1;
                            stateMachine000 = 6090;
                        }
                        break;
                    case 6090:
                        {
                            stateMachine000 = 90000;
                        }
                        break;

                    // 7000   Set the serial number of the connected unit
                    case 7000:
                        {
                            UpdateProgress1(0);
                            Updatelabel1("Setting serial number");
                        }
                        stateMachine000 = 7010;
                        break;

                    case 7010:
                        {
                            serialRxstring = String.Empty;

                            serialBellTrig = false;

                            try
                            {
                                // The serial text from sSetSerialNumber goes out as it is after
                                // the "sparky" prefix; no format or length check happens in this
                                // method.
                                SerialTxPaced("sparky" + sSetSerialNumber + "\r");
                                stateMachine000 = 7020;
                            }
                            catch
                            {
                                Updatelabel1("No response 2970");
                                startSetSerialNumberResult = -1;
                                stateMachine000 = 7090;
                                break;
                            }
                        }
                        break;

                    case 7020:
                        {
                            WaitFor_serialBellTrig(4);
                            if (serialBellTrig == true)
                            {
                                // Same acknowledgement test as in the date-time job: the reply
                                // must contain "k" followed by CR, LF and BEL.
                                if (MyStringExtensionsToTry.Contains(serialRxstring, "k\r\n\a"))
                                {
                                    Updatelabel1("Success");
                                    startSetSerialNumberResult = 1;
                                    stateMachine000 = 7090;
                                    break;
                                }
                                Updatelabel1("Error in response 2990");
                                startSetSerialNumberResult = -1;
                                stateMachine000 = 7090;
                                break;
                            }
                            Updatelabel1("No response 2997");
                            startSetSerialNumberResult = -1;
                            stateMachine000 = 7090;
                        }
                        break;

                    case 7090:
                        {
                            stateMachine000 = 90000;
                        }
                        break;



                    case 8000:
                        {
                            UpdateProgress1(0);
                            Updatelabel1("Setting Seiko clock calibration");
                        }
                        stateMachine000 = 8010;
                        break;

                    case 8010:
                        {
                            // Here the receive side is reset with InitSerialRx(false) instead of
                            // clearing serialRxstring and serialBellTrig directly as the earlier
                            // jobs do.
                            InitSerialRx(false);

                            try
                            {
                                // The calibration value in sseikoCal is appended after the
                                // "zparky" prefix, sent unchanged.
                                SerialTxPaced("zparky" + sseikoCal + "\r");
                                stateMachine000 = 8020;
                            }
                            catch
                            {
                                Updatelabel1("No response 3038");
                                startSetSeikoCalResult = -1;
                                stateMachine000 = 8090;
                                break;
                            }
                        }
                        break;

                    case 8020:
                        {
                            WaitFor_serialBellTrig(4);
                            if (serialBellTrig == true)
                            {
                                // The calibration write uses the same acknowledgement test as the
                                // date-time and serial-number jobs.
                                if (MyStringExtensionsToTry.Contains(serialRxstring, "k\r\n\a"))
                                {
                                    Updatelabel1("Success");
                                    startSetSeikoCalResult = 1;
                                    stateMachine000 = 8090;
                                    break;
                                }
                                Updatelabel1("Error in response 3058");
                                startSetSeikoCalResult = -1;
                                stateMachine000 = 8090;
                                break;
                            }
                            Updatelabel1("No response 3065");
                            startSetSeikoCalResult = -1;
                            stateMachine000 = 8090;
                        }
                        break;

                    case 8090:
                        {
                            stateMachine000 = 90000;
                        }
                        break;



                    case 9000:
                        {
                            UpdatelistBoxRecords("clearListBox");
                            UpdateProgress1(0);
                            // sgseikoCal is emptied first so a failed read leaves no earlier value
                            // behind.
                            sgseikoCal = String.Empty;

                            Updatelabel1("Setting Seiko clock calibration");
                        }
                        stateMachine000 = 9010;
                        break;

                    case 9010:
                        {
                            InitSerialRx(false);

                            try
                            {
                                // "Z" reads the current calibration value back from the unit.
                                SerialTxPaced("Z\r");
                                stateMachine000 = 9020;
                            }
                            catch
                            {
                                Updatelabel1("No response 3106");
                                startGetSeikoCalResult = -1;
                                stateMachine000 = 9090;
                                break;
                            }
                        }
                        break;

                    case 9020:
                        {
                            WaitFor_serialBellTrig(4);
                            if (serialBellTrig == true)
                            {
                                Updatelabel1("Success");
                                // The raw reply, terminators included, is stored and shown in
                                // label6.
                                sgseikoCal = serialRxstring;
                                Updatelabel6(sgseikoCal);
                                startGetSeikoCalResult = 1;
                                stateMachine000 = 9090;
                                break;
                            }
                            Updatelabel1("No response 3126");
                            startGetSeikoCalResult = -1;
                            stateMachine000 = 9090;
                        }
                        break;

                    case 9090:
                        {
                            stateMachine000 = 90000;
                        }
                        break;

                    // Get the log record count
                    // 10000  - Retrieve data records
                    case 10000:
                        {
                            UpdateProgress1(0);
                            // The count text is cleared first, so after a failure it holds nothing
                            // from an earlier run.
                            sgetNumberDataLogRecs = String.Empty;

                            Updatelabel1("Retrieving discharge data");
                        }
                        stateMachine000 = 10010;
                        break;

                    case 10010:
                        {
                            InitSerialRx(false);

                            try
                            {
                                // "d" asks for the number of logged voltage records; the reply
                                // must be a bare number.
                                SerialTxPaced("d\r");
                                stateMachine000 = 10020;
                            }
                            catch
                            {
                                Updatelabel1("No response 3175");
                                startGetNumberDataLogRecsResult = -1;
                                stateMachine000 = 10900;
                                break;
                            }
                        }
                        break;

                    case 10020:
                        {
                            WaitFor_serialBellTrig(4);
                            if (serialBellTrig == true)
                            {
                                // Terminators are stripped first, so the reply must be exactly an
                                // integer for the parse below to succeed.
                                misc.RemoveAll_CRLFBELL(ref serialRxstring);
                                sgetNumberDataLogRecs = serialRxstring;
                                // A reply that is not a number fails the job, as no reply does.
                                if (!int.TryParse(sgetNumberDataLogRecs, out nstartGetNumberDataLogRecs))
                                {
                                    Updatelabel1("Error in response 3192");
                                    startGetNumberDataLogRecsResult = -1;
                                    stateMachine000 = 10900;
                                    break;
                                }
                                // The limit of 360 records is inclusive: a count of exactly 360
                                // passes, and 361 fails the job.
                                if (nstartGetNumberDataLogRecs > 360)
                                {
                                    Updatelabel1("Too many records 3194");
                                    startGetNumberDataLogRecsResult = -1;
                                    stateMachine000 = 10900;
                                    break;
                                }
                                // The count is kept as text too, because the data file writes it
                                // as its own line.
                                sunit_voltDataRecCount = nstartGetNumberDataLogRecs.ToString();

                                // Records come in blocks of 16, with the count rounded up: 35
                                // gives 2 with a remainder of 3, so 3 blocks; 360 gives 22 with a
                                // remainder of 8, so 23 blocks; 0 gives no blocks.
                                darecordToRetrieveBlockCountD = nstartGetNumberDataLogRecs / 16;
                                if (nstartGetNumberDataLogRecs % 16 != 0)
                                    darecordToRetrieveBlockCountD++;
                                darecordToRetrieveBlockCount = darecordToRetrieveBlockCountD;	// Save for later

                                percentProgressRetrieveRecord = 0;

                                // The block store is refilled from slot 0 on every download.
                                strdataIndx1 = 0;
                                stateMachine000 = 10100;
                            }
                            else
                            {
                                Updatelabel1("No response 3212");
                                startGetNumberDataLogRecsResult = -1;
                                stateMachine000 = 10900;
                                break;
                            }
                        }
                        break;

                    case 10100:
                        {
                            // With zero blocks left, whether at the start or after the last block,
                            // the job goes on to write the file.
                            if (darecordToRetrieveBlockCountD == 0)
                            {
                                stateMachine000 = 10500;
                                UpdateProgress1(100);
                                break;
                            }

                            darecordToRetrieveBlockCountD--;

                            InitSerialRx(false);

                            try
                            {
                                SerialTxPaced("D\r");
                                // Only units found as 6000 or 7000 get this 100 ms pause after
                                // each "D".
                                if (isUSBInterface == true) { Thread.Sleep(100); }
                                stateMachine000 = 10120;
                            }
                            catch
                            {
                                Updatelabel1("No response 3238");
                                startGetNumberDataLogRecsResult = -1;
                                stateMachine000 = 10900;
                                break;
                            }
                        }
                        break;

                    case 10120:
                        {
                            // A missing block reply fails the whole download; blocks already
                            // stored stay in strdataArray.
                            WaitFor_serialBellTrig(4);
                            if (serialBellTrig == true)
                            {
                                String ustr = serialRxstring;
                                misc.RemoveAll_CRLFBELL(ref ustr);
                                // A reply that is empty after stripping still uses up one of the
                                // requested blocks, but it is neither counted toward progress nor
                                // stored.
                                if (ustr.Length > 0)
                                {
                                    percentProgressRetrieveRecord++;
                                    // With 3 blocks, progress reads 33, 66 and then 100 as each
                                    // non-empty reply arrives. The divisor cannot be zero here,
                                    // since this state is reached only when at least one block was
                                    // requested.
                                    progressPercentage = 100 * percentProgressRetrieveRecord / darecordToRetrieveBlockCount;
                                    UpdateProgress1(progressPercentage);

                                    // Once STRDATALIMIT entries are stored, later replies still
                                    // count toward progress but are not kept.
                                    if (strdataIndx1 < STRDATALIMIT)
                                    {
                                        // The stored copy is the raw reply with its terminators;
                                        // only the emptiness check above used the stripped copy.
                                        strdataArray[strdataIndx1++] = serialRxstring;
                                        UpdatelistBoxRecords(serialRxstring);
                                    }
                                }
                                stateMachine000 = 10100;
                                break;
                            }
                            else
                            {
                                Updatelabel1("No response 3265");
                                startGetNumberDataLogRecsResult = -1;
                                stateMachine000 = 10900;
                            }
                        }
                        break;

                    case 10500:
                        {

                            // The path is a plain join of dataFileFolder and sunit_datafilename,
                            // so the folder text must end with a path separator and the record job
                            // must already have set the file name.
                            System.IO.StreamWriter file = new System.IO.StreamWriter(dataFileFolder + sunit_datafilename);

                            // The header line depends on the model from discovery. For the 6000, a
                            // str_rectype of "00" selects file type B and anything else selects
                            // type A; the 7000 and 8000 always use type B.
                            if (modelNumber == sCyviLiaBC6000ModelName)
                            {
                                if (str_rectype == "00")
                                {
                                    sgiantDataRecord = sCyviLiaBC6000FileTypeB + "|" + sbatterySN + "\r\n\a" +
                                                        sunit_data_record + "\r\n\a" +
                                                        sunit_voltDataRecCount + "\r\n\a";
                                }
                                else
                                {
                                    sgiantDataRecord = sCyviLiaBC6000FileTypeA + "|" + sbatterySN + "\r\n\a" +
                                                        sunit_data_record + "\r\n\a" +
                                                        sunit_voltDataRecCount + "\r\n\a";
                                }
                            }

                            if (modelNumber == sCyviLiaBC7000ModelName)
                            {
                                sgiantDataRecord = sCyviLiaBC7000FileTypeB + "|" + sbatterySN + "\r\n\a" +
                                                    sunit_data_record + "\r\n\a" +
                                                    sunit_voltDataRecCount + "\r\n\a";
                            }

                            if (modelNumber == sCyviLiaBC8000ModelName)
                            {
                                sgiantDataRecord = sCyviLiaBC8000FileTypeB + "|" + sbatterySN + "\r\n\a" +
                                                   sunit_data_record + "\r\n\a" +
                                                   sunit_voltDataRecCount + "\r\n\a";
                            }

                            // The stored blocks are converted using the record count from the "d"
                            // reply, and the number of points converted is kept in
                            // voltageRecordsRetrieved.
                            voltageRecordsRetrieved = Convert_strdataArrayTovoltageDataPoints_RAW(nstartGetNumberDataLogRecs);
                            // Sample record:  e001,6BF3,6340,0000,0E96,0FA1,1121,3F2E A001,C4,375,14A2,002E,003E,B043 
                            sgiantDataRecord = sgiantDataRecord + "e001," + sgextendedDischargeParams + "\r\n\a";
                            // Each line of the file ends in CR, LF and BEL, the same terminator
                            // the unit uses on its replies.
                            sgiantDataRecord = sgiantDataRecord + "bcr001," + sunit_modelAndVersion + "\r\n\a";
                            // The separator line carries a fixed text written into this method,
                            // not a value read from the unit.
                            sgiantDataRecord = sgiantDataRecord + "==========" + "20200405" + "\r\n\a";  // Put Build date here so that we know

                            // Note: TestPerson must not contain unexpected whitespace.

                            sgiantDataRecord = sgiantDataRecord + "f001,batteryModel," + sbatteryModel;     // 20130827

                            // The test-person text is copied verbatim from the form's text box
                            // into the last line.
                            sgiantDataRecord = sgiantDataRecord + ",testPerson," + textBoxTestPerson.Text + "\r\n\a";

                            // The checksum step gets the whole record by reference, so anything it
                            // adds becomes part of the file, and every line must be appended
                            // before this call.
                            crc32.ChecksumOnString(ref sgiantDataRecord);

                            file.Write(sgiantDataRecord);
                            // The file is closed before the CSV step reads it back, so the CSV is
                            // built from the complete file.
                            file.Close();
                            file.Dispose();

                            // extract the LIN2412U CSV file
                            LoadAndParse_tdfFile_CreateCSVfile(dataFileFolder + sunit_datafilename);

                            // The job counts as a success only once both the data file and the CSV
                            // step have completed.
                            startGetNumberDataLogRecsResult = 1;
                            stateMachine000 = 10900;
                            break;
                        }

                    case 10900:
                        {
                            stateMachine000 = 90000;
                        }
                        break;

                    // 11000 - Retrieve extendedDischargeParams
                    case 11000:
                        {
                            UpdateProgress1(0);
                            // The earlier parameters are cleared first, so a failed read leaves
                            // the e001 line of the next data file empty.
                            sgextendedDischargeParams = String.Empty;

                            Updatelabel1("Getting extended discharge parameters");
                        }
                        stateMachine000 = 11010;
                        break;

                    case 11010:
                        {
                            InitSerialRx(false);

                            try
                            {
                                // "e" asks for the extended discharge parameters, which end up on
                                // the e001 line of the data file.
                                SerialTxPaced("e\r");
                                stateMachine000 = 11020;
                            }
                            catch
                            {
                                Updatelabel1("No response 3339");
                                startGetExtendedDischargerParamsResult = -1;
                                stateMachine000 = 11090;
                                break;
                            }
                        }
                        break;

                    case 11020:
                        {
                            WaitFor_serialBellTrig(4);
                            if (serialBellTrig == true)
                            {
                                Updatelabel1("Success");
                                sgextendedDischargeParams = serialRxstring;

                                // Terminators are stripped so the text fits on one line of the
                                // data file.
                                misc.RemoveAll_CRLFBELL(ref sgextendedDischargeParams);

                                startGetExtendedDischargerParamsResult = 1;
                                stateMachine000 = 11090;
                                break;
                            }
                            Updatelabel1("No response 3360");
                            startGetExtendedDischargerParamsResult = -1;
                            stateMachine000 = 11090;
                        }
                        break;

                    case 11090:
                        {
                            stateMachine000 = 90000;
                        }
                        break;


                    // 12000  - Retrieve DDR params and data
                    case 12000:
                        {
                            UpdateProgress1(0);
                            UpdatelistBoxRecords("clearListBox");
                            // Both list boxes and the earlier DDR strings are cleared, so a failed
                            // job shows nothing from an earlier run.
                            UpdatelistBox2("clearListBox");
                            sgextDDRParams = String.Empty;
                            ddr_raw_data = String.Empty;

                            Updatelabel1("Getting DDR params");
                        }
                        stateMachine000 = 12010;
                        break;

                    case 12010:
                        {
                            InitSerialRx(false);

                            try
                            {
                                // The form is told that a DDR read has started before "Q?" goes
                                // out; the exchange is also echoed to listBox2.
                                UpdateDDRresults("get DDR");
                                UpdatelistBox2("Sending Q?\\r");
                                SerialTxPaced("Q?\r");
                                stateMachine000 = 12020;
                            }
                            catch
                            {
                                Updatelabel1("No response 3403");
                                startGetDDRdataResult = -1;
                                stateMachine000 = 12990;
                                break;
                            }
                        }
                        break;

                    case 12020:
                        {
                            // ddrVerCode: 00
                            // ddrLogRecIndex = 0x0667 			// this the next free record may be empty
                            // ddrRecSize = 0x1F
                            // ddrBaseEEPROMeeAddr = 0x4DAD	 Record that this record is in

                            WaitFor_serialBellTrig(4);
                            if (serialBellTrig == true)
                            {
                                sgextDDRParams = serialRxstring;
                                misc.RemoveAll_CRLFBELL(ref sgextDDRParams);
                                UpdatelistBox2(sgextDDRParams);
                                // The next state is set before parsing, so the version check below
                                // only has to redirect the no-data case.
                                stateMachine000 = 12200;

                                // Parse the elements from sgextDDRParams string
                                misc.ExtractNextArg(ref sgextDDRParams, ref str1, ",");
                                ddrVerCode = int.Parse(str1);
                                misc.ExtractNextArg(ref sgextDDRParams, ref str1, ",");
                                ddrLogRecIndex = int.Parse(str1);
                                misc.ExtractNextArg(ref sgextDDRParams, ref str1, ",");
                                ddrRecSize = int.Parse(str1);
                                misc.ExtractNextArg(ref sgextDDRParams, ref str1, ",");
                                ddrBaseEEPROMeeAddr = int.Parse(str1);

                                // Version 255 means the unit has no DDR data. The job ends with
                                // result 1 but no data; otherwise the parse of the data sets it.
                                if (ddrVerCode == 255)      // Not supported - no DDR param data from analyzer
                                {
                                    startGetDDRdataResult = 1;
                                    Updatelabel1("No Data");
                                    stateMachine000 = 12990;
                                    break;
                                }

                                Updatelabel1("Getting DDR data");

                                stateMachine000 = 12200;

                            }
                            else
                            {
                                Updatelabel1("No response 3940");
                                startGetDDRdataResult = -1;
                                stateMachine000 = 12990;
                                break;
                            }

                        }
                        break;

                    // Next state after 12000;  Request timestamp
                    case 12200:
                        {
                            InitSerialRx(false); // Clear Rx Buffer, the strings are not valid
                            // The length tracker is zeroed so that the wait below measures growth
                            // from an empty buffer.
                            prevSerialRxStringLength = 0;
                            SerialTxPaced("QR0044001010\r");
                            // Sends a fixed read command for the timestamp and waits until the
                            // received length stops changing, then keeps the whole text in
                            // ddr_raw_time.
                            WaitFor_serialLengthNotChangingTrig(100, false);
                            ddr_raw_time = serialRxstring;
                            stateMachine000 = 12220;
                        }
                        break;

                    case 12220:
                        {
                            InitSerialRx(false); // Clear Rx Buffer, the strings are not valid

                            // The log index is incremented first, so the read below includes the
                            // record at that index.
                            ddrLogRecIndex++;
                            // The byte count is the record count times the record size, capped at
                            // 1690 records' worth and then rounded up to the next multiple of 256.
                            // An index of 99 becomes 100; with a record size of 31 that is 3100
                            // bytes, and 3100 / 256 = 12, plus 1 gives 13 * 256 = 3328. An exact
                            // multiple such as 512 still rounds up, to 768.
                            ddrDataTotalEEPROMbytes = ddrLogRecIndex * ddrRecSize;
                            if (ddrDataTotalEEPROMbytes > (1690 * ddrRecSize))
                                ddrDataTotalEEPROMbytes = (1690 * ddrRecSize);
                            ddrDataTotalEEPROMbytes = (((ddrDataTotalEEPROMbytes / 256) + 1) * 256);
                            ddrDataBytesPerBlock = 64;

                            // Two text characters per block are added to two hex characters per
                            // byte: 3328 bytes in 64-byte blocks give 52 * 2 + 3328 * 2 = 6760.
                            ddrAsciiTotalCharsIncludingPreAndPost = ((ddrDataTotalEEPROMbytes / ddrDataBytesPerBlock) * 2) + (ddrDataTotalEEPROMbytes * 2);

                            // The command packs the address and byte count as four hex digits each
                            // and the block size as two. A base address of 1000 with 3328 bytes
                            // gives "QR03E80D0040".
                            str = "QR" + ddrBaseEEPROMeeAddr.ToString("X4") + ddrDataTotalEEPROMbytes.ToString("X4") + ddrDataBytesPerBlock.ToString("X2") + "\r";
                            prevSerialRxStringLength = 0;   // Clear
                            SerialTxPaced(str);
                            UpdatelistBox2("Sending " + str);
                            stateMachine000 = 12230;
                        }
                        break;

                    case 12230:
                        {
                            // Wait for data
                            WaitFor_serialLengthNotChangingTrig(100, true);
                            UpdatelistBox2("Rx Length" + serialRxstring.Length);
                            ddr_raw_data = serialRxstring;
                            // The data is kept in ddr_raw_data, and serialRxstring is emptied so
                            // this large reply is not read again later.
                            serialRxstring = String.Empty;
                            stateMachine000 = 12240;
                        }
                        break;

                    case 12240:
                        {
                            // A 250 ms pause before the form parses the collected DDR text; that
                            // parse is what sets the result.
                            Thread.Sleep(250);
                            UpdateDDRresults("parse DDR");
                            stateMachine000 = 12990;
                        }
                        break;

                    case 12990:
                        {
                            // The no-data case and the failure paths also come here, so the
                            // progress bar always ends full.
                            UpdateProgress1(100);
                            stateMachine000 = 90000;
                        }
                        break;

                    case 90000:
                        {
                            Thread.Sleep(10);   // This is the done state - reset and go back to idle task in kernel
                            // Every job ends here, and none of these steps closes the port. In
                            // this method the port is closed only by cancel and by the discovery
                            // states, so the port found by discovery stays open from job to job.
                            Updatebutton1DiscoverEnable();
                            stateMachine000 = 0;
                        }
                        break;

                }   // switch( stateMachine )
            }	// for(;;)
        }	// startdiscoverLIN2412U()
    } // Class partial Form1
	
} // namespace BCReport
