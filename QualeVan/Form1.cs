/*
 * Turns error codes typed in by the user into a text report for the chosen product model. Choosing
 * a model shows or hides the pair of hex entry boxes, sets unitHasCharger and clears the entries.
 * The DECODE click then checks that a firmware version was entered and writes a header. It parses
 * the decimal code and the two hex codes, with 0 for anything that fails to parse. Next it runs
 * the common code table, the extra table for BC-7000 and up, and the hex bit decoding for BC-8000
 * and BC-9000. The decoders share _3digitCodeDecodedOK, which is reset before each decode, so the
 * later steps know whether an earlier table already matched.
 */
using System;
using System.Windows.Forms;

namespace QualeVan
{
    public partial class Form1 : Form
    {
        /// <summary>
        /// Parsed as decimal on each DECODE click; set to 0 when the box is empty or not a number,
        /// and 0 matches no table entry.
        /// </summary>
        private int _3digitErrorCode;
        /// <summary>
        /// Parsed as base 16, so an entry of "0014" gives 0x14 = 20, which has both the FAULT (0x4)
        /// and OVERTEMP (0x10) bits set.
        /// </summary>
        private int _4digitHexErrorCodeLeft;
        private int _4digitHexErrorCodeRight;
        /// <summary>
        /// Single-bit masks for the left hex field, each tested with a bitwise AND, so one code can
        /// report several conditions.
        /// </summary>
        int MBCHGSTAT1_CODEPROTECTERROR = 0x1;
        int MBCHGSTAT1_MAINDCON = 0x2;
        int MBCHGSTAT1_FAULT = 0x4;
        int MBCHGSTAT1_LOAMP_OVERTEMP = 0x8;
        int MBCHGSTAT1_OVERTEMP = 0x10;
        int MBCHGSTAT1_OPENTHERMISTOR = 0x20;
        int MBCHGSTAT1_RELAYFAULT = 0x40;
        int MBCHGSTAT1_ERRORAMP = 0x80;
        int MBCHGSTAT1_LOAMPUNREG = 0x100;
        int MBCHGSTAT1_REVERSEBAT = 0x200;
        int MBCHGSTAT1_PSOVERVOLTAGE = 0x400;
        int MBCHGSTAT1_PSCAPACITOR_OVERVOLT = 0x800;
        int MBCHGSTAT1_PSA_DIDNTSTART = 0x1000;
        int MBCHGSTAT1_PSB_DIDNTSTART = 0x2000;
        int MBCHGSTAT1_PSC_DIDNTSTART = 0x4000;
        /// <summary>
        /// Masks for the right hex field, which is tested separately from the left field's FAULT
        /// bit.
        /// </summary>
        int MBSTAT2_LOAMP_MODE_NOLOAMPRLY = 0x1;
        int MBSTAT2_BATTV_GREATERTHAN_CHARGEV = 0x2;
        int MBSTAT2_OVERCURRENTFAULT = 0x4;
        int MBSTAT2_SHORTCIRCUIT = 0x8;

        int _3digitErrorCode_entryError = 0;
        int _4digitHexErrorCodeLeft_entryError = 0;
        int _4digitHexErrorCodeRight_entryError = 0;
        /// <summary>
        /// 1 only while BC-8000 or BC-9000 is selected; it chooses the wording for code 200. It
        /// starts at 0 to match BC-5000, which is checked in the designer before its handler is
        /// attached.
        /// </summary>
        int unitHasCharger = 0;

        /// <summary>
        /// Set to 1 by whichever table recognises the code; reset at the start of each decode and
        /// on Clear.
        /// </summary>
        int _3digitCodeDecodedOK = 0;

        public Form1()
        {
            InitializeComponent();
            // Both scroll bars are needed because the designer turns word wrap off, so long lines
            // would otherwise be cut off.
            textBoxResults.ScrollBars = ScrollBars.Both;
        }

