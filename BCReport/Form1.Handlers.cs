/*
 * Collects text from a serial-connected unit and drives the form's buttons and labels around that
 * exchange. serialPort1_DataReceived appends each chunk to the shared serialRxstring and raises
 * serialBellTrig when a bell character arrives, and the WaitFor helpers poll those fields in 10 ms
 * sleeps. Under Mono, those waits call the handler themselves. Most button handlers only check
 * inputs and set a start flag or a chainState value, then return without touching the port. Label
 * and button updates go through helpers that re-run themselves on the UI thread, because the
 * serial handlers run on another thread.
 */
using System;
using System.IO.Ports;
using System.Linq;
using System.Threading;
using System.Windows.Forms;

namespace BCReport
{
    public partial class Form1 : Form
    {

        public delegate void Updatelabel7BellTrigCtrCallBack(string i);
        private void Updatelabel7BellTrigCtr(string xtext) 
        {
            // Called from the serial thread, the method wraps itself in a delegate and re-runs on
            // the UI thread through the blocking Invoke. The disposed check and the empty catch
            // keep a form that is closing from throwing back into the serial handler; the other
            // Update helpers below follow the same pattern.
            if (label7.InvokeRequired)
            {
                Updatelabel7BellTrigCtrCallBack tempDelegate = new Updatelabel7BellTrigCtrCallBack(Updatelabel7BellTrigCtr);
                try
                {
                    if(!this.IsDisposed)
                    {
                        this.Invoke(tempDelegate, new object[]{ xtext });
                    }
                }
                catch(Exception ex)
                {
                }
            }
           else
            {
                label7.Text = xtext;
            }
        }
        public delegate void Updatelabel8SerialErrorCtrCallBack(string i);
        private void Updatelabel8SerialError(string xtext)
        {
            if (label8.InvokeRequired)
            {
                Updatelabel8SerialErrorCtrCallBack tempDelegate = new Updatelabel8SerialErrorCtrCallBack(Updatelabel8SerialError);
                try
                {
                    if(!this.IsDisposed)
                    {
                        this.Invoke(tempDelegate, new object[] { xtext });
                    }
                }
                catch (Exception ex)
                {
                }
            }
            else
            {
                // Shows only the bare count, with no prefix, unlike the bell counter label.
                label8.Text = xtext;
            }
        }

        public delegate void Updatelabel16CallBack(string i);
        private void Updatelabel16(string xtext)
        {
            if (label6.InvokeRequired)
            {
                Updatelabel16CallBack tempDelegate = new Updatelabel16CallBack(Updatelabel16);
                try
                {
                    if(!this.IsDisposed)
                    {
                        this.Invoke(tempDelegate, new object[] { xtext });
                    }
                }
                catch (Exception ex)
                {
                }
            }
           else
            {
                label16.Text = xtext;
            }
        }
        public delegate void UpdateTestDataFieldsCallBack(string i);
        private void UpdateTestDataFields(string xtext)
        {
            if (label9.InvokeRequired)
            {
                UpdateTestDataFieldsCallBack tempDelegate = new UpdateTestDataFieldsCallBack(UpdateTestDataFields);
                try
                {
                    if(!this.IsDisposed)
                    {
                        this.Invoke(tempDelegate, new object[] { xtext });
                    }
                }
                catch (Exception ex)
                {
                }
            }
            else
            {
                label9.Text = xtext;
            }
        }
        public delegate void UpdateButtonEnablesCallBack(string i);
        private void UpdateButtonEnables(string xtext)
        {
            if (btnPrintReport.InvokeRequired)
            {
                 UpdateButtonEnablesCallBack tempDelegate = new UpdateButtonEnablesCallBack(UpdateButtonEnables);
                try
                {
                    if (!this.IsDisposed)
                    {
                        this.Invoke(tempDelegate, new object[] { xtext });
                    }
                }
                catch (Exception ex)
                {
                }
            }
            else
            {
                // Only these two strings do anything; any other text leaves the buttons unchanged.
                // Enabling print also locks the load controls, so a loaded report cannot be
                // replaced by starting a new load.
                if (xtext == "enablePrint") 
                {
                    btnPrintReport.Enabled = true;
                    btnLoadDataFrom.Enabled = false;
                    radFromAnalyzer.Enabled = false;
                    radFromDisc.Enabled = false;
                }
                if (xtext == "disablePrint")
                {
                    btnPrintReport.Enabled = false;
                }
            }
        }

