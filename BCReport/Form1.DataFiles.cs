/*
 * Loads saved tdf test files, decodes their header record and voltage log into the form's fields,
 * and writes a CSV copy; it also turns deep-discharge-recovery replies into a CSV. A file chosen
 * in btnLoadFile_Click goes to LoadAndParseFile, which first calls
 * LoadAndParse_tdfFile_CreateCSVfile to read the tag section, check the checksum, read the e001
 * and bcr001 records and write the CSV. LoadAndParseFile then parses the header again through
 * ParseDataRecord and the data lines through Convert_strdataArrayTovoltageDataPoints_RAW. All
 * results pass through shared Form1 fields and the static OPERMODE values, so each step relies on
 * the earlier ones having filled them. Parse_DDR_hexascii must succeed before Create_DDR_CSV_file,
 * which reads its arrays and file name.
 */
using System;
using System.IO;
using System.IO.Ports;
using System.Windows.Forms;
using System.Linq;
using System.Drawing.Drawing2D;
using System.Drawing.Printing;
using BCReport.Properties;

namespace BCReport
{
	public partial class Form1 : System.Windows.Forms.Form
	{
		/// <summary>
		/// gDebugStr1 and gDebugInt1 keep the latest input text and caller number seen by the
		/// parsers, and are overwritten as parsing moves along.
		/// </summary>
		private static string gDebugStr1 = string.Empty;

		private static int gDebugInt1;

		/// <summary>
		/// Holds the fifth comma field of the e001 record and is cleared, with the two raw record
		/// strings below, at the start of each tdf load.
		/// </summary>
		private static string usbDataVersionGeneration = string.Empty;

		/// <summary>
		/// Holds the whole BEL-delimited field that contained "e001", as read, and stays empty when
		/// the file has none.
		/// </summary>
		private static string usb_e001_string = string.Empty;

		private static string usb_bcr001_string = string.Empty;

		/// <summary>
		/// Starting folder for the open-file dialog, which restores the working folder afterwards
		/// because RestoreDirectory is set.
		/// </summary>
		private static string rootFolderName = @"c:\Torrinex\";

		/// <summary>
		/// Set only when the user confirms a file in the dialog.
		/// </summary>
		private static string loadedFileName = string.Empty;

		/// <summary>
		/// Mode numbers that operatorMode is compared with. They are static and reassigned on every
		/// tdf load, shifted up by one when USB_Gen003_or_greater() returns true, so these initial
		/// values hold only until the first load.
		/// </summary>
		private static int OPERMODE_CONFIGURE = 0;

		private static int OPERMODE_CAPACITY = 1;

		private static int OPERMODE_DISCHARGE = 2;

		private static int OPERMODE_CHARGE = 3;

		private static int OPERMODE_POWERSUPPLY = 4;

		/// <summary>
		/// DDR mode number, which stays 0 unless a newer-generation file is loaded and sets it to
		/// 6.
		/// </summary>
		private static int OPERMODE_DDR;

		/// <summary>
		/// An A-type file carries its header record as one pipe field after the battery serial,
		/// while the B types carry it inline and each selects a model name below.
		/// </summary>
		private static string sCyviLiaBC6000FileTypeA = "BC6000A";

		private static string sCyviLiaBC6000FileTypeB = "BC6000B";

		private static string sCyviLiaBC7000FileTypeB = "BC7000B";

		private static string sCyviLiaBC8000FileTypeB = "BC8000B";

		/// <summary>
		/// Model names that ParseDataRecord uses to pick volts per count and amps resolution, and
		/// that the CSV writer uses to pick the voltage divisor: 20 for the first model, 100 for
		/// the others.
		/// </summary>
		private static string sCyviLiaBC6000ModelName = "BC-6000";

		private static string sCyviLiaBC7000ModelName = "BC-7000";

		private static string sCyviLiaBC8000ModelName = "BC-8000";

		/// <summary>
		/// Trace text shown on label25. Each ParseDataRecord call appends its caller number, and
		/// each pipe-form type "00" record appends CHKOK or CHKERR.
		/// </summary>
		private static string debugStr1 = string.Empty;

