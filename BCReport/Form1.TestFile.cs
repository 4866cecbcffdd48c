/*
 * Builds a synthetic battery test file (.tdf) from values typed into the form and writes it to a
 * local test folder. The click handler encodes the settings into a 19-byte header record with a
 * running CRC16, and turns that record into a hex text line. It then generates rows of constant
 * voltage readings and joins everything into the shared sgiantDataRecord string. Last, it appends
 * fixed trailer lines, applies a CRC32 over the string and writes the file. The checkbox handler
 * keeps the label text that the click handler reads in step with the checkbox.
 */
using System;
using System.IO.Ports;

using System.Windows.Forms;
using System.Globalization;
using System.IO;


namespace BCReport
{
    public partial class Form1 : Form
    {
        private void btnCreateTesttdf_Click(object sender, EventArgs e)
        {
            string headerLine="";

            sunit_voltDataRecCount = "";
            sunit_data_record = "";

            sbatteryModel = textBoxCreateBattModel.Text;
            sbatterySN = textBoxCreateBattSN.Text;
            stestPerson = textBoxCreateTestPerson.Text;

            string stestDate = "20221125";

            int iTotal_count;

            //destination for TEST data files
            string testFileFolder = altRootFolderForData + "BC-test\\";         //created on local computer TEST

            //create file name based on battSN - date
            string fname = sbatterySN + "_" + stestDate + "_TEST.tdf";

            byte b24vFlag=24;
            // The flag comes from the checkbox label, not from Checked, so it depends on
            // chkBox24Vbatt_CheckedChanged having set the text.
            if (chkBox24Vbatt.Text == "24V Batt") b24vFlag = 24; else b24vFlag = 12;


            double test_volts = Convert.ToDouble(textCreateVolts.Text, CultureInfo.InvariantCulture);
            double test_amps = Convert.ToDouble(textCreateAmps.Text, CultureInfo.InvariantCulture);
            // The percentage is stored in tenths, so an entry of "5.5" becomes 55.
            ushort test_C1percent = (ushort)(Convert.ToDouble(textCreateC1percent.Text, CultureInfo.InvariantCulture) * 10);

            // The multiplication and division run in integer arithmetic before the result is
            // widened to double, so remainders are dropped. For 55, 3300/100 gives 33, and the
            // next line gives 3.3.
            double test_csec = (test_C1percent * 60) / 100;

            test_csec = test_csec / 10d;

            double test_epv = Convert.ToDouble(textBoxCreateEPV.Text, CultureInfo.InvariantCulture);



            // This is the number of voltage readings to generate. For 3.3 it is (int)13.2, which
            // is 13.
            iTotal_count = (int)(test_csec * 4d);


            if (radBC6000test.Checked)
            {
                // BC6000 uses the coarser scale, and the same choice sets the voltage and EPV
                // multipliers below.
                picADvoltsPerCount = 0.05; ampsResolution = 1;
            }
            else
            {
                picADvoltsPerCount = 0.01; ampsResolution = 0.1;
            }

            // The record is cleared here, so if no model radio button is checked, the file starts
            // with the "e001" line.
            sgiantDataRecord = "";

            sunit_voltDataRecCount = iTotal_count.ToString();

            int crc0 = 0xff;
            int crc1 = 0xff;
            ushort w16;


            Byte[] unitDataRecord = new Byte[19];
            int unitRecordIndex;







            // Byte 0 stays zero and is neither checksummed nor changed later.
            for (unitRecordIndex = 0; unitRecordIndex < 19; unitRecordIndex++)
                unitDataRecord[unitRecordIndex] = 0x00;



            // The CRC runs over bytes 3 to 17 in order. Byte 3 is fed as zero.
            crcc.crc16byte(ref crc0, ref crc1, unitDataRecord[3]);

            unitDataRecord[4] = 0x11;
            crcc.crc16byte(ref crc0, ref crc1, unitDataRecord[4]);

            unitDataRecord[5] = 0x12;
            crcc.crc16byte(ref crc0, ref crc1, unitDataRecord[5]);

            unitDataRecord[6] = 0x22;
            crcc.crc16byte(ref crc0, ref crc1, unitDataRecord[6]);

            unitDataRecord[7] = 0x10;
            crcc.crc16byte(ref crc0, ref crc1, unitDataRecord[7]);

            unitDataRecord[8] = 0x09;
            crcc.crc16byte(ref crc0, ref crc1, unitDataRecord[8]);


            unitDataRecord[9] = b24vFlag;
            crcc.crc16byte(ref crc0, ref crc1, unitDataRecord[9]);




            w16 = (ushort)(test_amps * 10); unitDataRecord[10] = (byte)(w16 >> 8); unitDataRecord[11] = (byte)(w16 & 0xff);
            // For each 16-bit field, the low byte is fed to the CRC before the high byte, although
            // the bytes are stored high byte first. Any reader that checks the CRC must use the
            // same order.
            crcc.crc16byte(ref crc0, ref crc1, unitDataRecord[11]);
            crcc.crc16byte(ref crc0, ref crc1, unitDataRecord[10]);


            w16 = test_C1percent;
            //store when big endian
            unitDataRecord[12] = (byte)(w16 >> 8); unitDataRecord[13] = (byte)(w16 & 0xff);
            crcc.crc16byte(ref crc0, ref crc1, unitDataRecord[13]);
            crcc.crc16byte(ref crc0, ref crc1, unitDataRecord[12]);

            w16 = (ushort)(test_csec * 10);
            unitDataRecord[14] = (byte)(w16 >> 8); unitDataRecord[15] = (byte)(w16 & 0xff);
            crcc.crc16byte(ref crc0, ref crc1, unitDataRecord[15]);
            crcc.crc16byte(ref crc0, ref crc1, unitDataRecord[14]);



            //test_epv
            if (radBC6000test.Checked)
            {
                // EPV counts use the same per-model scale as the readings: for example, 10.0 V
                // becomes 200 on BC6000 and 1000 otherwise.
                w16 = (ushort)(test_epv * 20);
            }
            else
            {
                w16 = (ushort)(test_epv * 100);
            }
            unitDataRecord[16] = (byte)(w16 >> 8); unitDataRecord[17] = (byte)(w16 & 0xff);
            crcc.crc16byte(ref crc0, ref crc1, unitDataRecord[17]);
            crcc.crc16byte(ref crc0, ref crc1, unitDataRecord[16]);


            // The finished CRC lands in bytes 1 and 2, with crc1 first. This only works because
            // all CRC updates come before these lines.
            unitDataRecord[1] = (byte)(crc1);
            unitDataRecord[2] = (byte)(crc0);


            // The trailing marker byte is set after the CRC and is not covered by it.
            unitDataRecord[18] = 0xff;







            //store data record

            unitRecordIndex = 85;    //0x55


            // The header line is a fixed prefix followed by the bytes as two-digit hex.
            headerLine = "123456" + "|";
            headerLine += misc.ByteTo2HexDigit(unitDataRecord[0]);
            headerLine += "," + misc.ByteTo2HexDigit(unitDataRecord[1]) + "," + misc.ByteTo2HexDigit(unitDataRecord[2]);  //little big endian 
            headerLine = headerLine + "," + misc.ByteTo2HexDigit(unitDataRecord[3]);
            headerLine = headerLine + "," + misc.ByteTo2HexDigit(unitDataRecord[4]);
            headerLine = headerLine + "," + misc.ByteTo2HexDigit(unitDataRecord[5]);
            headerLine = headerLine + "," + misc.ByteTo2HexDigit(unitDataRecord[6]);
            headerLine = headerLine + "," + misc.ByteTo2HexDigit(unitDataRecord[7]);
            headerLine = headerLine + "," + misc.ByteTo2HexDigit(unitDataRecord[8]);
            headerLine = headerLine + "," + misc.ByteTo2HexDigit(unitDataRecord[9]);
            headerLine = headerLine + "," + misc.ByteTo2HexDigit(unitDataRecord[10]);
            headerLine = headerLine + "," + misc.ByteTo2HexDigit(unitDataRecord[11]);
            headerLine = headerLine + "," + misc.ByteTo2HexDigit(unitDataRecord[12]);
            headerLine = headerLine + "," + misc.ByteTo2HexDigit(unitDataRecord[13]);
            headerLine = headerLine + "," + misc.ByteTo2HexDigit(unitDataRecord[14]);
            headerLine = headerLine + "," + misc.ByteTo2HexDigit(unitDataRecord[15]);
            headerLine = headerLine + "," + misc.ByteTo2HexDigit(unitDataRecord[16]);
            headerLine = headerLine + "," + misc.ByteTo2HexDigit(unitDataRecord[17]);
            headerLine = headerLine + "," + misc.ByteTo2HexDigit(unitDataRecord[18]);
            // Unlike the bytes before it, this value is written in decimal, so it appears as "85".
            headerLine = headerLine + "," + unitRecordIndex.ToString();   //0x55




            string tmp2 = "";
            string tmp;


            //create the Row divided data
            int jj = 0;
            int volts;
            // For 13 readings, this gives one row of 13 values followed by three -1 entries.
            while (jj < iTotal_count)
            {
                tmp = "";
                // Each row holds 16 comma-separated readings and ends with "\r\n\a" (BEL). The last
                // row is padded with -1 up to 16 fields. If iTotal_count is 0, no rows are
                // written.
                for (int k = 0; k < 16; k++)
                {
                    if (tmp.Length > 0) tmp = tmp + ",";

                    if (jj < iTotal_count)
                    {
                        jj = jj + 1;

                        if (radBC6000test.Checked)
                        {
                            // Every reading is the same constant voltage count. For example, 12.5
                            // V becomes 250 on BC6000 and 1250 otherwise.
                            volts = (int)(test_volts * 20d);
                        }
                        else
                        {
                            volts = (int)(test_volts * 100d);
                        }

                        tmp = tmp + volts.ToString();





                    }
                    else

                        tmp = tmp + "-1";
                }
                tmp = tmp + "\r\n" + "\a";
                tmp2 = tmp2 + tmp;
            }//while (jj < iTotal_count)




            sunit_data_record = tmp2;

            /////////////making data file in memory///

            if (radBC6000test.Checked)
                sgiantDataRecord = sCyviLiaBC6000FileTypeB + "|" + sbatterySN + "\r\n" + "\a" + headerLine + "\r\n" + "\a" + sunit_voltDataRecCount + "\r\n" + "\a" + sunit_data_record;
            if (radBC7000test.Checked)
                sgiantDataRecord = sCyviLiaBC7000FileTypeB + "|" + sbatterySN + "\r\n" + "\a" + headerLine + "\r\n" + "\a" + sunit_voltDataRecCount + "\r\n" + "\a" + sunit_data_record;
            if (radBC8000test.Checked)
                sgiantDataRecord = sCyviLiaBC8000FileTypeB + "|" + sbatterySN + "\r\n" + "\a" + headerLine + "\r\n" + "\a" + sunit_voltDataRecCount + "\r\n" + "\a" + sunit_data_record;
            




            sgextendedDischargeParams = "0,2,0,UsbGen003,0x0000,0x0000";
            // The extended parameter line is appended whatever model was chosen.
            sgiantDataRecord += "e001," + sgextendedDischargeParams + "\r\n" + "\a";

            //////////////  append version info  -------------------------------              //version info


            sunit_modelAndVersion = "BC-8000 V4.02-0516";


            sgiantDataRecord += "bcr001," + sunit_modelAndVersion + "\r\n" + "\a";



            ////append batt info

            sbatteryModel = textBoxCreateBattModel.Text;






            //-------------

            sgiantDataRecord += "==========20200405\r\n" + "\a";

            sgiantDataRecord += "f001,batteryModel," + sbatteryModel;
            sgiantDataRecord += ",testPerson," + stestPerson + "\r\n" + "\a";



            // The string is passed by reference so the checksum step can change it. It must stay
            // after the last append, or later text would not be covered.
            crc32.ChecksumOnString(ref sgiantDataRecord);



            ///////////////////making of data file


             if (!Directory.Exists(testFileFolder))
               Directory.CreateDirectory(testFileFolder);

            // The false argument overwrites any existing file with the same serial-number-based
            // name.
            StreamWriter s1a = new StreamWriter(testFileFolder + fname, false);       // /Append/Overwrite

            s1a.Write(sgiantDataRecord);
            // The file is closed explicitly. If Write throws, the writer is left open because no
            // using block is present.
            s1a.Close();
            s1a.Dispose();

        }

        private void chkBox24Vbatt_CheckedChanged(object sender, EventArgs e)
        {
            // Besides updating the label that the click handler reads for the 12/24 V flag, this
            // handler also resets the EPV box to a matching default, which overwrites any value
            // typed earlier.
            if (chkBox24Vbatt.Checked) { chkBox24Vbatt.Text = "24V Batt"; textBoxCreateEPV.Text = "20.0"; }
            else { chkBox24Vbatt.Text = "12V Batt"; textBoxCreateEPV.Text = "10.0"; }
        }

        protected override void Dispose(bool disposing)
        {
            // Designer-created components are released only on an explicit dispose, not from a
            // finalizer.
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }





    }


}