        public delegate void UpdateModelImageCallBack(string i);
        private void UpdateModelImage(string xtext)
        {
            if (btnPrintReport.InvokeRequired)
            {
                UpdateModelImageCallBack tempDelegate = new UpdateModelImageCallBack(UpdateModelImage);
                try
                {
                    if (!this.IsDisposed)
                    {
                        this.Invoke(tempDelegate, new object[] { xtext });
                    }
                }
                catch (Exception ex)
                {
                }
            }
            else
            {
                // The first model name that tests true wins, checked in the order 6000, 7000,
                // 8000. pnlBC8000 is the panel that is shown, and it borrows the images already
                // set on the other two panels. If no name matches, the current image stays.
                if (MyStringExtensionsToTry.Contains(xtext, sCyviLiaBC6000ModelName))
                {
                    pnlBC8000.BackgroundImage = this.pnlBC6000.BackgroundImage;
                }
                else 
                if (MyStringExtensionsToTry.Contains(xtext, sCyviLiaBC7000ModelName))
                {
                    pnlBC8000.BackgroundImage = this.pnlBC7000.BackgroundImage;
                }
                else
                if (MyStringExtensionsToTry.Contains(xtext, sCyviLiaBC8000ModelName))
                {
                    pnlBC8000.BackgroundImage = Properties.Resources.BC8000;
                }
            }
        }
        private void SerialStringReceived(string text)
        {
        }
        private void serialPort1_DataReceived(object sender, SerialDataReceivedEventArgs e)
        {
            int lcounter, j;
            bool lnulldetected = false;

            // Runs on a serial thread-pool thread, so UI updates must go through the Invoke
            // helpers. serialRxstring keeps growing across calls until other code clears it.
            string tmpInstr = serialPort1.ReadExisting(); //Collect the data from the port  
             lcounter = tmpInstr.Length;
             j = 0;
            while (lcounter != 0)
            {
                // Null characters are dropped from the text and only recorded. A bell character is
                // not null, so it is appended like any other character.
                if (tmpInstr[j] != 0x0)
                {
                    serialRxstring += tmpInstr[j].ToString();
                }
                else
                {
                    lnulldetected = true;
                }
                
                lcounter--;
                j++;
             }

           // The bell is tested in this chunk only, so a response counts as finished when its bell
           // arrives in any chunk. Anything still queued after it is discarded. A "$" is appended
           // only when a null came in the same chunk as the bell.
           if (MyStringExtensionsToTry.Contains(tmpInstr, "\a"))
            {
                serialBellTrig = true;
                serialBellTrigCtr++;
                Updatelabel7BellTrigCtr("BellTrigCtr: " + serialBellTrigCtr.ToString());
                if(lnulldetected) serialRxstring += "$";
                serialPort1.DiscardInBuffer();
            }
        }

        /// <summary>
        /// Mono never raises DataReceived, so under Mono the waits below hand what has arrived to
        /// the same handler themselves.
        /// </summary>
        private void ReadSerialOnMono()
        {
            // The event args are passed as null, which this handler never reads.
            if (Type.GetType("Mono.Runtime") != null && serialPort1.IsOpen && serialPort1.BytesToRead > 0)
            {
                serialPort1_DataReceived(serialPort1, null);
            }
        }

        private void serialPort1_ErrorReceived(object sender, SerialErrorReceivedEventArgs e)
        {
            // This runs on the serial thread, so the counter goes to label8 through the
            // marshalling helper.
            serialErrorCtr++;
            Updatelabel8SerialError(serialErrorCtr.ToString());
        }

        private void WaitFor_serialBellTrig(int xX)
        {
            int i = 0;

            // Each unit of xX is 25 ticks of 10 ms, so about 250 ms. For example, xX = 4 gives 100
            // ticks, about one second. The flag is never cleared here, so if it is already true
            // the wait ends after the first tick.
            xX = xX * 25;

            while (i++ < xX)
            {
                Thread.Sleep(10);
                ReadSerialOnMono();
                if (serialBellTrig) break;
            }
        }
        private void WaitFor_serialLengthNotChangingTrig(int xX, bool xupdateProgBar)
        {
            int i = 0;
            int tmp;

            // The loop ends after xX ticks of 10 ms with no growth in serialRxstring when progress
            // is on, because each growth sets i back to 0. With progress off, i is never reset, so
            // the wait is a fixed xX ticks.
            while (i++ < xX)
            {
                Thread.Sleep(10);
                ReadSerialOnMono();
                if (prevSerialRxStringLength != serialRxstring.Length)
                {
                    prevSerialRxStringLength = serialRxstring.Length;
                    if (xupdateProgBar)
                    {
                        i = 0;
                        // Progress is half the ratio of received characters to
                        // ddrDataTotalEEPROMbytes. For example, 2000 characters of a 4000-byte
                        // total gives 0.5 × 50 = 25. The cap of 100 is reached only at twice the
                        // total.
                        tmp = (int)(((double)serialRxstring.Length / (double)ddrDataTotalEEPROMbytes) * 50.0);
                        if (tmp > 100) tmp = 100;
                       UpdateProgress1(tmp);
                   }
                }
            }
        }