        private void button1_Click(object sender, EventArgs e)
        {
            // Cleared first so that each click replaces the previous report instead of adding to
            // it.
            textBoxResults.Clear();
            _3digitCodeDecodedOK = 0;
            // The firmware version is required; returning here leaves the results box empty.
            if(textBoxFirmwareVersion.Text.Length == 0)
            {
                MessageBox.Show("Enter the unit's firmware version.", "Error", MessageBoxButtons.OK, MessageBoxIcon.Asterisk);
                return;
            }
            // Text is the form's title bar string, so the report records that title.
            textBoxResults.Text += "Report created by: " + Text + "\r\n";
            if (radBC5000.Checked)
                textBoxResults.Text += "Model: BC5000\r\n";
            if (radBC6000.Checked)
                textBoxResults.Text += "Model: BC6000\r\n";
            if (radBC7000.Checked)
                textBoxResults.Text += "Model: BC7000\r\n";
            if (radBC8000.Checked)
                textBoxResults.Text += "Model: BC8000\r\n";
            if (radBC9000.Checked)
                textBoxResults.Text += "Model: BC9000\r\n";
            textBoxResults.Text += "Firmware Version: " + textBoxFirmwareVersion.Text + "\r\n";
            textBoxResults.Text += "\r\n";
            // Convert.ToInt32 throws on empty text, non-digits or values beyond int range; the
            // catch turns all of these into 0.
            try
            {
                _3digitErrorCode = Convert.ToInt32(_3digitErrorCodeTextBox.Text);
            }
            catch
            {
                _3digitErrorCode = 0;
            }
            
           try
            {
                 // With base 16, an entry such as "FFFF" gives 65535.
                 _4digitHexErrorCodeLeft = Convert.ToInt32(_4digitHexErrorCodeLeftTextBox.Text, 16);
            }
           catch 
           {
                _4digitHexErrorCodeLeft = 0;
            }
         
           try
            {
                _4digitHexErrorCodeRight = Convert.ToInt32(_4digitHexErrorCodeRightTextBox.Text, 16);
            }
           catch
           {
                _4digitHexErrorCodeRight = 0;
           }

            // Only a nonzero code is echoed, so an entry of "0" or "abc" is left out of the
            // header.
            if(_3digitErrorCode != 0)
               textBoxResults.Text += "3 digit code:       " + _3digitErrorCodeTextBox.Text + "\r\n";
            // The raw hex text is echoed as typed, even if it failed to parse.
            if(radBC8000.Checked || radBC9000.Checked)
            {
                textBoxResults.Text += "4 digit code Left:  " + _4digitHexErrorCodeLeftTextBox.Text + "\r\n";
                textBoxResults.Text += "4 digit code Right: " + _4digitHexErrorCodeRightTextBox.Text + "\r\n";
            }
            textBoxResults.Text += "\r\n";

            if (radBC5000.Checked == true || radBC6000.Checked == true || radBC7000.Checked == true || radBC8000.Checked == true || radBC9000.Checked == true)
            {
                DecodeCommon3digitCodes();
            }
    
            // The extra table runs after the common one, so it must skip codes the common table
            // already matched.
            if (radBC7000.Checked == true || radBC8000.Checked == true || radBC9000.Checked == true)
            {
                DecodeCommon3digitCodesExtraA();
            }
        
            // This checks the raw text, not the parsed value: "123" parses but matches no case,
            // and "abc" becomes 0, so both print the message, while an empty box prints nothing.
            if (_3digitErrorCodeTextBox.TextLength > 0)
                if (_3digitCodeDecodedOK == 0)
                    textBoxResults.Text += "Can't determine meaning of 3 digit error code.\r\n";

            // Only charger models decode the hex fields; for the other models the hex boxes are
            // hidden and ignored.
            if(radBC8000.Checked)
            {
                DecodeBC8000_ChargerHexCodes();
            }
            if(radBC9000.Checked)
            {
                DecodeBC9000_ChargerHexCodes();
            }
        }

        /// <summary>
        /// Clears the code entries and the report but keeps the firmware version and the selected
        /// model.
        /// </summary>
        private void btnClear_Click(object sender, EventArgs e)
        {
            _3digitErrorCodeTextBox.Text = "";
            _4digitHexErrorCodeLeftTextBox.Text = "";
            _4digitHexErrorCodeRightTextBox.Text = "";
            _3digitCodeDecodedOK = 0;
            textBoxResults.Clear();
        }

