/*
 * Runs the device communication sequence and draws the printed battery test report. A background
 * worker loops forever over chainState: each step clears a result field, raises a start flag, then
 * polls until that result becomes nonzero, where a negative value drops the chain back to the idle
 * state 0. Two chains are coded: one entered at state 100 loads records, sets the clock,
 * optionally reads extended parameters and ends by enabling printing; the other, entered at state
 * 2000, only sets the clock. Serial helpers reset the receive state and send text one character at
 * a time. The print page handler lays out fixed boxes from the margin bounds, scales and plots the
 * stored voltage records, and writes amp-hour and watt-hour totals into form fields while it
 * draws.
 */
using System;
using System.Drawing;
using System.Windows.Forms;
using System.Threading;
using System.IO;
using System.IO.Ports;
using System.Drawing.Printing;
using System.Text;   //  StringBuilder
using System.Globalization;


namespace BCReport
{
    public partial class Form1 : Form
    {
        /// <summary>
        /// Never returns: each pass sleeps 10 ms and then acts on chainState, so a state written
        /// from outside is picked up within about 10 to 60 ms. A starting state clears the step's
        /// result field before raising its flag, so the waiting state cannot see a value left over
        /// from an earlier step. A waiting state does nothing while the result is 0, advances when
        /// it is positive, and goes to 0 when it is negative, without updating any label on that
        /// failure path.
        /// </summary>
        private void backgroundWorkerChain_DoWork_1(object sender, System.ComponentModel.DoWorkEventArgs e)
        {
            // Pins this worker thread's culture to en-US, so any culture-sensitive number or date
            // formatting done on this thread ignores the machine's regional settings.
            System.Threading.Thread.CurrentThread.CurrentCulture = System.Globalization.CultureInfo.CreateSpecificCulture("en-US");

            while (true)
            {
                System.Threading.Thread.Sleep(10);

                switch (chainState)
                {
                    case 0:  //  non-runnung state, also serves as a wait-loop
                        // Idle state. The extra 50 ms keeps the loop light until chainState is set
                        // to a start state such as 100 or 2000.
                        System.Threading.Thread.Sleep(50);
                        break;


                    case 100:  //  start of Read
                        // With the port already open, discovery is skipped and records are
                        // requested at once. Otherwise discovery runs first and state 110 waits
                        // for it before records are requested.
                        if (serialPort1.IsOpen == true)
                        {
                            startGetRecordsResult = 0;
                            startGetRecords = true;

                            chainState = 120;
                        }
                        else
                        {
                            startDiscoverResult = 0;
                            startDiscoverLIN2412U = true;

                            chainState = 110;
                        }
                        break;

                    case 110:
                        // 0 means discovery is still pending. A negative value ends the chain; a
                        // positive one moves on to the record request.
                        if (startDiscoverResult != 0)
                        {
                            if (startDiscoverResult < 0)
                            {
                                chainState = 0;
                            }
                            else
                            {
                                startGetRecordsResult = 0;
                                startGetRecords = true;

                                chainState = 120;
                            }
                        }
                        break;

                    case 120:
                        // Waits for the record request. On success it starts the clock-setting
                        // step, but that result is not checked until state 130, after the optional
                        // extended-parameter step.
                        if (startGetRecordsResult != 0)
                        {
                            if (startGetRecordsResult < 0)
                            {
                                chainState = 0;
                            }
                            else
                            {
                                startSetDateTimeResult = 0;
                                startSetDateTime = true;

                                chainState = 125;
                            }
                        }
                        break;


                    case 125:  //  chainState for setting clock done, check for extended command extraOptions1 bit
                        // ~extraOptions1 & 0x80 is zero exactly when bit 7 is set. The if/else
                        // below assigns chainState in both of its branches, so the state left by
                        // this case depends on bit 0.
                        if ((~extraOptions1 & 0x80) == 0)
                        {
                            //  extraOptions1 bit 7 is SET
                            chainState = 130;
                        }
                        if ((extraOptions1 & 0x01) != 0)
                        {
                            //  use extended command (extraOptions1 bit 0)
                            startGetExtendedDischargerParamsResult = 0;
                            // Bit 0 set: request the extended discharger parameters and wait in
                            // 126 before the clock result is checked.
                            startGetExtendedDischargerParams = true;
                            chainState = 126;
                        }
                        else
                        {
                            chainState = 130;
                        }
                        break;

                    case 126:  //  get extra discharger info, waiting for results; on error continue anyway
                        if (startGetExtendedDischargerParamsResult != 0)
                        {
                            // Whatever the outcome here, the chain goes on to 130, which still
                            // checks the clock result requested in state 120.
                            chainState = 130;
                        }
                        break;


                    case 130:  //  chainState for setting clock done, check for results
                        // Reads the clock result raised in state 120. It may already be set by the
                        // time 125 or 126 hands over, in which case this state advances on the
                        // first pass.
                        if (startSetDateTimeResult != 0)
                        {
                            if (startSetDateTimeResult < 0)
                            {
                                //  indicate Error
                                chainState = 0;
                            }
                            else
                            {
                                startGetNumberDataLogRecsResult = 0;
                                startGetNumberDataLogRecs = true;

                                chainState = 140;
                            }
                        }
                        break;

                    case 140:  //  chainState waiting for number of datalogger recs to be retrieved
                        if (startGetNumberDataLogRecsResult != 0)
                        {
                            if (startGetNumberDataLogRecsResult < 0)
                            {

                                //  indicate Error
                                chainState = 0;
                            }
                            else
                            {
                                // Success ends the read chain. Printing is enabled and the label
                                // is updated from this worker's loop through these helpers.
                                UpdateButtonEnables("enablePrint");
                                Updatelabel1("Ready for Report");

                                // 9999 has no case of its own, so on the next pass the default
                                // branch resets chainState to 0.
                                chainState = 9999;
                            }
                        }
                        break;

                    // In this clock-only path, the open-port branch sets the clock at once and
                    // waits for it in 2020; otherwise discovery runs first in 2010.
                    case 2000:
                        // Same open-port test as state 100. Here an open port goes straight to
                        // setting the clock.
                        if (serialPort1.IsOpen == true)
                        {
                            startSetDateTimeResult = 0;
                            startSetDateTime = true;

                            chainState = 2020;
                        }
                        else
                        {
                            startDiscoverResult = 0;
                            startDiscoverLIN2412U = true;

                            chainState = 2010;
                        }
                        break;

                    case 2010:  //  wait for discover to complete
                        if (startDiscoverResult != 0)
                        {
                            if (startDiscoverResult < 0)
                            {
                                chainState = 0;
                            }
                            else
                            {
                                startSetDateTimeResult = 0;
                                startSetDateTime = true;

                                chainState = 2020;
                            }
                        }
                        break;


                    case 2020:  //  chainState waiting for setting clock to complete
                        if (startSetDateTimeResult != 0)
                        {
                            if (startSetDateTimeResult < 0)
                            {

                                //  indicate Error
                                chainState = 0;
                            }
                            else
                            {
                                // Holds for one second before showing Done. 999999, like 9999, has
                                // no case, so the default branch returns the chain to idle.
                                System.Threading.Thread.Sleep(1000);
                                Updatelabel1("Done");

                                chainState = 999999;
                            }
                        }
                        break;

                    default:
                        // Any state without a case, including the two end markers above, becomes
                        // idle.
                        chainState = 0;
                        break;
                } // end of switch (chainState)

            }  //  while(true)
        }