		/// <summary>
		/// Decodes one header record into the unit_* fields and returns false only when an old-form
		/// record fails its check code. If the first field contains "|", it is serial|record type
		/// and only type "00" is decoded; otherwise the record is the old form, which begins with
		/// the serial itself. Each value is two hex characters read by AsciiHextoByte and fed in a
		/// fixed order to a CRC-16, with the low byte of a 16-bit value before the high byte.
		/// xupdate receives a comma line of cookie, flags, date, time, volts, amps and capacity.
		/// </summary>
		private bool ParseDataRecord(string xmodelNumber, string xs1, ref string xupdate, int xwho)
		{
			string field = string.Empty;
			// Both CRC halves start at 255, a 0xFFFF seed, and the check code itself is never fed
			// into the CRC.
			int crcLow = 255;
			int crcHigh = 255;
			// Each decoded field is zeroed first, so a short or unrecognised record does not keep
			// values from the previous file.
			unit_flags = 0;
			unit_month = 0;
			unit_date = 0;
			unit_year = 0;
			unit_hour = 0;
			unit_minute = 0;
			unit_testvolt = 0;
			unit_testamps_100mA = 0;
			unit_C1percent = 0;
			unit_checkcode = 0;
			unit_tenthsMins = 0;
			unit_EPV = 0.0;
			debugStr1 += xwho;
			debugStr1 += " ";
			label25.Text = "debugStr1 " + debugStr1;
			gDebugInt1 = xwho;
			gDebugStr1 = xs1;
			misc.ExtractNextArg(ref xs1, ref field);
			// The default separator splits off the leading field, and a pipe inside that field
			// marks the newer form.
			if (MyStringExtensionsToTry.Contains(field, "|"))
			{
				misc.ExtractNextArg(ref field, ref str_unit_SN, "|");
				Updatelabel16(str_unit_SN);
				misc.ExtractNextArg(ref field, ref str_rectype, "|");
				// Scaling is set only for known model names; any other model keeps the previous
				// picADvoltsPerCount and ampsResolution.
				if (xmodelNumber == sCyviLiaBC6000ModelName)
				{
					picADvoltsPerCount = 0.05;
					ampsResolution = 1.0;
				}
				if (xmodelNumber == sCyviLiaBC7000ModelName || xmodelNumber == sCyviLiaBC8000ModelName)
				{
					picADvoltsPerCount = 0.01;
					ampsResolution = 0.1;
				}
				gDebugStr1 = xs1;
				if (str_rectype == "00")
				{
					// Only the text up to the next pipe is parsed. Because xs1 is a string
					// parameter, the caller's variable still holds the record afterwards.
					misc.ExtractNextArg(ref xs1, ref field, "|");
					xs1 = field;
					misc.ExtractNextArg(ref xs1, ref field);
					// The check code comes first, high byte then low, so "12" then "34" gives
					// 0x1234.
					int hiByte = misc.AsciiHextoByte(field, 0);
					misc.ExtractNextArg(ref xs1, ref field);
					unit_checkcode = misc.AsciiHextoByte(field);
					unit_checkcode |= hiByte << 8;
					misc.ExtractNextArg(ref xs1, ref field);
					unit_flags = misc.AsciiHextoByte(field);
					// Changing the order of the crc16byte calls changes the computed code, and
					// records that match now would then report CHKERR.
					crcc.crc16byte(ref crcLow, ref crcHigh, unit_flags);
					misc.ExtractNextArg(ref xs1, ref str_unit_testmonth);
					unit_month = misc.AsciiHextoByte(str_unit_testmonth);
					crcc.crc16byte(ref crcLow, ref crcHigh, unit_month);
					misc.ExtractNextArg(ref xs1, ref str_sunit_testdate_us);
					unit_date = misc.AsciiHextoByte(str_sunit_testdate_us);
					crcc.crc16byte(ref crcLow, ref crcHigh, unit_date);
					misc.ExtractNextArg(ref xs1, ref str_unit_testyear);
					unit_year = misc.AsciiHextoByte(str_unit_testyear);
					crcc.crc16byte(ref crcLow, ref crcHigh, unit_year);
					misc.ExtractNextArg(ref xs1, ref str_unit_testhour);
					unit_hour = misc.AsciiHextoByte(str_unit_testhour);
					crcc.crc16byte(ref crcLow, ref crcHigh, unit_hour);
					misc.ExtractNextArg(ref xs1, ref str_unit_testmin);
					unit_minute = misc.AsciiHextoByte(str_unit_testmin);
					crcc.crc16byte(ref crcLow, ref crcHigh, unit_minute);
					misc.ExtractNextArg(ref xs1, ref field);
					unit_testvolt = misc.AsciiHextoByte(field);
					crcc.crc16byte(ref crcLow, ref crcHigh, unit_testvolt);
					misc.ExtractNextArg(ref xs1, ref field);
					hiByte = misc.AsciiHextoByte(field);
					misc.ExtractNextArg(ref xs1, ref field);
					int loByte = misc.AsciiHextoByte(field);
					// The low byte enters the CRC before the high byte, although the text lists
					// the high byte first.
					crcc.crc16byte(ref crcLow, ref crcHigh, loByte);
					crcc.crc16byte(ref crcLow, ref crcHigh, hiByte);
					unit_testamps_100mA = hiByte << 8 | loByte;
					misc.ExtractNextArg(ref xs1, ref field);
					hiByte = misc.AsciiHextoByte(field);
					misc.ExtractNextArg(ref xs1, ref field);
					loByte = misc.AsciiHextoByte(field);
					crcc.crc16byte(ref crcLow, ref crcHigh, loByte);
					crcc.crc16byte(ref crcLow, ref crcHigh, hiByte);
					unit_C1percent = hiByte << 8 | loByte;
					misc.ExtractNextArg(ref xs1, ref field);
					hiByte = misc.AsciiHextoByte(field);
					misc.ExtractNextArg(ref xs1, ref field);
					loByte = misc.AsciiHextoByte(field);
					crcc.crc16byte(ref crcLow, ref crcHigh, loByte);
					crcc.crc16byte(ref crcLow, ref crcHigh, hiByte);
					unit_tenthsMins = (hiByte << 8 | loByte);
					gDebugStr1 = xs1;
					misc.ExtractNextArg(ref xs1, ref field);
					hiByte = misc.AsciiHextoByte(field);
					misc.ExtractNextArg(ref xs1, ref field);
					loByte = misc.AsciiHextoByte(field);
					crcc.crc16byte(ref crcLow, ref crcHigh, loByte);
					crcc.crc16byte(ref crcLow, ref crcHigh, hiByte);
					// hiByte is reused here to hold the combined 16-bit EPV count.
					hiByte = (hiByte << 8 | loByte);
					// Converts EPV counts to volts. For example, 0x07D0 = 2000 counts gives 20.00 V
					// at 0.01 V/count, and 0x0190 = 400 counts gives 20.00 V at 0.05 V/count.
					unit_EPV = hiByte * picADvoltsPerCount;
					// A fixed 15-second log interval, which the non-discharge CSV rows use.
					unit_datalog_tick = 15.0;
					// In this form a mismatch is only recorded in debugStr1; parsing goes on and
					// the method still returns true.
					if ((crcHigh << 8 | crcLow) != unit_checkcode)
					{
						debugStr1 += "CHKERR ";
						label25.Text = "debugStr1 " + debugStr1;
					}
					else
					{
						debugStr1 += "CHKOK ";
						label25.Text = "debugStr1 " + debugStr1;
					}
					misc.ExtractNextArg(ref xs1, ref field);
					// Optional pass-level byte, of which only the low two bits count: 3 gives 850
					// with the 85% flag, 2 gives 800, and 1 gives 1000. A value of 0 clears all
					// three flags and leaves C1_percentPassValue as it was.
					if (field.Length > 0)
					{
						hiByte = misc.AsciiHextoByte(field);
						int passMask = 3;
						unit_C1_80percent = false;
						unit_C1_85percent = false;
						unit_C1_100percent = false;
						switch (hiByte & passMask)
						{
						case 3:
							C1_percentPassValue = 850;
							unit_C1_85percent = true;
							break;
						case 2:
							C1_percentPassValue = 800;
							unit_C1_80percent = true;
							break;
						case 1:
							C1_percentPassValue = 1000;
							unit_C1_100percent = true;
							break;
						}
					}
					misc.ExtractNextArg(ref xs1, ref field);
					// An optional decimal percentage overrides the pass value in tenths, so "80"
					// becomes 800 before Convert_C1_100percentValToBitMapped runs. int.Parse
					// throws on non-numeric text.
					if (field.Length > 0)
					{
						C1_percentPassValue = 10 * int.Parse(field);
						Convert_C1_100percentValToBitMapped();
					}
				}
			}
			else
			{
				// The old form always uses 0.05 V per count and carries no duration, EPV or pass
				// level; its check code sits at the end.
				picADvoltsPerCount = 0.05;
				str_unit_SN = field;
				misc.ExtractNextArg(ref xs1, ref field);
				unit_flags = misc.AsciiHextoByte(field);
				crcc.crc16byte(ref crcLow, ref crcHigh, unit_flags);
				misc.ExtractNextArg(ref xs1, ref str_unit_testmonth);
				unit_month = misc.AsciiHextoByte(str_unit_testmonth);
				crcc.crc16byte(ref crcLow, ref crcHigh, unit_month);
				misc.ExtractNextArg(ref xs1, ref str_sunit_testdate_us);
				unit_date = misc.AsciiHextoByte(str_sunit_testdate_us);
				crcc.crc16byte(ref crcLow, ref crcHigh, unit_date);
				misc.ExtractNextArg(ref xs1, ref str_unit_testyear);
				unit_year = misc.AsciiHextoByte(str_unit_testyear);
				crcc.crc16byte(ref crcLow, ref crcHigh, unit_year);
				misc.ExtractNextArg(ref xs1, ref str_unit_testhour);
				unit_hour = misc.AsciiHextoByte(str_unit_testhour);
				crcc.crc16byte(ref crcLow, ref crcHigh, unit_hour);
				misc.ExtractNextArg(ref xs1, ref str_unit_testmin);
				unit_minute = misc.AsciiHextoByte(str_unit_testmin);
				crcc.crc16byte(ref crcLow, ref crcHigh, unit_minute);
				misc.ExtractNextArg(ref xs1, ref field);
				unit_testvolt = misc.AsciiHextoByte(field);
				crcc.crc16byte(ref crcLow, ref crcHigh, unit_testvolt);
				misc.ExtractNextArg(ref xs1, ref field);
				int highByte = misc.AsciiHextoByte(field);
				misc.ExtractNextArg(ref xs1, ref field);
				int lowByte = misc.AsciiHextoByte(field);
				crcc.crc16byte(ref crcLow, ref crcHigh, lowByte);
				crcc.crc16byte(ref crcLow, ref crcHigh, highByte);
				unit_testamps_100mA = highByte << 8 | lowByte;
				misc.ExtractNextArg(ref xs1, ref field);
				highByte = misc.AsciiHextoByte(field);
				misc.ExtractNextArg(ref xs1, ref field);
				lowByte = misc.AsciiHextoByte(field);
				crcc.crc16byte(ref crcLow, ref crcHigh, lowByte);
				crcc.crc16byte(ref crcLow, ref crcHigh, highByte);
				unit_C1percent = highByte << 8 | lowByte;
				misc.ExtractNextArg(ref xs1, ref field);
				highByte = misc.AsciiHextoByte(field);
				misc.ExtractNextArg(ref xs1, ref field);
				unit_checkcode = misc.AsciiHextoByte(field);
				unit_checkcode |= highByte << 8;
				unit_datalog_tick = 15.0;
				// Only in this form does a mismatch reject the record, before the date strings and
				// xupdate are built.
				if ((crcHigh << 8 | crcLow) != unit_checkcode)
				{
					return false;
				}
			}
			// Builds the 14-digit YYMMDDWWHHMMSS string that the converter takes, with "00" for
			// the weekday and the seconds.
			field = str_unit_testyear + str_unit_testmonth + str_sunit_testdate_us + "00" + str_unit_testhour + str_unit_testmin + "00";
			misc.Convert_BCD_YYMMDDWWHHMMSS_to_date_time_strings(field, ref sunit_testdate_dt, ref sunit_testtime, false);
			xupdate = sunit_cookie + "," + unit_flags + "," + sunit_testdate_us + "," + sunit_testtime + "," + unit_testvolt + "," + unit_testamps_100mA + "," + unit_C1percent;
			return true;
		}