        /// <summary>
        /// Maps the parsed code to one report line and sets the flag; codes with no case leave the
        /// flag at 0.
        /// </summary>
        private void DecodeCommon3digitCodes()
        {
            switch (_3digitErrorCode)
            {
                case 1:
                    textBoxResults.Text += "ERRCODE_CONTACTORSTUCKON, CONTACTOR STUCK ON\r\n";
                    _3digitCodeDecodedOK = 1;
                    break;
                case 2:
                    textBoxResults.Text += "ERRCODE_MAXVOLTAGEEXCEEDED, MAX VOLTAGE EXCEEDED\r\n";
                    _3digitCodeDecodedOK = 1;
                    break;
               case 100:
                    textBoxResults.Text += "ERRCODE_LOADCODEERROR, Can't regulate load current\r\n";
                    _3digitCodeDecodedOK = 1;
                    break;
                case 110:
                    textBoxResults.Text += "ERRCODE_OPENTHERMISTER, OPEN THERMISTER\r\n";
                    _3digitCodeDecodedOK = 1;
                    break;
                case 900:
                    textBoxResults.Text += "ERRCODE_MODELVERSION_ASCII, MODEL VERSION ASCII or DISPLAY IS NOT COMMUNICATING WITH OTHER BOARD(S)\r\n";
                    _3digitCodeDecodedOK = 1;
                    break;
                // The flag is set before the branch, so both wordings count as decoded.
                case 200:
                    _3digitCodeDecodedOK = 1;
                        if (unitHasCharger == 1)
                            textBoxResults.Text += "ERRCODE_MBSLAVERESPTIMEOUT, LOAD AND OR CHARGER BOARD IS NOT RESPONDING\r\n";
                        else
                            textBoxResults.Text += "ERRCODE_MBSLAVERESPTIMEOUT, LOAD BOARD IS NOT RESPONDING\r\n";
                    break;
                case 999:
                    textBoxResults.Text += "ERRCODE_999\r\n";
                    _3digitCodeDecodedOK = 1;
                    break;

                default:
                    break;
            }
        }

        /// <summary>
        /// The early return stops a second table from adding a line for a code that is already
        /// explained.
        /// </summary>
        private void DecodeCommon3digitCodesExtraA()
        {
            if (_3digitCodeDecodedOK != 0)
                return;
            switch (_3digitErrorCode)
            {
                case 901:
                    textBoxResults.Text += "ERRCODE_SNNOTSET\r\n";
                    _3digitCodeDecodedOK = 1;
                    break;
                case 500:
                    textBoxResults.Text += "ERRCOCAL_VOLTS_AT_CONNECTOR_ERR\r\n";
                    _3digitCodeDecodedOK = 1;
                    break;

                default:
                    break;
            }
        }
        /// <summary>
        /// Left-field bits are reported only when the FAULT bit 0x4 is set: 0x0010 alone prints
        /// nothing, while 0x0014 prints the over temperature line. The MAINDCON and FAULT bits
        /// never print a line of their own.
        /// </summary>
        private void DecodeBC8000_ChargerHexCodes()
        {
            if ((_4digitHexErrorCodeLeft & MBCHGSTAT1_FAULT) != 0)
            {
                if ((_4digitHexErrorCodeLeft & MBCHGSTAT1_CODEPROTECTERROR) != 0)
                    textBoxResults.Text += "MBCHGSTAT1_CODEPROTECTERROR, CHARGER CODE PROTECTERROR\r\n";
                if ((_4digitHexErrorCodeLeft & MBCHGSTAT1_LOAMP_OVERTEMP) != 0)
                    textBoxResults.Text += "MBCHGSTAT1_LOAMP_OVERTEMP, CHARGER LOW AMP REGULATOR OVER TEMPERATURE\r\n";
                if ((_4digitHexErrorCodeLeft & MBCHGSTAT1_OVERTEMP) != 0)
                    textBoxResults.Text += "MBCHGSTAT1_OVERTEMP, CHARGER BOARD OVER TEMPERATURE\r\n";
                if ((_4digitHexErrorCodeLeft & MBCHGSTAT1_OPENTHERMISTOR) != 0)
                    textBoxResults.Text += "MBCHGSTAT1_OPENTHERMISTOR, CHARGER OPEN THERMISTOR\r\n";
                if ((_4digitHexErrorCodeLeft & MBCHGSTAT1_RELAYFAULT) != 0)
                    textBoxResults.Text += "MBCHGSTAT1_RELAYFAULT, CHARGER RELAY FAULT\r\n";
                if ((_4digitHexErrorCodeLeft & MBCHGSTAT1_ERRORAMP) != 0)
                    textBoxResults.Text += "MBCHGSTAT1_ERRORAMP, CHARGER ERROR AMP CAN'T REGULATE\r\n";
                if ((_4digitHexErrorCodeLeft & MBCHGSTAT1_LOAMPUNREG) != 0)
                    textBoxResults.Text += "MBCHGSTAT1_LOAMPUNREG, CHARGER LOW AMPS CAN'T REGULATE\r\n";
                if ((_4digitHexErrorCodeLeft & MBCHGSTAT1_REVERSEBAT) != 0)
                    textBoxResults.Text += "MBCHGSTAT1_REVERSEBAT, CHARGER REVERSE BATTERY POLARITY\r\n";
                if ((_4digitHexErrorCodeLeft & MBCHGSTAT1_PSOVERVOLTAGE) != 0)
                    textBoxResults.Text += "MBCHGSTAT1_PSOVERVOLTAGE, CHARGER OVER VOLTAGE\r\n";
                if ((_4digitHexErrorCodeLeft & MBCHGSTAT1_PSCAPACITOR_OVERVOLT) != 0)
                    textBoxResults.Text += "MBCHGSTAT1_PSCAPACITOR_OVERVOLT, CHARGER CAPACITOR OVER VOLTAGE\r\n";
                if ((_4digitHexErrorCodeLeft & MBCHGSTAT1_PSA_DIDNTSTART) != 0)
                    textBoxResults.Text += "MBCHGSTAT1_PSA_DIDNTSTART, CHARGER PSA DIDN'T START OR IS NOT READY\r\n";
                if ((_4digitHexErrorCodeLeft & MBCHGSTAT1_PSB_DIDNTSTART) != 0)
                    textBoxResults.Text += "MBCHGSTAT1_PSB_DIDNTSTART, CHARGER PSB DIDN'T START OR IS NOT READY\r\n";
                if ((_4digitHexErrorCodeLeft & MBCHGSTAT1_PSC_DIDNTSTART) != 0)
                    textBoxResults.Text += "MBCHGSTAT1_PSC_DIDNTSTART, CHARGER PSC DIDN'T START OR IS NOT READY\r\n";
            }
            // Right-field bits are checked whatever the left field holds; 0x000C prints both the
            // over current and the short circuit lines.
            if ((_4digitHexErrorCodeRight & MBSTAT2_LOAMP_MODE_NOLOAMPRLY) != 0)
                textBoxResults.Text += "MBSTAT2_LOAMP_MODE_NOLOAMPRLY, CHARGER NO LOW AMP RELAY\r\n";
            if ((_4digitHexErrorCodeRight & MBSTAT2_BATTV_GREATERTHAN_CHARGEV) != 0)
                textBoxResults.Text += "MBSTAT2_BATTV_GREATERTHAN_CHARGEV, BATTERY VOLTAGE IS GREATER THAN CHARGER VOLTAGE\r\n";
            if ((_4digitHexErrorCodeRight & MBSTAT2_OVERCURRENTFAULT) != 0)
                textBoxResults.Text += "MBSTAT2_OVERCURRENTFAULT, CHARGER OVER CURRENT FAULT\r\n";
            if ((_4digitHexErrorCodeRight & MBSTAT2_SHORTCIRCUIT) != 0)
                textBoxResults.Text += "MBSTAT2_SHORTCIRCUIT, CHARGER DETECTED SHORT CIRCUIT\r\n";
         }