        /// <summary>
        /// Prepares the port for a fresh reply. It optionally reopens the port, then empties the
        /// driver's input buffer and the text collected so far, and clears the bell trigger flag.
        /// </summary>
        private void InitSerialRx(bool xcloseThenOpen)
        {
            if (xcloseThenOpen == true)
            {
                // Closing first lets Open run whether or not the port was open. SerialPort.Open
                // throws if the port cannot be opened, and that exception reaches the caller.
                if (serialPort1.IsOpen == true)
                    serialPort1.Close();
                serialPort1.Open();
            }

            // When called with false the port must already be open, because DiscardInBuffer throws
            // on a closed SerialPort.
            serialPort1.DiscardInBuffer();
            serialRxstring = string.Empty;

            serialBellTrig = false;
        }



        //  Send the string one character at a time, pausing between characters
        //
        private void SerialTxPaced(string xtxString)
        {
            // One character per write. With the 20 ms pause before each write, a 10-character
            // command takes about 200 ms to send.
            int ctbs = 1;
            string txchunk = string.Empty;
            int i = 0;

            int txstrLength;
            txstrLength = xtxString.Length;
            // An empty string sends nothing and returns at once.
            if (txstrLength > 0)
            {
                while (true)
                {
                    if (i >= xtxString.Length) break;

                    Thread.Sleep(20);

                    // Substring cannot run past the end, because i is checked against the length
                    // just above and the chunk is one character.
                    txchunk = xtxString.Substring(i, ctbs);
                    if (txchunk.Length == 0) break;
                    i = i + ctbs;

                    serialPort1.Write(txchunk);
                }
            }
        }

        private void btnPrintReport_Click(object sender, EventArgs e)
        {
            // When the DDR report box is unchecked, the print preview is shown as a modal dialog.
            // When it is checked, no preview is shown and only the CSV file name is reported.
            if (cbDDRreport.Checked == false)
            {
                if (printPreviewDialog1Busy == false)
                {
                    // The busy flag is set before ShowDialog and cleared after it returns, so a
                    // reentrant call made while the dialog is open does nothing.
                    printPreviewDialog1Busy = true;
                    printPreviewDialog1.ShowDialog();
                    printPreviewDialog1Busy = false;
                }
            }
            else
            {
                System.Windows.Forms.MessageBox.Show("Excel file written:  " + ddrcsvFileName + "\r\nUse Excel to view data.");
            }
        }