		/// <summary>
		/// Parses xdataLogNumberPoints integers from strdataArray, reading lines in order from
		/// index 0 and taking up to 16 per line, and returns how many it stored. For example, 40
		/// points read 16, 16, then 8 from the third line. Each raw line is appended to
		/// sgiantDataRecord before CR, LF and BEL are removed. A count of 0 reads nothing, and a
		/// non-numeric token makes int.Parse throw.
		/// </summary>
		private int Convert_strdataArrayTovoltageDataPoints_RAW(int xdataLogNumberPoints)
		{
			int remaining = xdataLogNumberPoints;
			int pointsInLine = 0;
			int pointIndex = 0;
			strdataIndx1 = 0;
			string line = string.Empty;
			string xs = string.Empty;
			while (remaining != 0)
			{
				line = strdataArray[strdataIndx1++];
				sgiantDataRecord += line;
				misc.RemoveAll_CRLFBELL(ref line);
				pointsInLine = ((remaining >= 16) ? 16 : remaining);
				while (pointsInLine != 0)
				{
					misc.ExtractNextArg(ref line, ref xs);
					voltageDataPoints_RAW[pointIndex] = int.Parse(xs);
					pointIndex++;
					remaining--;
					pointsInLine--;
				}
			}
			return pointIndex;
		}