        /// <summary>
        /// BC-9000 codes are decoded with the BC-8000 bit layout.
        /// </summary>
        private void DecodeBC9000_ChargerHexCodes()
        {
            DecodeBC8000_ChargerHexCodes();
        }

        /// <summary>
        /// Runs whenever this button's Checked state changes; it sets the panel and charger flag
        /// and clears the entries and report.
        /// </summary>
        private void radBC5000_CheckedChanged(object sender, EventArgs e)
        {
            panelDual4Digits.Visible = false;
            unitHasCharger = 0;
            btnClear_Click(sender, e);
        }

        private void radBC6000_CheckedChanged(object sender, EventArgs e)
        {
            panelDual4Digits.Visible = false;
            unitHasCharger = 0;
            btnClear_Click(sender, e);
        }

        private void radBC7000_CheckedChanged(object sender, EventArgs e)
        {
            panelDual4Digits.Visible = false;
            unitHasCharger = 0;
            btnClear_Click(sender, e);
        }

        /// <summary>
        /// Charger models show the left and right hex boxes and use the charger wording for code
        /// 200.
        /// </summary>
        private void radBC8000_CheckedChanged(object sender, EventArgs e)
        {
            panelDual4Digits.Visible = true;
            unitHasCharger = 1;
            btnClear_Click(sender, e);
        }

        private void radBC9000_CheckedChanged(object sender, EventArgs e)
        {
            panelDual4Digits.Visible = true;
            unitHasCharger = 1;
            btnClear_Click(sender, e);
        }

        /// <summary>
        /// Selecting all the text first makes Copy place the whole report on the clipboard, not
        /// just the current selection.
        /// </summary>
        private void button2_Click(object sender, EventArgs e)
        {
            textBoxResults.SelectAll();
            textBoxResults.Copy();
        }
    }
}