        /// <summary>
        /// Draws the whole report on one page; e.HasMorePages is left at its default false. Boxes
        /// sit at fixed offsets below MarginBounds.Top: header +0 (150 high), settings +150 (125),
        /// graph +275 (350) and comments +625 (275), ending 900 units below the top margin. While
        /// drawing, it also writes form fields: loadedFileName, unit_EPV, dataloggerMultiplier,
        /// totalAmpHours and totalWattHours.
        /// </summary>
        private void printDocument1_PrintPage(object sender, System.Drawing.Printing.PrintPageEventArgs e)
        {
            string user = System.Environment.UserName;
            Font printFont = new Font("Arial", 24, GraphicsUnit.Point);
            Font consoleFont = new Font("Lucida Console", 12, GraphicsUnit.Point);
            Font consoleFontBold = new Font("Lucida Console", 12, FontStyle.Bold, GraphicsUnit.Point);

            Font consoleFont8 = new Font("Lucida Console", 8, GraphicsUnit.Point);
            Font consoleFont10 = new Font("Lucida Console", 10, GraphicsUnit.Point);
            Font titleFont = new Font("Arial", 24, GraphicsUnit.Point);
            Font smallerFontForPassFailAtBottom = new Font("Arial", 6, GraphicsUnit.Point);

            int ssSpacing = 4;
            string str1 = string.Empty;
            string s = string.Empty;
            int i, ypos, n;
            double dd, dataPointMaxVal, dataPointMinVal;
            double f = 0.0d;
            double maxVoltsValue;
            // The graph has 15 horizontal lines. iNumVerticlDivisions is the count of gaps between
            // those lines.
            int numVerticalDivisions = 15;
            int iNumVerticlDivisions = numVerticalDivisions - 1;

            //Headeer Section-------------------------------------------------------
            Rectangle rect1 = new Rectangle(e.MarginBounds.Left,
                                    e.MarginBounds.Top,
                                    e.MarginBounds.Width,
                                    e.MarginBounds.Height);

            Point startPointLeftH;
            Point startPointRightH;
            Point stopPointLeftH;
            Point stopPointRightH;
            // Outer border along the full margin rectangle. The boxes drawn later share its left
            // and right edges.
            startPointLeftH = new Point(rect1.Left, rect1.Top);
            startPointRightH = new Point(rect1.Right, rect1.Top);
            stopPointLeftH = new Point(rect1.Left, rect1.Bottom);
            stopPointRightH = new Point(rect1.Right, rect1.Bottom);
            Pen penMainBorder = new Pen(Color.Black, 1.0F);

            e.Graphics.DrawLine(penMainBorder, startPointLeftH, startPointRightH);
            e.Graphics.DrawLine(penMainBorder, stopPointLeftH, stopPointRightH);
            e.Graphics.DrawLine(penMainBorder, startPointLeftH, stopPointLeftH);
            e.Graphics.DrawLine(penMainBorder, startPointRightH, stopPointRightH);

            //-------------------------------------
            Rectangle rect2 = new Rectangle(e.MarginBounds.Left,
                                    0,
                                    e.MarginBounds.Width,
                                    e.MarginBounds.Top);

            Point startPointLeft2;
            Point startPointRight2;
            Point stopPointLeft2;
            Point stopPointRight2;
            // rect2 runs from the page's top edge down to the top margin, so the title and report
            // date are drawn above the main border.
            startPointLeft2 = new Point(rect2.Left, rect2.Top);
            startPointRight2 = new Point(rect2.Right, rect2.Top);
            stopPointLeft2 = new Point(rect2.Left, rect2.Bottom);
            stopPointRight2 = new Point(rect2.Right, rect2.Bottom);
            Pen pen1 = new Pen(Color.Black, 1.0F);

            e.Graphics.DrawLine(pen1, startPointLeft2, startPointRight2);
            e.Graphics.DrawLine(pen1, stopPointLeft2, stopPointRight2);
            e.Graphics.DrawLine(pen1, startPointLeft2, stopPointLeft2);
            e.Graphics.DrawLine(pen1, startPointRight2, stopPointRight2);

            //-----------------

            StringFormat printFormat = new StringFormat(StringFormatFlags.LineLimit);

            System.Drawing.Point reportTitlePt = new System.Drawing.Point(rect2.Left + 10, rect2.Top + 30);
            e.Graphics.DrawString(modelNumber + " Report", titleFont, System.Drawing.Brushes.Black, reportTitlePt);

            DateTime dtdatereport = DateTime.Now;
            string dtDateReportStr = dtdatereport.ToShortDateString();
            // The date is placed 250 units left of the right margin edge. ToShortDateString uses
            // the culture of the thread running this handler.
            System.Drawing.Point reportDatePt = new System.Drawing.Point(rect2.Left + e.MarginBounds.Width - 250, rect2.Top + 8);
            e.Graphics.DrawString("Report Date: " + dtDateReportStr, consoleFont, System.Drawing.Brushes.Black, reportDatePt);


            //-------------------------------------------------------------
            if (fileMayHaveBeenTampered == true)
            {   //  display a warning that the file was tampered
                // The tamper warning goes 80 units below the header top, under the title line.
                System.Drawing.Point reportTamperedPt = new System.Drawing.Point(rect2.Left + 10, rect2.Top + 80);
                e.Graphics.DrawString(sfileMayHaveBeenTampered, consoleFont10, System.Drawing.Brushes.Black, reportTamperedPt);
            }


            //-------------------------------------
            Rectangle rect3 = new Rectangle(e.MarginBounds.Left,
                                    e.MarginBounds.Top,
                                    e.MarginBounds.Width,
                                    150);

            Point startPointLeft3;
            Point startPointRight3;
            Point stopPointLeft3;
            Point stopPointRight3;
            startPointLeft3 = new Point(rect3.Left, rect3.Top);
            startPointRight3 = new Point(rect3.Right, rect3.Top);
            stopPointLeft3 = new Point(rect3.Left, rect3.Bottom);
            stopPointRight3 = new Point(rect3.Right, rect3.Bottom);
            Pen pen12 = new Pen(Color.Black, 1.0F);

            e.Graphics.DrawLine(pen12, startPointLeft3, startPointRight3);
            e.Graphics.DrawLine(pen12, stopPointLeft3, stopPointRight3);
            e.Graphics.DrawLine(pen12, startPointLeft3, stopPointLeft3);
            e.Graphics.DrawLine(pen12, startPointRight3, stopPointRight3);



            //-------------------------------------------------------------

            //DRAWING FIRST BOX-----------------------------

            if (operatorMode == OPERMODE_DISCHARGE)
            {
                str1 = "DISCHARGE";
            }
            else
            {
                str1 = "CAPACITY";
            }

            //Printing Line 1
            System.Drawing.Point linePt = new System.Drawing.Point(rect3.Left + 10, rect3.Top + 10);
            // Lines in the first box step by two bold-font heights each: rows 0, 2, 4 and 6 for
            // test type, model, serial number and test person.
            e.Graphics.DrawString("Battery " + str1 + " Test", consoleFont, System.Drawing.Brushes.Black, linePt);
            //Printing Line 2
            System.Drawing.Point linePt2 = new System.Drawing.Point(rect3.Left + 10, rect3.Top + 10 + (consoleFontBold.Height * 2));
            e.Graphics.DrawString("Battery Model: " + sbatteryModel, consoleFont, System.Drawing.Brushes.Black, linePt2);
            //Printing Line 3
            System.Drawing.Point linePt3 = new System.Drawing.Point(rect3.Left + 10, rect3.Top + 10 + (consoleFontBold.Height * 4));
            e.Graphics.DrawString("Battery S/N:   " + sbatterySN, consoleFont, System.Drawing.Brushes.Black, linePt3);

            //Printing Line 4
            System.Drawing.Point linePt4 = new System.Drawing.Point(rect3.Left + 10, rect3.Top + 10 + (consoleFontBold.Height * 6));
            // With no stored test person, a blank underline is printed to be filled in by hand.
            if (stestPerson.Length > 0)
                e.Graphics.DrawString("Test person: " + stestPerson, consoleFont, System.Drawing.Brushes.Black, linePt4);
            else
                e.Graphics.DrawString("Test person:__________________________________", consoleFont, System.Drawing.Brushes.Black, linePt4);


            //Test date / test time
            if (sunit_testdate_dt.Length > 0)
            {   //  line 1 and 2
                int spc;
                // Test date and time are placed 230 units from the right margin edge, one line
                // apart. Both are skipped when no test date is stored.
                spc = e.MarginBounds.Width - 230;
                System.Drawing.Point testDatePt = new System.Drawing.Point(rect3.Left + spc, rect3.Top + 10);
                e.Graphics.DrawString("Test Date: " + sunit_testdate_dt, consoleFont, System.Drawing.Brushes.Black, testDatePt);

                System.Drawing.Point testTimePt = new System.Drawing.Point(rect3.Left + spc, rect3.Top + 10 + consoleFont.Height);
                e.Graphics.DrawString("Test Time: " + sunit_testtime, consoleFont, System.Drawing.Brushes.Black, testTimePt);
            }

            //-------------------------------------

            Rectangle rect7 = new Rectangle(e.MarginBounds.Left,
                                    e.MarginBounds.Height + 70,
                                    e.MarginBounds.Width,
                                    e.MarginBounds.Height + 100);


            Font approximateCalibDatesFont = smallerFontForPassFailAtBottom;
            // The footer uses rect7.Height, which is margin height plus 100, as its Y coordinate,
            // plus half a footer-font line. The file name goes one footer line lower.
            System.Drawing.Point approxCalibDatesPt = new System.Drawing.Point(rect7.Left, rect7.Height + approximateCalibDatesFont.Height / 2);
            // The window title with " Version" removed, followed by the unit model and version
            // string.
            s = Text.Replace(" Version", "") + ", " + sunit_modelAndVersion;
            e.Graphics.DrawString(s, approximateCalibDatesFont, System.Drawing.Brushes.Black, approxCalibDatesPt);


            if (loadedFileName.Length == 0)
            {
                // This writes the field itself, so it keeps the value "USB data" after this page
                // has been drawn.
                loadedFileName = "USB data";
            }

            System.Drawing.Point loadedFileNamePt = new System.Drawing.Point(rect7.Left, rect7.Height + approximateCalibDatesFont.Height
                                                                                                    + approximateCalibDatesFont.Height / 2);
            e.Graphics.DrawString(loadedFileName, approximateCalibDatesFont, System.Drawing.Brushes.Black, loadedFileNamePt);

            //-------------------------------------

            Rectangle rect8 = new Rectangle(e.MarginBounds.Left,
                                    e.MarginBounds.Top + 150,
                                    e.MarginBounds.Width,
                                    125);


            Point startPointLeft8;
            Point startPointRight8;
            Point stopPointLeft8;
            Point stopPointRight8;
            startPointLeft8 = new Point(rect8.Left, rect8.Top);
            startPointRight8 = new Point(rect8.Right, rect8.Top);
            stopPointLeft8 = new Point(rect8.Left, rect8.Bottom);
            stopPointRight8 = new Point(rect8.Right, rect8.Bottom);
            Pen pen15 = new Pen(Color.Black, 1.0F);

            e.Graphics.DrawLine(pen15, startPointLeft8, startPointRight8);
            e.Graphics.DrawLine(pen15, stopPointLeft8, stopPointRight8);
            e.Graphics.DrawLine(pen15, startPointLeft8, stopPointLeft8);
            e.Graphics.DrawLine(pen15, startPointRight8, stopPointRight8);

            System.Drawing.Point testVoltsPt = new System.Drawing.Point(rect8.Left + 10, rect8.Top + 10);
            // Only 24 and 12 produce a Test Volts line. Any other value leaves row 0 blank.
            if (unit_testvolt == 24)
            {
                e.Graphics.DrawString("Test Volts: 24V", consoleFont10, System.Drawing.Brushes.Black, testVoltsPt);
            }
            if (unit_testvolt == 12)
            {
                e.Graphics.DrawString("Test Volts: 12V", consoleFont10, System.Drawing.Brushes.Black, testVoltsPt);
            }

            // Rows in the settings box are consoleFont10.Height + ssSpacing apart: row 1 amps, row
            // 2 EPV, row 3 run time, row 4 pass/fail, row 5 amp and watt hours.
            System.Drawing.Point testAmpsPt = new System.Drawing.Point(rect8.Left + 10, rect8.Top + 10 + (consoleFont10.Height + ssSpacing));
            s = Convert_unit_testamps_100mA_toString();
            s = s + "A";
            e.Graphics.DrawString("Test Amps: " + s, consoleFont10, System.Drawing.Brushes.Black, testAmpsPt);

            System.Drawing.Point runtimePt = new System.Drawing.Point(rect8.Left + 10, rect8.Top + 10 + (consoleFont10.Height + ssSpacing) * 3);
            string s2;

            if (operatorMode == OPERMODE_DISCHARGE)
            {
                s = string.Empty;
                // With the newer USB datalogger, the stored dischrg_MinHrs is shown; the flag only
                // selects the unit label, Hours or Minutes.
                if (USB_Gen003_or_greater())   //USB datalogger is used:
                {
                    if (userEntereddatalog_dischrg_mode_hrs == true)
                    {
                        s = "Run time:" + dischrg_MinHrs.ToString("   0.0") + " Hours";
                    }
                    else
                    {
                        s = "Run time:" + dischrg_MinHrs.ToString("   0.0") + " Minutes";
                    }
                }
                else if (voltageRecordsRetrieved > 3) //LEGACY non-usb datalogger is used here:
                {
                    // Older loggers derive the run time from the record count and the multiplier.
                    // A result of 0.1 or less leaves s empty, so an empty row is drawn.
                    dd = misc.CalculateExtendedDischargeRuntimeFromDatapointCount_Ver200only(dataloggerMultiplier, voltageRecordsRetrieved);
                    if (dd > 0.1)
                    {
                        s = "Run time:" + dd.ToString("   0.000") + " Hours";
                    }
                }
                else
                {
                    // This branch covers 0 to 3 retrieved records.
                    s = "Run time: N/A, Need at least 4 data points";
                }

                e.Graphics.DrawString(s, consoleFont10, System.Drawing.Brushes.Black, runtimePt);
            }
            else
            {   // CAPACITY:
                float dfFloat;
                dfFloat = unit_C1percent;
                // unit_C1percent is held in tenths of a percent, so a stored 955 prints as "
                // 95.5%".
                dfFloat /= 10;
                s2 = dfFloat.ToString(" 0.0");
                s2 = s2 + "%";
                s = "C1:        " + s2;
                // Run time is added only when unit_tenthsMins is not -1 and an EPV is set. It is
                // stored in tenths of a minute, so 1234 prints as "123.4 Minutes".
                if ((unit_tenthsMins != -1) && (unit_EPV != 0))
                {
                    // Pads the C1 text to 20 characters so the run time starts in a fixed column
                    // of the monospaced font.
                    while (s.Length < 20)
                    {
                        s = s + " ";
                    }

                    //NON EXTENDED:
                    dd = unit_tenthsMins;
                    dd = dd / 10;
                    s = s + "Run time:" + dd.ToString("  0.0") + " Minutes";
                }
                e.Graphics.DrawString(s, consoleFont10, System.Drawing.Brushes.Black, runtimePt);
            }



            System.Drawing.Point epvTextPt = new System.Drawing.Point(rect8.Left + 10, rect8.Top + 10 + (consoleFont10.Height + ssSpacing) * 2);

            // A zero EPV is replaced by a default of 20 V for 24 V tests or 10 V for 12 V tests.
            // The field keeps this value, and the graph scaling below also uses it.
            if (unit_EPV == 0)
            {
                if (unit_testvolt == 24)
                {
                    unit_EPV = 20;
                }
                if (unit_testvolt == 12)
                {
                    unit_EPV = 10;
                }
            }
            s2 = unit_EPV.ToString(" 0.00");
            e.Graphics.DrawString("EPV:       " + s2 + "V", consoleFont10, System.Drawing.Brushes.Black, epvTextPt);

            if (operatorMode != OPERMODE_DISCHARGE)
            {
                System.Drawing.Point resultPt = new System.Drawing.Point(rect8.Left + 10, rect8.Top + 10 + (consoleFont10.Height + ssSpacing) * 4);
                // Pass means unit_C1percent is at least C1_percentPassValue, both held in the same
                // tenths units. The threshold is divided by 10 only for display, so 800 prints as
                // "C1 80%".
                dd = C1_percentPassValue / 10;
                s = string.Empty;
                s = "Result:     ";
                if (unit_C1percent >= C1_percentPassValue)
                {
                    s = s + "PASSED";
                }
                else
                {
                    s = s + "FAILED";
                }
                s = s + " C1" + dd.ToString(" 0.") + "%";
                e.Graphics.DrawString(s, consoleFont10, System.Drawing.Brushes.Black, resultPt);
            }

            int snLeft;
            // The unit serial number is right-aligned by placing it 210 units from the right
            // margin edge.
            snLeft = e.MarginBounds.Width - 210;
            System.Drawing.Point snTitlePt = new System.Drawing.Point(rect8.Left + snLeft, rect8.Top + 10);
            e.Graphics.DrawString(modelNumber + " S/N: " + str_unit_SN, consoleFont10, System.Drawing.Brushes.Black, snTitlePt);

            // Row 5 is reserved here. The amp-hour and watt-hour line is drawn there only after
            // the totals are computed near the end of this method.
            System.Drawing.Point v = new System.Drawing.Point(rect8.Left + 10, rect8.Top + 10 + (consoleFont10.Height + ssSpacing) * 5);   // for ampHour watthour

            //-------------------------------------

            Rectangle rect9 = new Rectangle(e.MarginBounds.Left,
                                    e.MarginBounds.Top + 275,
                                    e.MarginBounds.Width,
                                    350);

            Point startPointLeft9;
            Point startPointRight9;
            Point stopPointLeft9;
            Point stopPointRight9;
            startPointLeft9 = new Point(rect9.Left, rect9.Top);
            startPointRight9 = new Point(rect9.Right, rect9.Top);
            stopPointLeft9 = new Point(rect9.Left, rect9.Bottom);
            stopPointRight9 = new Point(rect9.Right, rect9.Bottom);
            Pen pen16 = new Pen(Color.Black, 1.0F);

            e.Graphics.DrawLine(pen16, startPointLeft9, startPointRight9);
            e.Graphics.DrawLine(pen16, stopPointLeft9, stopPointRight9);
            e.Graphics.DrawLine(pen16, startPointLeft9, stopPointLeft9);
            e.Graphics.DrawLine(pen16, startPointRight9, stopPointRight9);


            System.Drawing.Point battVoltDisTxtPt = new System.Drawing.Point(rect9.Left + 10, rect9.Top + 10);
            e.Graphics.DrawString("Battery Voltage Discharge Data:", consoleFont, System.Drawing.Brushes.Black, battVoltDisTxtPt);

            const int bvdgHeight = 300;


            // Plot geometry: the base line sits 300 below the graph box top, and the plot is 260
            // high and 575 wide. It starts 55 units right of the box edge, leaving room for the
            // voltage labels.
            int graphBaseY = rect9.Top + bvdgHeight;
            int originX = rect9.Left + 55;
            const int bvdgWidth = 575;
            int bvdgDrawHeight = 260;
            const double graphBottomY = 20;

            double adVoltsPerCount = picADvoltsPerCount;  //  this changes the way the graph 'looks'
            double mulBottomLine = 0.0d, bvmulBottomLine = 0.0d, txexmulBottomLine;
            double mulTopLine = 0.0d;
            double mul1;
            //  compute max magnitude to draw in bvd (battery volts division) graph
            int iGraphMax = voltageRecordsRetrieved;
            int iii;
            double divValDouble;
            double dataVal, dataValBattVolsAtBottomDiv, vertDivSizeForBvd;
            dataPointMaxVal = 0.0d;
            dataPointMinVal = 0.0d;

            // Finds the highest recorded voltage by converting each raw A/D count with
            // picADvoltsPerCount.
            for (iii = 0; iii < iGraphMax; iii++)
            {
                dd = voltageDataPoints_RAW[iii];
                dd = dd * adVoltsPerCount;
                if (dataPointMaxVal < dd) dataPointMaxVal = dd; //find the max in the data points for this unit

            }

            // find mulBottomLine
            mul1 = .1;
            // With no records, the test voltage stands in as the maximum so the axis can still be
            // scaled.
            if (iGraphMax == 0)
            {
                dataPointMaxVal = unit_testvolt;
                mulTopLine = Math.Truncate(unit_EPV);
            }
            // Chooses the volts per division. The axis starts at trunc(EPV) at the bottom line
            // (held in mulTopLine) and spans 14 divisions up to mulBottomLine. The size is
            // trunc((max - base) / 14) plus a fraction that grows by 0.1 until the top passes the
            // maximum, or until the fraction reaches 6.0. Example: EPV 10 and peak 13.0 give 3/14
            // = 0.21, which truncates to 0; 0.1 reaches 11.4 and 0.2 reaches 12.8, but 0.3 reaches
            // 14.2, so the axis runs 10.00 to 14.20 at 0.3 V per division.
            do
            {
                dataVal = dataPointMaxVal;
                mulTopLine = Math.Truncate(unit_EPV);

                divValDouble = (dataVal - mulTopLine) / iNumVerticlDivisions;
                vertDivSizeForBvd = Math.Truncate(divValDouble) + mul1;
                mulBottomLine = vertDivSizeForBvd * iNumVerticlDivisions + mulTopLine;
                dataValBattVolsAtBottomDiv = mulTopLine;

                bvmulBottomLine = Math.Truncate(unit_EPV);
                txexmulBottomLine = 1.0;

                if (mulBottomLine > dataPointMaxVal)
                    break;

                mul1 = mul1 + 0.1;	//  0.1 step
            } while (mul1 < 6.0);

            //Body Section---------------------------------------------------------------
            double graphMaxY = graphBottomY;
            // (575 - 5) / 1.5 = 380 pixels for one hour. At 15 seconds per record this is 380 * 15
            // / 3600 = 1.58 pixels per record, so 240 records reach the 100% tick.
            double graphWidth = (bvdgWidth - 5) / 1.5;

            double verticalDivider = (graphBaseY - graphMaxY) / (numVerticalDivisions - 1);
            double pixelsPerDataPoint = (15 / 3600.0d) * graphWidth;   //15 seconds 3600 seconds in an hour
            double pixelsPerSecondDivision;
            Point tickStart = new System.Drawing.Point(originX - 2, graphBaseY - bvdgDrawHeight);
            Point tickStop = new System.Drawing.Point(originX - 2, graphBaseY);
            Point tickStop2 = new System.Drawing.Point(originX - 2 + bvdgWidth, graphBaseY);
            Pen pen_h = new Pen(Color.Black, 2);
            Pen pen_v = new Pen(Color.Black, 2);
            // Extends the vertical axis one pixel down to meet the horizontal axis, then restores
            // tickStop so the horizontal axis is drawn at the base line.
            tickStop.Y = tickStop.Y + 1;
            e.Graphics.DrawLine(pen_h, tickStart, tickStop);      //  j vertical line
            tickStop.Y = tickStop.Y - 1;
            e.Graphics.DrawLine(pen_v, tickStop, tickStop2);      //  k horizontal line

            Pen pen_fine = new Pen(Color.Black, 1);
            Pen pen_fine_gray = new Pen(Color.DarkGray, 1);
            Point tickPoint = new System.Drawing.Point(0, 0);
            Point tickPoint2 = new System.Drawing.Point(0, 0);
            Point tickPoint3 = new System.Drawing.Point(0, 0);
            Point tickPoint4 = new System.Drawing.Point(0, 0);
            Point tickPoint5 = new System.Drawing.Point(0, 0);
            Point tickPoint6 = new System.Drawing.Point(0, 0);
            int beforeGraphOriginY = 0, beforeGraphOriginY_round = 0;
            int left_axis = 5;
            int rightAxisMarginAfterLast5SecondDivision = 5;
            int dataPointsToUpdate = 0;
            dataPointsToUpdate = iNumVerticlDivisions + 1;

            graphMaxY = graphBottomY;
            // (260 - 20) / 14 = 17.14 pixels between the 15 horizontal grid lines. This replaces
            // the value computed from graphBaseY above.
            verticalDivider = (bvdgDrawHeight - graphMaxY) / (dataPointsToUpdate - 1);
            double tickVolts = bvmulBottomLine;
            tickPoint.X = originX - left_axis;
            tickPoint2.X = originX;
            tickPoint2.X = tickPoint2.X - 1;
            tickPoint3.X = originX - 52;	//left vertical area for numbers
            tickPoint4.X = tickPoint2.X;
            tickPoint5.X = originX + bvdgWidth;
            for (i = 0; i < dataPointsToUpdate; i++)
            {
                tickPoint.Y = (graphBaseY - (int)(graphMaxY) + rightAxisMarginAfterLast5SecondDivision);
                tickPoint2.Y = tickPoint.Y;
                tickPoint3.Y = tickPoint.Y - 6;
                tickPoint4.Y = tickPoint.Y;
                tickPoint5.Y = tickPoint.Y;
                e.Graphics.DrawLine(pen_fine, tickPoint, tickPoint2);
                e.Graphics.DrawLine(pen_fine_gray, tickPoint4, tickPoint5);  //  draw across graph
                e.Graphics.DrawString(string.Format("{0:00.00}", vertDivSizeForBvd * i + mulTopLine), consoleFont10, System.Drawing.Brushes.Black, tickPoint3);


                // tickVolts starts at trunc(EPV) and grows by 1.0 each line, so this matches only
                // at i = 0. beforeGraphOriginY becomes the bottom label's Y, while
                // beforeGraphOriginY_round keeps being overwritten and ends at the top label's Y.
                if (tickVolts == Math.Truncate(unit_EPV))
                {
                    beforeGraphOriginY = tickPoint3.Y;
                }
                beforeGraphOriginY_round = tickPoint3.Y;


                tickVolts += txexmulBottomLine;
                graphMaxY += verticalDivider;
            }


            Point V;
            // The volts-per-division note goes just above and right of the last, topmost, axis
            // label.
            V = tickPoint3;
            V.Y = V.Y - 10;
            V.X = V.X + 6;
            e.Graphics.DrawString(string.Format("{0:0.00}V/div", (vertDivSizeForBvd)), smallerFontForPassFailAtBottom, System.Drawing.Brushes.Black, V);



            // 570 / 30 = 19 pixels per 5% step. The 100% tick lands at 380 pixels, matching one
            // hour of records at the spacing above, and 150% lands at 570.
            verticalDivider = (double)(bvdgWidth - 5) / 30.0d;   // 30 divisions of 5 percent across the graph
            pixelsPerSecondDivision = 0.0d;
            tickPoint.X = originX;
            tickPoint2.X = originX;
            tickPoint3.Y = graphBaseY + 10;
            tickPoint3.X = originX;
            tickPoint4.Y = graphBaseY - 1;
            tickPoint5.Y = graphBaseY - bvdgDrawHeight;


            if (operatorMode == OPERMODE_DISCHARGE)
                e.Graphics.DrawString("Hours:", consoleFont10, System.Drawing.Brushes.Black, tickPoint3);

            double ddd = 5;

            String extDisMultiTickString = string.Empty;
            // For discharge mode, the tick labels come from a "|"-separated list built from the
            // datalogger multiplier and version string. Each labelled tick consumes the next
            // entry.
            extDisMultiTickString = misc.CreateExtendedDischargeTimePercentTicks(dataloggerMultiplier, extendedDischargeVerString);

            // Walks 5% to 150% in 5% steps (30 steps), adding 19 pixels each time. ddd stays a
            // whole multiple of 5, so the exact comparisons below hold.
            while (ddd <= (100 + 50))  //  150 percent in 5% increments
            {
                pixelsPerSecondDivision = pixelsPerSecondDivision + verticalDivider;
                tickPoint.Y = graphBaseY;
                tickPoint.X = originX + (int)(pixelsPerSecondDivision) - 2;
                tickPoint2.Y = graphBaseY + rightAxisMarginAfterLast5SecondDivision;
                tickPoint2.X = originX + (int)(pixelsPerSecondDivision) - 2;
                tickPoint3.X = tickPoint2.X - 15;
                tickPoint4.X = tickPoint.X;
                tickPoint5.X = tickPoint.X;

                {

                    // Ticks and grid lines are drawn at 25, 50, 75, 100, 125 and 150. 80 and 85
                    // are added only in capacity mode, and only when the matching unit flag is
                    // set.
                    if ((ddd == (25)) || (ddd == (50)) || (ddd == (75)) || ((ddd == (80)) && (operatorMode != OPERMODE_DISCHARGE) && unit_C1_80percent == true) ||
                        ((ddd == (85)) && (operatorMode != OPERMODE_DISCHARGE) && unit_C1_85percent == true) || (ddd == (100)) || (ddd == (125)) || (ddd == (150)))
                    {
                        e.Graphics.DrawLine(pen_fine, tickPoint, tickPoint2);
                        e.Graphics.DrawLine(pen_fine_gray, tickPoint4, tickPoint5);   //  draw across graph for 80%C1 or 85C1

                        if (operatorMode != OPERMODE_DISCHARGE)
                        {
                            tickPoint6 = tickPoint3;
                            // Small shifts keep labels apart: 80% moves 4 right so it does not
                            // crowd 85%, and on pages narrower than 650, 150% moves 11 left.
                            if (ddd == 80)
                            {
                                tickPoint6.X = tickPoint6.X + 4;
                            }
                            if (e.MarginBounds.Width < 650)
                            {
                                if (ddd == 150)
                                {
                                    tickPoint6.X = tickPoint6.X - 11;
                                }
                            }
                            e.Graphics.DrawString(string.Format("{0:0}", ddd) + "%", consoleFont8, System.Drawing.Brushes.Black, tickPoint6);
                        }
                        else
                        {
                            // Takes the next time label from the list. The last label, at 150%,
                            // has its "h" removed before it is drawn.
                            misc.ExtractNextArg(ref extDisMultiTickString, ref s, "|");

                            if (ddd == 150)
                            {
                                s = s.Replace("h", "");
                            }

                            e.Graphics.DrawString(s, consoleFont10, System.Drawing.Brushes.Black, tickPoint3);
                        }
                    }
                }
                ddd = ddd + 5;
            }

            int datapoint_bottomYlocDataPoints;
            datapoint_bottomYlocDataPoints = rect9.Top + 60;
            int originXdataPoints;
            originXdataPoints = tickStop2.X;



            // Plot positions for up to 400 records. Point X steps 1.58 pixels per record from
            // originX.
            Point[] datapoint = new Point[400]; double[] datapoint_millVolts = new Double[400];
            double yPixelSpacingPerMillVolt = 1.0d;
            // Pixels per volt is the distance between the bottom and top axis labels divided by
            // the axis span. In the 0.3 V example that is about 240 pixels over 4.2 V, roughly 57
            // pixels per volt.
            yPixelSpacingPerMillVolt = ((beforeGraphOriginY) - (beforeGraphOriginY_round)) / (mulBottomLine - Math.Truncate(unit_EPV));

            double dataPointX = originX;
            pixelsPerSecondDivision = 0.0d;
            iii = 0;
            for (; iii < voltageRecordsRetrieved; iii++)
            {
                datapoint[iii].X = (int)(dataPointX + pixelsPerSecondDivision) - 1;
                dataPointX = dataPointX + pixelsPerDataPoint;
                dd = voltageDataPoints_RAW[iii];
                dd = dd * picADvoltsPerCount;
                // Height above the axis base is (volts - trunc(EPV)) times pixels per volt. It is
                // measured up from the bottom label's Y, and +5 applies the same shift used for
                // the grid lines.
                dd = dd - bvmulBottomLine;
                dd = dd * yPixelSpacingPerMillVolt;
                n = beforeGraphOriginY - (int)(dd);
                datapoint[iii].Y = n + rightAxisMarginAfterLast5SecondDivision;
            }

            Pen pen_data = new Pen(Color.Black, 1);
            Point txPt = new System.Drawing.Point(0, 0);
            Point txPt2 = new System.Drawing.Point(0, 0);
            txPt.X = datapoint[1].X + 50;
            txPt.Y = datapoint[1].Y;
            txPt = datapoint[0];
            txPt2 = datapoint[1];
            txPt.Y = txPt.Y - 20;
            txPt2.Y = txPt2.Y - 20;
            txPt.X = txPt.X + 50;
            txPt2.X = txPt2.X + 50;

            Point txPtEx = new System.Drawing.Point(0, 0);
            // The peak value from the scaling loop (dataVal) is printed just above the first
            // plotted point, but only when more than 3 records exist.
            txPtEx = datapoint[0];
            txPtEx.Y = txPtEx.Y - 4;

            if (voltageRecordsRetrieved > 3)
            {
                e.Graphics.DrawString(string.Format("{0:0.00}", (dataVal)), smallerFontForPassFailAtBottom, System.Drawing.Brushes.Black, txPtEx);
            }



            //  graph data
            for (iii = 0; iii < voltageRecordsRetrieved - 1; iii++)
                e.Graphics.DrawLine(pen16, datapoint[iii], datapoint[iii + 1]);


            //---------------------
            if (dataloggerMultiplier < 1)
            {
                // Clamps the multiplier to at least 1 before the time and energy helpers use it.
                // The field keeps the clamped value.
                dataloggerMultiplier = 1;
            }
            double totalSecondPerDatapoint = misc.UnitDataLogTickSecondsFromMultiplier(dataloggerMultiplier);


            double totalWattSeconds = 0.0d;
            double totalAmpSeconds = 0.0d;
            // Sums energy per record: the voltage of each record with the test current, where
            // unit_testamps_100mA is in tenths of an amp, so 125 means 12.5 A. The per-record time
            // comes from the multiplier inside the misc helpers.
            for (iii = 0; iii < voltageRecordsRetrieved; iii++)
            {

                dd = voltageDataPoints_RAW[iii];
                dd = dd * picADvoltsPerCount;

                totalWattSeconds = totalWattSeconds + misc.CalcWattSeconds(dataloggerMultiplier, dd, unit_testamps_100mA / 10.0d);
                totalAmpSeconds = totalAmpSeconds + misc.CalcAmpSeconds(dataloggerMultiplier, unit_testamps_100mA / 10.0d);
            }


            // Converts the summed seconds to hours and stores the totals in form fields as a side
            // effect of drawing the page.
            totalAmpHours = totalAmpSeconds / 3600.0d;
            totalWattHours = totalWattSeconds / 3600.0d;

            string ampHR_Csv = string.Empty;

            ampHR_Csv = "Amp Hours:" + totalAmpHours.ToString(" 0.0") + "  Watt Hours:" + totalWattHours.ToString(" 0");
            // Drawn at row 5 of the settings box, using the position v set aside earlier.
            e.Graphics.DrawString(ampHR_Csv, consoleFont10, System.Drawing.Brushes.Black, v);   // position calculated above "v = new System.Drawing.Point(rect8.Left + 10, rect8.Top + 10 + (consoleFont10.Height+ssSpacing)*5);"


            //-------------------------------------

            Rectangle rect10 = new Rectangle(e.MarginBounds.Left,
                                    e.MarginBounds.Top + 625,
                                    e.MarginBounds.Width,
                                    275);

            Point startPointLeft10;
            Point startPointRight10;
            Point stopPointLeft10;
            Point stopPointRight10;
            startPointLeft10 = new Point(rect10.Left, rect10.Top);
            startPointRight10 = new Point(rect10.Right, rect10.Top);
            stopPointLeft10 = new Point(rect10.Left, rect10.Bottom);
            stopPointRight10 = new Point(rect10.Right, rect10.Bottom);
            Pen pen17 = new Pen(Color.Black, 1.0F);

            e.Graphics.DrawLine(pen17, startPointLeft10, startPointRight10);
            e.Graphics.DrawLine(pen17, stopPointLeft10, stopPointRight10);
            e.Graphics.DrawLine(pen17, startPointLeft10, stopPointLeft10);
            e.Graphics.DrawLine(pen17, startPointRight10, stopPointRight10);


            System.Drawing.Point reportCommentsPt = new System.Drawing.Point(rect10.Left + 10, rect10.Top + 10);
            // The comments box is left empty apart from its heading, for handwritten notes.
            e.Graphics.DrawString("Comments:", consoleFont, System.Drawing.Brushes.Black, reportCommentsPt);



            //-------------------------------------
        }