        private void button1Discover_Click(object sender, EventArgs e)
        {
            // The busy flag and the disabled button stop repeat clicks from queuing a second
            // discovery.
            if (button1Discover_Click_busy) return;
            button1Discover.Enabled = false;
            button1Discover_Click_busy = true;
            startDiscoverLIN2412U = true;
        }

        private void btn_getrecords_Click(object sender, EventArgs e)
        {
            startGetRecords = true;
            
        }

        private void btnSetDateTime_Click(object sender, EventArgs e)
        {
            btnSetDateTime2_Click(sender, e);
        }

        private void btnSetDateTime2_Click(object sender, EventArgs e)
        {
            // A nonzero chainState means a sequence is already running. A click then is ignored
            // instead of jumping into the middle of that sequence.
            if (chainState != 0)
            {
                return;
            }
            chainState = 2000;
        }

        private void btnGetDateTime_Click(object sender, EventArgs e)
        {
            startGetDateTime = true;
        }

        private void button4GetDateTime_Click(object sender, EventArgs e)
        {
            btnGetDateTime_Click(sender, e);
        }

        private void btnGetData_Click(object sender, EventArgs e)
        {
            startGetNumberDataLogRecs = true;
        }

        private void btnSetSerialNumber_Click(object sender, EventArgs e)
        {
            // The field only has to contain the code, so extra text around it still passes.
            if (!MyStringExtensionsToTry.Contains(textBoxPasswordSNchange.Text, "6071"))
            {
                MessageBox.Show("Must enter password to change serial number");
                return;
            }
            // Length is checked before content. "123" is refused even though "000123" would pass.
            if (textBoxSetSN.Text.Length != 6)
            {
                MessageBox.Show("Must enter 6 characters Example: 000123" );
                return;
            }
            if (MyStringExtensionsToTry.Contains(textBoxSetSN.Text, "|"))
            {
                MessageBox.Show("Must contains numbers or letters only.");
                return;
            }
            sSetSerialNumber = textBoxSetSN.Text;
            startSetSerialNumber = true;

        }

        private void btnSetSeikoCal_Click(object sender, EventArgs e)
        {
            double xtmp2;
            // Empty or non-numeric input reads as 0, so it is refused as out of range below. The
            // invariant culture makes "." the only decimal separator whatever the PC locale.
            double.TryParse(textBoxSeikoPeriod.Text, System.Globalization.NumberStyles.Float | System.Globalization.NumberStyles.AllowThousands, System.Globalization.CultureInfo.InvariantCulture, out double xtmp);
            // Below 1 s the value is stored as 128 minus the rounded count, and above 1 s as the
            // count itself. For example, 0.9999 gives 0.0001 / (0.9999 × 0.000003052) ≈ 32.8,
            // which rounds to 33, and 128 − 33 = 95 = "5F". Likewise 1.0001 gives about 32.8,
            // which rounds to 33 = "21".
            int itmp = 0;
            if (xtmp < 0.999805)
            {
                System.Windows.Forms.MessageBox.Show("Input must be between 0.999805 to 1.000192 seconds.  Check your measurement setup");
                // For out-of-range input, the code falls through with "00", which is shown in
                // label17 and still sent when startSetSeikoCal is set.
                sseikoCal = "00";
            }
            else
            if (xtmp > 1.000192)
            {
                System.Windows.Forms.MessageBox.Show("Input must be between 0.999805 to 1.000192 seconds.  Check your measurement setup");
                sseikoCal = "00";
            }
            else
            if (xtmp == 1.0)
            {
                itmp = 0;
                sseikoCal = itmp.ToString("X2");
            }
            else
            if (xtmp < 1.0)
            {
                xtmp2 = xtmp;
                xtmp = (1.0 - xtmp2) / (xtmp2 * 0.000003052);
                // Convert.ToInt32 rounds to the nearest integer, and exact halves go to the even
                // neighbour. At the lower limit, 0.999805 gives about 63.9, which rounds to 64 and
                // is stored as "40".
                itmp = System.Convert.ToInt32(xtmp);
                if (itmp > 127)
                {
                    System.Windows.Forms.MessageBox.Show("Error < -127"); return;
                }
                itmp = 128 - itmp;
                sseikoCal = itmp.ToString("X2");
            }
            else
            {
                xtmp2 = xtmp;
                xtmp = (xtmp2 - 1.0) / (xtmp2 * 0.000003052);
                // At the upper limit, 1.000192 gives about 62.9, which rounds to 63 = "3F".
                itmp = System.Convert.ToInt32(xtmp);
                if (itmp > 127)
                {
                    System.Windows.Forms.MessageBox.Show("Error > 127"); return;
                }
                sseikoCal = itmp.ToString("X2");
            }
            label17.Text = sseikoCal;

            startSetSeikoCal = true;
        }