		/// <summary>
		/// Reads the e001 fields that follow its tag: old multiplier, operator mode, multiplier,
		/// version text, discharge mode time and minimum hours, the last two in hex.
		/// </summary>
		private void ParseOutExtendedDischarge_e001(string xs1)
		{
			string xs2 = string.Empty;
			misc.RemoveAll_CRLFBELL(ref xs1);
			misc.ExtractNextArg(ref xs1, ref xs2, ",");
			if (xs2.Length != 0)
			{
				// The first multiplier also seeds dataloggerMultiplier, so a record without the
				// later fields still leaves a value there.
				priorVer200_dataloggerMultiplier = int.Parse(xs2);
				dataloggerMultiplier = priorVer200_dataloggerMultiplier;
				misc.ExtractNextArg(ref xs1, ref xs2, ",");
				operatorMode = int.Parse(xs2);
			}
			// A missing or malformed later field lands in the catch, which clears the four
			// extended values but keeps the multipliers and operator mode already read.
			try
			{
				misc.ExtractNextArg(ref xs1, ref xs2, ",");
				dataloggerMultiplier = int.Parse(xs2);
				misc.ExtractNextArg(ref xs1, ref xs2, ",");
				extendedDischargeVerString = xs2;
				misc.ExtractNextArg(ref xs1, ref xs2, ",");
				dischrg_modeTime = Convert.ToInt32(xs2, 16);
				// 0xFFFF is treated as unset and becomes 0.
				if (dischrg_modeTime == 65535)
				{
					dischrg_modeTime = 0;
				}
				// Bit 15 is the hours flag, so 0x8018 gives 1.
				dischrgHrMode = (dischrg_modeTime & 0x8000) >> 15;
				misc.ExtractNextArg(ref xs1, ref xs2, ",");
				dischrg_MinHrs = Convert.ToInt32(xs2, 16);
				if (dischrg_MinHrs == 65535.0)
				{
					dischrg_MinHrs = 0.0;
				}
				// Stored in tenths: hex "0019" is 25, which gives 2.5.
				dischrg_MinHrs /= 10.0;
			}
			catch (Exception)
			{
				extendedDischargeVerString = string.Empty;
				dischrg_modeTime = 0;
				dischrg_MinHrs = 0.0;
				dischrgHrMode = 0;
			}
		}

		/// <summary>
		/// Drops the leading bcr001 tag field and keeps the rest of the record, commas included, as
		/// the model-and-version text.
		/// </summary>
		private void ParseOutExtendedDischarge_bcr001(string xs1)
		{
			string xs2 = string.Empty;
			misc.RemoveAll_CRLFBELL(ref xs1);
			misc.ExtractNextArg(ref xs1, ref xs2, ",");
			sunit_modelAndVersion = xs1;
		}

		/// <summary>
		/// Reads a tdf file and fills the header fields, data lines and voltage points. For an
		/// unknown file type it shows a message and stops. xwho is only a trace value.
		/// </summary>
		private void LoadAndParseFile(string xfilename, int xwho)
		{
			gDebugInt1 = xwho;
			string checkText = string.Empty;
			string field = string.Empty;
			string xfull = string.Empty;
			int dataPointCount = 0;
			string fileType = string.Empty;
			// The whole file is read at once. A missing file throws from the StreamReader
			// constructor, and this method does not catch it.
			StreamReader streamReader = new StreamReader(xfilename);
			xfull = streamReader.ReadToEnd();
			streamReader.Close();
			streamReader.Dispose();
			checkText = xfull;
			misc.ExtractNextArg(ref checkText, ref field);
			// Runs the checksum routine on the text after the first field. checkText is used
			// afterwards only as the output slot passed to ParseDataRecord.
			crc32.ChecksumOnString(ref checkText);
			// With CR and LF removed and BEL turned into '|', each record becomes one
			// pipe-separated field.
			xfull = xfull.Replace("\r", string.Empty);
			xfull = xfull.Replace("\n", string.Empty);
			xfull = xfull.Replace('\a', '|');
			misc.ExtractNextArg(ref xfull, ref field);
			misc.ExtractNextArg(ref xfull, ref fileType, "|");
			if (fileType == sCyviLiaBC6000FileTypeB || fileType == sCyviLiaBC7000FileTypeB || fileType == sCyviLiaBC8000FileTypeB)
			{
				if (fileType == sCyviLiaBC6000FileTypeB)
				{
					modelNumber = sCyviLiaBC6000ModelName;
				}
				if (fileType == sCyviLiaBC7000FileTypeB)
				{
					modelNumber = sCyviLiaBC7000ModelName;
				}
				if (fileType == sCyviLiaBC8000FileTypeB)
				{
					modelNumber = sCyviLiaBC8000ModelName;
				}
				misc.ExtractNextArg(ref xfull, ref sbatterySN, "|");
				// xfull is passed by value, so it still begins at the record after the call; the
				// third pipe field taken from here is the data point count.
				ParseDataRecord(modelNumber, xfull, ref checkText, 2531);
				misc.ExtractNextArg(ref xfull, ref field, "|");
				misc.ExtractNextArg(ref xfull, ref field, "|");
				misc.ExtractNextArg(ref xfull, ref field, "|");
				dataPointCount = Convert.ToInt32(field);
			}
			else
			{
				if (fileType != sCyviLiaBC6000FileTypeA)
				{
					MessageBox.Show("The file is not compatible.");
					return;
				}
				modelNumber = sCyviLiaBC6000ModelName;
				misc.ExtractNextArg(ref xfull, ref sbatterySN, "|");
				misc.ExtractNextArg(ref xfull, ref field, "|");
				// The A-type header is the single pipe field after the serial.
				ParseDataRecord(modelNumber, field, ref checkText, 2545);
				misc.ExtractNextArg(ref xfull, ref field, "|");
				dataPointCount = Convert.ToInt32(field);
			}
			// Runs once modelNumber holds this file's model, which its generation check reads.
			LoadAndParse_tdfFile_CreateCSVfile(xfilename);
			sgiantDataRecord = string.Empty;
			// Collects the remaining pipe fields up to the first empty one, so an empty field ends
			// the data. strdataArray must be large enough to hold them all.
			int recordIndex = 0;
			while (true)
			{
				misc.ExtractNextArg(ref xfull, ref field, "|");
				if (field == string.Empty)
				{
					break;
				}
				strdataArray[recordIndex++] = field;
			}
			// Only as many lines as dataPointCount needs are converted.
			voltageRecordsRetrieved = Convert_strdataArrayTovoltageDataPoints_RAW(dataPointCount);
			btnPrintReport.Enabled = true;
		}