        private void timer1_Tick(object sender, EventArgs e)
        {
        }



        private void radFromDisc_CheckedChanged(object sender, EventArgs e)
        {
            // Choosing the "from disc" source clears both battery fields. The fields are disabled
            // while it is checked and enabled when it is not.
            if (radFromDisc.Checked == true)
            {
                textBoxBatterySN.Text = textBoxBatteryModel.Text = "";
            }

            System.Threading.Thread.Sleep(10);

            textBoxBatterySN.Enabled = textBoxBatteryModel.Enabled = !radFromDisc.Checked;
        }



        private void lblUnitVer_Click(object sender, EventArgs e)
        {
        }

        private void	button2_Click(object sender, EventArgs e)
		{
			StreamWriter sw;
			// Appends a fixed line to a text file on a network share, creating the file first if
			// it does not exist.
			FileInfo fi = new FileInfo( @"\\debughost.example\Users\Public\debug.txt" );
			if ( !fi.Exists )
			{
				sw = fi.CreateText();
			}
			else
			{
				sw = fi.AppendText();
			}
			string msg1 = "Hello\r\n";
			sw.Write( msg1 );
			// Closing the writer flushes the line to the file. An exception from Write would skip
			// this Close.
			sw.Close();
		}

		void	DebugMSG( string xmessage )
		{
		}
    }
}