        private void btnGetSeikoCal_Click(object sender, EventArgs e)
        {
            startGetSeikoCal = true;
        }

        private void btnSetClockCalibration_Click(object sender, EventArgs e)
        {
            // This copies the measured period into the Seiko field, so both buttons go through the
            // same range check and conversion.
            textBoxSeikoPeriod.Text = txtBoxMeasuredPeriod.Text;
            btnSetSeikoCal_Click(sender, e);
        }

        private void btnGetClockCalibration_Click(object sender, EventArgs e)
        {
            btnGetSeikoCal_Click(sender, e);
        }

        private void btn_cancel_Click(object sender, EventArgs e)
        {
            cancel_flag = true;
        }

        private void btn_comkey_Click(object sender, EventArgs e)
        {
            startGetRecords= true;
        }
                
        private void button3Discover_Click(object sender, EventArgs e)
        {
            startDiscoverLIN2412U = true;
            // Setting chainState to 0 drops any running sequence, so discovery can start even
            // while another chain is active.
            chainState = 0;
        }

        private void btnSetSN2_Click(object sender, EventArgs e)
        {
            // The second serial number box goes through the same password, length and character
            // checks as the first.
            textBoxSetSN.Text =  textBoxSN2.Text;
            btnSetSerialNumber_Click(sender, e);
        }

        private void button5GetSN_Click(object sender, EventArgs e)
        {
            startGetRecords = true;
        }

        private void btnLoadDataFrom_Click(object sender, EventArgs e)
        {
            // The flag is cleared before either source is chosen, so the next load parses its
            // record again.
            parseDataRecordAlreadyDone = false;

            if (radFromDisc.Checked)
            {
                btnLoadFile_Click(sender, e);
                return;
            }
            // With neither radio button checked, the click does nothing.
            if (!radFromAnalyzer.Checked)
            {
                return;
            }
            if (chainState != 0)
            {
                return;
            }
            if (!connectedToUnit)
            {
                MessageBox.Show("Press the Connect button first.");
                return;
            }
            string tmptxt = textBoxBatterySN.Text;
            int ctr = 0;
            bool tmpok = false;
            // The serial number needs at least one character that is not a space. Both "" and "
            // " are refused, while " 12" passes and is stored with its leading space.
            if (textBoxBatterySN.Text.Length == 0) tmpok = false;
            else
            while (ctr < textBoxBatterySN.Text.Length)
            {
                if (textBoxBatterySN.Text[ctr] != ' ')
                {
                    tmpok = true;
                    break;
                }
                ctr++;
            }

           if(tmpok)
            {
                sbatterySN = textBoxBatterySN.Text;
                sbatteryModel = textBoxBatteryModel.Text;

                // With the DDR box ticked, the load goes through the DDR request and skips chain
                // step 100.
                if (cbDDRreport.Checked)
                {
                    btnDDR_Rquestion_Click(sender, e);
                }
                else
                {
                    chainState = 100;
                }
            }
            else
            {
                MessageBox.Show("Enter a Battery Serial Number before proceeding.");
            }
        }
        private void btnExit_Click(object sender, EventArgs e)
        {
            this.Close();
        }

        private void btnDDR_Rquestion_Click(object sender, EventArgs e)
        {
            // textBox1 is cleared before the request flag is set, so it only shows output from the
            // new DDR request.
            textBox1.Clear();
            startGetDDRdata = true;
        }

        private string Convert_unit_testamps_100mA_toString()
        {
            double amps;
            string s = string.Empty;

            // The stored value counts in 100 mA steps, so dividing by 10 gives amps. The raw count
            // is kept when ampsResolution is neither 0.1 nor 1.
            amps = unit_testamps_100mA;
            amps = amps / 10.0;

            s = unit_testamps_100mA.ToString();

            // For example, a count of 123 gives " 12.3" at 0.1 resolution. At resolution 1 it
            // gives " 12", because the "0" format rounds 12.3 to 12.
            if (ampsResolution == 0.1) s = amps.ToString(" 0.0");

            if (ampsResolution == 1) s = amps.ToString(" 0");

            return s;
        }

    }
}