		private void btnLoadFile_Click(object sender, EventArgs e)
		{
			// The filter offers only .tdf files, and a cancelled dialog leaves loadedFileName and
			// the form unchanged.
			OpenFileDialog openFileDialog = new OpenFileDialog();
			openFileDialog.Title = "Open test data file";
			openFileDialog.InitialDirectory = rootFolderName;
			openFileDialog.Filter = "All files (*.tdf)|*.tdf";
			openFileDialog.FilterIndex = 2;
			openFileDialog.RestoreDirectory = true;
			if (openFileDialog.ShowDialog() == DialogResult.OK)
			{
				loadedFileName = openFileDialog.FileName;
				LoadAndParseFile(openFileDialog.FileName, 1);
			}
		}

		/// <summary>
		/// Turns the DDR replies into records. ddr_raw_time is the reply to QR0044001010: 16 EEPROM
		/// bytes from EEextrnl_DDR_TIME_START (0x44) holding the start and, at EEextrnl_DDR_TIME_END,
		/// the end time stamp, each BCD YYMMDDWWHHMMSS at the DDR_SEIKO_DT_* offsets. ddr_raw_data
		/// holds ddrLogRecIndex records of ddrRecSize bytes. Both come as hex text with CR LF after
		/// each block. Record layout, the same in the analyzer stand-in under stubs/: byte 0 the
		/// flags (DDRREC_FLAGS_*), bytes 1-4 the time stamp in tenths of a second, bytes 5-6 the
		/// volts and bytes 7-8 the amps in hundredths, each high byte first; the rest is unused.
		/// Returns the number of records, or -1 when a reply is too short or not hex.
		/// </summary>
		private int Parse_DDR_hexascii()
		{
			string timeText = ddr_raw_time;
			string dataText = ddr_raw_data;
			string date = string.Empty;
			string time = string.Empty;
			misc.RemoveAll_CRLFBELL(ref timeText);
			misc.RemoveAll_CRLFBELL(ref dataText);
			// Offset of the end stamp in hex characters, at two characters per byte, so a byte
			// distance of 8 gives 16.
			int endAt = 2 * (EEextrnl_DDR_TIME_END - EEextrnl_DDR_TIME_START);
			// Length of a stamp in characters, up to and including the seconds byte.
			int stampLength = 2 * (DDR_SEIKO_DT_SEC + 1);
			// Lengths are checked before any Substring, so a short reply returns -1 instead of
			// throwing. Nine bytes is the smallest record that holds the flags, time stamp, volts
			// and amps.
			if (ddrRecSize < 9 || timeText.Length < endAt + stampLength || dataText.Length < 2 * ddrLogRecIndex * ddrRecSize)
			{
				return -1;
			}
			string startBcd = timeText.Substring(2 * DDR_SEIKO_DT_YEAR, stampLength);
			string endBcd = timeText.Substring(endAt + 2 * DDR_SEIKO_DT_YEAR, stampLength);
			// Hex letters are valid hex but not BCD, so both stamps must consist of decimal digits
			// only.
			if (!(startBcd + endBcd).All(char.IsDigit))
			{
				return -1;
			}
			misc.Convert_BCD_YYMMDDWWHHMMSS_to_date_time_strings(startBcd, ref date, ref time, true);
			ddr_start_time = date + " " + time;
			misc.Convert_BCD_YYMMDDWWHHMMSS_to_date_time_strings(endBcd, ref date, ref time, true);
			ddr_end_time = date + " " + time;
			try
			{
				for (int rec = 0; rec < ddrLogRecIndex; rec++)
				{
					// With 16-byte records, for example, record 3 starts at character 96.
					int at = 2 * rec * ddrRecSize;
					ddrFlagByte[rec] = misc.AsciiHextoByte(dataText, at);
					ddrTimeStamp[rec] = misc.AsciiHextoByte(dataText, at + 2) << 24 | misc.AsciiHextoByte(dataText, at + 4) << 16 | misc.AsciiHextoByte(dataText, at + 6) << 8 | misc.AsciiHextoByte(dataText, at + 8);
					// "04" and "D2" give 0x04D2 = 1234, which is 12.34 V.
					ddrVolts[rec] = (misc.AsciiHextoByte(dataText, at + 10) << 8 | misc.AsciiHextoByte(dataText, at + 12)) / 100.0;
					ddrAmps[rec] = (misc.AsciiHextoByte(dataText, at + 14) << 8 | misc.AsciiHextoByte(dataText, at + 16)) / 100.0;
				}
			}
			catch (FormatException)
			{
				// A FormatException while reading gives -1, though the records before the bad one
				// are already stored in the arrays.
				return -1;
			}
			// The name comes from the start stamp: characters 0-5 (YYMMDD) after a "20" prefix,
			// then characters 8-11 (HHMM), which skips the weekday pair.
			ddrcsvFileName = _8000_DDRdataFileFolder + sbatterySN + "_DDR_20" + startBcd.Substring(0, 6) + "_" + startBcd.Substring(8, 4) + ".csv";
			return ddrLogRecIndex;
		}

		/// <summary>
		/// Writes the records decoded by Parse_DDR_hexascii as CSV rows of seconds, stage, volts
		/// and amps under a START/END header. It must run after that method, because it uses
		/// ddrcsvFileName and the ddr arrays.
		/// </summary>
		private void Create_DDR_CSV_file()
		{
			string csvText = string.Empty;
			string line = string.Empty;
			int recIndex = 0;
			string stage = string.Empty;
			string timeText = string.Empty;
			string voltsText = string.Empty;
			string ampsText = string.Empty;
			csvText += "Deep Discharge Recovery\r\n";
			csvText = csvText + "START " + ddr_start_time + "\r\n";
			csvText = csvText + "END " + ddr_end_time + "\r\n";
			csvText += "\r\n";
			while (recIndex < ddrLogRecIndex)
			{
				// Only the low nibble of the flags picks the stage name; any other value prints
				// UNDEFINED.
				switch (ddrFlagByte[recIndex] & 0xF)
				{
				case DDRREC_FLAGS_BEFORESTART:
					stage = "START";
					break;
				case DDRREC_FLAGS_DDR1:
					stage = "DDR1";
					break;
				case DDRREC_FLAGS_DDR1_END:
					stage = "DDR1 END";
					break;
				case DDRREC_FLAGS_DDR2:
					stage = "DDR2";
					break;
				case DDRREC_FLAGS_DONE:
					stage = "DONE";
					break;
				case DDRREC_FLAGS_TIMELIMITEXCEEDED:
					stage = "TIME LIMIT EXCEEDED";
					break;
				default:
					stage = "UNDEFINED";
					break;
				}
				// The first record that is all zero ends the output, and no later record is
				// written.
				if (ddrFlagByte[recIndex] == 0 && ddrTimeStamp[recIndex] == 0 && ddrVolts[recIndex] == 0.0 && ddrAmps[recIndex] == 0.0)
				{
					break;
				}
				// Converts tenths to whole seconds, so 1234 tenths prints as 123.
				timeText = string.Format("{0:0}", ddrTimeStamp[recIndex] / 10);
				voltsText = string.Format("{0:0.00}", ddrVolts[recIndex]);
				ampsText = string.Format("{0:0.00}", ddrAmps[recIndex]);
				line = timeText + "," + stage + "," + voltsText + "," + ampsText + "\r\n";
				csvText += line;
				recIndex++;
			}
			// The file receives the whole contents of textBox1, so any text already in the box is
			// written ahead of this CSV.
			textBox1.AppendText(csvText);
			csvText += "\r\n";
			// CreateText overwrites an existing file of the same name.
			FileInfo fileInfo = new FileInfo(ddrcsvFileName);
			StreamWriter streamWriter = fileInfo.CreateText();
			streamWriter.Write(textBox1.Text);
			streamWriter.Close();
			streamWriter.Dispose();
			btnPrintReport.Enabled = true;
			// After a DDR export, printing is enabled and loading from the analyzer is disabled.
			btnLoadDataFrom.Enabled = false;
		}

		/// <summary>
		/// Reads the tdf file again on its own and splits off an optional tag section for the
		/// battery model and tester name. It warns when the checksum routine's output differs from
		/// the file, reads the e001 and bcr001 records, and sets the static mode numbering. It then
		/// parses the header and data and builds a CSV of 360 time and voltage rows.
		/// </summary>
		private void LoadAndParse_tdfFile_CreateCSVfile(string xfilename)
		{
			string work = string.Empty;
			string field = string.Empty;
			string fileText = string.Empty;
			string xfull = string.Empty;
			string fileType = string.Empty;
			int pointIndex = 0;
			int dataPointCount = 0;
			string percentLabel = string.Empty;
			string csv = string.Empty;
			double hours = 0.0;
			double value = 0.0;
			double seconds = 0.0;
			double minutesX100 = 0.0;
			string tagText = string.Empty;
			string tagRest = string.Empty;
			string tagSection = string.Empty;
			string rawText = string.Empty;
			int tagStart = 0;
			StreamReader streamReader = new StreamReader(xfilename);
			fileText = rawText = streamReader.ReadToEnd();
			// The marker line starts a trailing tag section. Its index is kept so the section can
			// be cut off before parsing.
			if (MyStringExtensionsToTry.Contains(rawText, "==========20200405"))
			{
				int charIndex = tagStart = rawText.IndexOf("==========20200405", StringComparison.Ordinal);
				while (charIndex < rawText.Length)
				{
					tagSection += rawText[charIndex].ToString();
					charIndex++;
				}
				// BEL is removed, each CRLF becomes '|', and the marker line and "f001" are
				// dropped; after this the first comma field is discarded and the pipes are
				// removed.
				tagSection = tagSection.Replace("\a", "");
				tagSection = tagSection.Replace("\r\n", "|");
				tagSection = tagSection.Replace("==========20200405|", "");
				tagSection = tagSection.Replace("f001", "");
				tagRest = tagSection;
				gDebugStr1 = tagRest;
				string tagValue = string.Empty;
				misc.ExtractNextArg(ref tagRest, ref tagValue, ",");
				tagText = tagRest.Replace("|", "");
				while (tagText.Length > 0)
				{
					int lengthBefore = tagText.Length;
					gDebugStr1 = tagText;
					// Each key found takes the next two comma fields, key then value, so the key
					// is expected to lead the remaining text.
					if (MyStringExtensionsToTry.Contains(tagText, "batteryModel"))
					{
						misc.ExtractNextArg(ref tagText, ref tagValue, ",");
						misc.ExtractNextArg(ref tagText, ref tagValue, ",");
						gDebugStr1 = tagText;
						sbatteryModel = tagValue;
					}
					gDebugStr1 = tagText;
					if (MyStringExtensionsToTry.Contains(tagText, "testPerson"))
					{
						misc.ExtractNextArg(ref tagText, ref tagValue, ",");
						misc.ExtractNextArg(ref tagText, ref tagValue, ",");
						gDebugStr1 = tagText;
						stestPerson = tagValue;
					}
					gDebugStr1 = tagText;
					if (MyStringExtensionsToTry.Contains(tagText, "test001"))
					{
						misc.ExtractNextArg(ref tagText, ref tagValue, ",");
						misc.ExtractNextArg(ref tagText, ref tagValue, ",");
					}
					// The loop stops when a pass consumes nothing, which also happens on text that
					// holds none of the three keys.
					if (tagText.Length == lengthBefore)
					{
						break;
					}
				}
			}
			else
			{
				fileText = rawText;
			}
			gDebugStr1 = tagRest;
			xfull = fileText;
			streamReader.Close();
			streamReader.Dispose();
			work = xfull;
			misc.ExtractNextArg(ref work, ref field);
			crc32.ChecksumOnString(ref work);
			// Set when the checksum routine's output differs from the whole file as read, tag
			// section included. The user is warned, but loading continues.
			fileMayHaveBeenTampered = false;
			if (xfull != work)
			{
				fileMayHaveBeenTampered = true;
				MessageBox.Show(sfileMayHaveBeenTampered);
			}
			// Later parsing uses the file without its tag section; tagStart stays 0 when no marker
			// was found.
			if (tagStart != 0)
			{
				fileText = rawText.Remove(tagStart);
			}
			// Cleared so that a file without e001 or bcr001 does not keep the previous file's
			// records.
			usbDataVersionGeneration = usb_e001_string = usb_bcr001_string = string.Empty;
			xfull = fileText;
			xfull = xfull.Replace("\r\n", string.Empty);
			while (xfull != string.Empty)
			{
				// Walks the BEL-separated records and stops at the first one containing "e001",
				// whose leading tag field is dropped before it is parsed.
				misc.ExtractNextArg(ref xfull, ref field, "\a");
				if (MyStringExtensionsToTry.Contains(field, "e001"))
				{
					usb_e001_string = field;
					misc.ExtractNextArg(ref field, ref work, ",");
					ParseOutExtendedDischarge_e001(field);
					break;
				}
			}
			xfull = fileText;
			xfull = xfull.Replace("\r\n", string.Empty);
			while (xfull != string.Empty)
			{
				misc.ExtractNextArg(ref xfull, ref field, "\a");
				if (MyStringExtensionsToTry.Contains(field, "bcr001"))
				{
					usb_bcr001_string = field;
					// Unlike e001, the bcr001 record is passed whole, and
					// ParseOutExtendedDischarge_bcr001 drops the tag itself.
					ParseOutExtendedDischarge_bcr001(usb_bcr001_string);
					break;
				}
			}
			work = usb_e001_string;
			// Splits e001 again into its named text fields; the fifth becomes
			// usbDataVersionGeneration.
			misc.ExtractNextArg(ref work, ref str_e001, ",");
			misc.ExtractNextArg(ref work, ref str_xorigMaxedMultiplier, ",");
			misc.ExtractNextArg(ref work, ref str_EEintrnl_DATALOG_OPERMODE, ",");
			misc.ExtractNextArg(ref work, ref str_EEintrnl_DATALOGMULTIPLIER, ",");
			misc.ExtractNextArg(ref work, ref usbDataVersionGeneration, ",");
			misc.ExtractNextArg(ref work, ref str_EEintrnl_DATALOG_DISCHRG_MODETIME, ",");
			misc.ExtractNextArg(ref work, ref str_EEintrnl_DATALOG_minhrs, ",");
			// Both branches assign every mode number, because the values are static and must not
			// keep a previous file's numbering. Newer generations start at 1 and add DDR as 6.
			// Older files also reset the pass level to 850 with the 85% flag.
			if (USB_Gen003_or_greater())
			{
				OPERMODE_CONFIGURE = 1;
				OPERMODE_CAPACITY = 2;
				OPERMODE_DISCHARGE = 3;
				OPERMODE_CHARGE = 4;
				OPERMODE_POWERSUPPLY = 5;
				OPERMODE_DDR = 6;
			}
			else
			{
				OPERMODE_CONFIGURE = 0;
				OPERMODE_CAPACITY = 1;
				OPERMODE_DISCHARGE = 2;
				OPERMODE_CHARGE = 3;
				OPERMODE_POWERSUPPLY = 4;
				OPERMODE_DDR = 0;
				unit_C1_80percent = false;
				unit_C1_85percent = true;
				unit_C1_100percent = false;
				C1_percentPassValue = 850;
			}
			if (USB_Gen003_or_greater())
			{
				// Bit 15 marks hours and the low 15 bits hold the time, so "8018" gives hours with
				// 24. An empty or non-hex field throws here.
				int modeTime = Convert.ToInt32(str_EEintrnl_DATALOG_DISCHRG_MODETIME, 16);
				if ((modeTime & 0x8000) == 0)
				{
					userEntereddatalog_dischrg_mode_hrs = false;
				}
				else
				{
					userEntereddatalog_dischrg_mode_hrs = true;
				}
				userEntered_datalog_dischrg_time = modeTime & 0x7FFF;
			}
			// Repeats the header and data steps of LoadAndParseFile on the text without its tag
			// section.
			xfull = fileText;
			xfull = xfull.Replace("\r", string.Empty);
			xfull = xfull.Replace("\n", string.Empty);
			xfull = xfull.Replace('\a', '|');
			misc.ExtractNextArg(ref xfull, ref field);
			misc.ExtractNextArg(ref xfull, ref fileType, "|");
			if (fileType == sCyviLiaBC6000FileTypeB || fileType == sCyviLiaBC7000FileTypeB || fileType == sCyviLiaBC8000FileTypeB)
			{
				if (fileType == sCyviLiaBC6000FileTypeB)
				{
					modelNumber = sCyviLiaBC6000ModelName;
				}
				if (fileType == sCyviLiaBC7000FileTypeB)
				{
					modelNumber = sCyviLiaBC7000ModelName;
				}
				if (fileType == sCyviLiaBC8000FileTypeB)
				{
					modelNumber = sCyviLiaBC8000ModelName;
				}
				misc.ExtractNextArg(ref xfull, ref sbatterySN, "|");
				ParseDataRecord(modelNumber, xfull, ref work, 2895);
				misc.ExtractNextArg(ref xfull, ref field, "|");
				misc.ExtractNextArg(ref xfull, ref field, "|");
				misc.ExtractNextArg(ref xfull, ref field, "|");
				dataPointCount = Convert.ToInt32(field);
			}
			else
			{
				if (fileType != sCyviLiaBC6000FileTypeA)
				{
					MessageBox.Show("The file is not compatible.");
					return;
				}
				modelNumber = sCyviLiaBC6000ModelName;
				misc.ExtractNextArg(ref xfull, ref sbatterySN, "|");
				misc.ExtractNextArg(ref xfull, ref field, "|");
				ParseDataRecord(modelNumber, field, ref work, 2909);
				misc.ExtractNextArg(ref xfull, ref field, "|");
				dataPointCount = Convert.ToInt32(field);
			}
			sgiantDataRecord = string.Empty;
			int recordIndex = 0;
			while (true)
			{
				misc.ExtractNextArg(ref xfull, ref field, "|");
				if (field == string.Empty)
				{
					break;
				}
				strdataArray[recordIndex++] = field;
			}
			voltageRecordsRetrieved = Convert_strdataArrayTovoltageDataPoints_RAW(dataPointCount);
			// Text values are quoted and numbers are not, and the EPV format adds a leading space.
			csv = csv + "\"Battery Tester:\",\"" + modelNumber + "\"\r\n";
			csv = csv + "\"Tester S/N:\",\"" + str_unit_SN + "\"\r\n";
			csv = csv + "\"Date\",\"" + sunit_testdate_dt + "\"\r\n";
			csv = csv + "\"Time\",\"" + sunit_testtime + "\"\r\n";
			csv = csv + "\"Battery Model\",\"" + sbatteryModel + "\"\r\n";
			csv = csv + "\"Battery SN\",\"" + sbatterySN + "\"\r\n";
			csv = csv + "\"Test Voltage:\"," + unit_testvolt + "\r\n";
			work = Convert_unit_testamps_100mA_toString();
			csv = csv + "\"Test Amps:\"," + work + "\r\n";
			csv = csv + "\"EPV:\"," + unit_EPV.ToString(" 0.00") + "\r\n";
			csv = csv + "\"Number Data Points Recorded:\"," + voltageRecordsRetrieved + "\r\n";
			// Every mode except discharge uses the fixed 15-second tick, so rows are mm:ss and 360
			// rows span 90 minutes.
			if (operatorMode != OPERMODE_DISCHARGE)
			{
				seconds = 0.0;
				minutesX100 = 0.0;
				for (pointIndex = 0; pointIndex < 360; pointIndex++)
				{
					// For example, minutesX100 300 and seconds 45 give 3.45, printed "03.45" and
					// then "03:45".
					value = (minutesX100 + seconds) / 100.0;
					work = value.ToString("00.00");
					work = work.Replace(".", ":");
					if (pointIndex < voltageRecordsRetrieved)
					{
						// 0.05 V counts are divided by 20 (250 gives 12.50) and 0.01 V counts by
						// 100 (1250 gives 12.50). Rows past the recorded count show 0.00.
						if (modelNumber == sCyviLiaBC6000ModelName)
						{
							value = voltageDataPoints_RAW[pointIndex] / 20.0;
						}
						else
						{
							value = voltageDataPoints_RAW[pointIndex] / 100.0;
						}
					}
					else
					{
						value = 0.0;
					}
					percentLabel = "";
					// The labels mark elapsed time as a share of 60 minutes: row 60 is 15:00 (25%)
					// and row 240 is 60:00 (100%). Newer generations tag 48:00 as 80%, older ones
					// 45:00 as 75%.
					if (pointIndex == 60)
					{
						percentLabel = "\"25%\"";
					}
					if (pointIndex == 120)
					{
						percentLabel = "\"50%\"";
					}
					if (USB_Gen003_or_greater())
					{
						if (pointIndex == 192)
						{
							percentLabel = "\"80%\"";
						}
					}
					else if (pointIndex == 180)
					{
						percentLabel = "\"75%\"";
					}
					if (pointIndex == 204)
					{
						percentLabel = "\"85%\"";
					}
					if (pointIndex == 240)
					{
						percentLabel = "\"100%\"";
					}
					if (pointIndex == 300)
					{
						percentLabel = "\"125%\"";
					}
					if (pointIndex == 360)
					{
						percentLabel = "\"150%\"";
					}
					csv = csv + "\"Data:\",,,\"" + work + "\"," + percentLabel + "," + value.ToString("0.00") + "\r\n";
					seconds += unit_datalog_tick;
					// Resetting to 0 instead of subtracting 60 is exact for the 15-second tick.
					if (seconds >= 60.0)
					{
						seconds = 0.0;
						minutesX100 += 100.0;
					}
				}
			}
			else
			{
				// Discharge rows are h:mm:ss and have no label column.
				seconds = 0.0;
				minutesX100 = 0.0;
				hours = 0.0;
				for (pointIndex = 0; pointIndex < 360; pointIndex++)
				{
					value = (minutesX100 + seconds) / 100.0;
					work = value.ToString("00.00");
					work = work.Replace(".", ":");
					// For example, hours 1, minutesX100 500 and seconds 30 give "1:05:30".
					work = hours.ToString("0") + ":" + work;
					if (pointIndex < voltageRecordsRetrieved)
					{
						// BC6000 readings are in 0.05 V counts here too.
						value = voltageDataPoints_RAW[pointIndex] / (modelNumber == sCyviLiaBC6000ModelName ? 20.0 : 100.0);
					}
					else
					{
						value = 0.0;
					}
					percentLabel = "";
					csv = csv + "\"Data:\",,,\"" + work + "\"," + value.ToString("0.00") + "\r\n";
					// The tick comes from the multiplier, and the while loops carry any overflow:
					// 120 seconds adds 2 minutes, and 6000 in minutesX100 adds an hour.
					seconds += misc.UnitDataLogTickSecondsFromMultiplier(dataloggerMultiplier);
					if (seconds >= 60.0)
					{
						while (seconds >= 60.0)
						{
							seconds -= 60.0;
							minutesX100 += 100.0;
						}
					}
					if (minutesX100 >= 6000.0)
					{
						while (minutesX100 >= 6000.0)
						{
							minutesX100 -= 6000.0;
							hours += 1.0;
						}
					}
				}
			}
			// The CSV is written only when radFromAnalyzer is checked, and StreamWriter replaces
			// any existing file of that name.
			if (radFromAnalyzer.Checked)
			{
				// Writes the CSV next to the source file, under the same name with ".csv".
				work = Path.ChangeExtension(xfilename, ".csv");
				StreamWriter streamWriter = new StreamWriter(work);
				streamWriter.Write(csv);
				streamWriter.Close();
				streamWriter.Dispose();
			}
		}

		/// <summary>
		/// Shows the remembered port when one is stored, and otherwise the current port name of
		/// serialPort1.
		/// </summary>
		private void UpdateProgressSearchForSerialPort()
		{
			if (lastComPortUsed != "")
			{
				Updatelabel1("Searching for Analyzer on port " + lastComPortUsed);
				return;
			}
			Updatelabel1("Searching for Analyzer on port " + serialPort1.PortName);
		}
	}
}
