/*
 * Stand-in for a BC-6000, BC-7000 or BC-8000 battery analyzer on its USB serial port, so that
 * BCReport can be run and tested without the device. socat gives it a pseudo-terminal linked
 * as the port BCReport opens (stubs/analyzer, README) and it speaks the analyzer's text
 * protocol on standard input and output: a command ends in CR, a reply in BEL, except the QR
 * EEPROM reads. It holds the unit's state (serial number, clock, clock calibration, the last
 * test with its voltage log, the DDR log in its EEPROM) and computes every answer from it.
 *
 *   mono Analyzer.exe BC-6000|BC-7000|BC-8000 [busy] [noddr] [noisy]
 *   busy: the unit reports a test in progress; noddr: a BC-8000 without a DDR log (the others
 *   never have one); noisy: its reply to the log count request arrives garbled.
 *
 * DDR record layout, the same as in Form1.Parse_DDR_hexascii: byte 0 the flags (the stage),
 * bytes 1-4 the time stamp in tenths of a second, bytes 5-6 the volts and bytes 7-8 the amps
 * in hundredths, each high byte first; the rest of the record is unused.
 */
using System;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Text;
using BCReport;

namespace Analyzer
{
    class Unit
    {
        const string Ack = "k\r\n\a";
        const string Unknown = "?\r\n\a";
        const int TestVolts = 12;
        const int TestAmps100mA = 250;
        const double EndPointVolts = 10.5;
        const int NominalLogPoints = 240;       // one hour of 15 s points is 100 % C1
        const int DdrBase = 0x100;
        const int DdrRecSize = 16;
        const int DdrTimeStart = 0x44;
        const int DdrTimeEnd = 0x4C;

        readonly CRC_Modbus crc = new CRC_Modbus();
        readonly Misc misc = new Misc();
        readonly string model;
        readonly bool busy;
        readonly bool noisy;
        readonly double voltsPerCount;
        readonly int[] log = new int[216];
        readonly byte[] eeprom = new byte[0x10000];
        readonly int ddrRecords;
        readonly DateTime testStart;
        string serialNumber = "000123";
        // Its clock, not set since it drifted, runs 90 minutes behind this machine's.
        TimeSpan clockOffset = TimeSpan.FromMinutes(-90);
        int calibration;
        int logBlock;

        public Unit(string model, bool busy, bool ddr, bool noisy)
        {
            this.model = model;
            this.busy = busy;
            this.noisy = noisy;
            voltsPerCount = model == "BC-6000" ? 0.05 : 0.01;
            // The last test: a 12 V battery discharged at 25 A from 12.7 V down to the end-point
            // voltage, one log point every 15 s, ending now.
            for (int i = 0; i < log.Length; i++)
            {
                double volts = 12.7 - (12.7 - EndPointVolts) * Math.Pow(i / (log.Length - 1.0), 3);
                log[i] = (int)Math.Round(volts / voltsPerCount);
            }
            testStart = Clock().AddSeconds(-15 * log.Length);
            if (ddr)
            {
                ddrRecords = WriteDdrLog();
            }
        }

        DateTime Clock()
        {
            return DateTime.Now + clockOffset;
        }

        static int Bcd(int value)
        {
            return value / 10 << 4 | value % 10;
        }

        string Hex(int value)
        {
            return misc.ByteTo2HexDigit((byte)value);
        }

        /// <summary>
        /// A deep discharge recovery run, one record each 15 minutes, into the EEPROM with its
        /// start and end time stamps; returns the number of records.
        /// </summary>
        int WriteDdrLog()
        {
            int[] stages = { 0, 1, 1, 1, 1, 2, 3, 3, 3, 3, 4 };
            int tenthsPerRecord = 15 * 60 * 10;
            DateTime start = Clock().AddSeconds(-(stages.Length - 1) * tenthsPerRecord / 10);
            for (int i = 0; i < stages.Length; i++)
            {
                int at = DdrBase + i * DdrRecSize;
                int tenths = i * tenthsPerRecord;
                int centivolts = 320 + i * 95;
                int centiamps = stages[i] == 1 ? 50 : stages[i] == 3 ? 200 : 0;
                byte[] record = { (byte)stages[i], (byte)(tenths >> 24), (byte)(tenths >> 16), (byte)(tenths >> 8), (byte)tenths,
                    (byte)(centivolts >> 8), (byte)centivolts, (byte)(centiamps >> 8), (byte)centiamps };
                record.CopyTo(eeprom, at);
            }
            WriteBcdTimeStamp(DdrTimeStart, start);
            WriteBcdTimeStamp(DdrTimeEnd, start.AddSeconds((stages.Length - 1) * tenthsPerRecord / 10));
            return stages.Length;
        }

        /// <summary>YY MM DD WW HH MM SS in BCD, as the unit's clock chip keeps them.</summary>
        void WriteBcdTimeStamp(int at, DateTime t)
        {
            int[] parts = { t.Year % 100, t.Month, t.Day, (int)t.DayOfWeek, t.Hour, t.Minute, t.Second };
            for (int i = 0; i < parts.Length; i++)
            {
                eeprom[at + i] = (byte)Bcd(parts[i]);
            }
        }

        /// <summary>
        /// The test record "SN|00,check,flags,date,time,volts,amps,C1,run time,EPV,pass flags":
        /// hex bytes, words high byte first, the Modbus CRC-16 over the fields after it with
        /// words fed low byte first.
        /// </summary>
        string Record()
        {
            int c1Tenths = log.Length * 1000 / NominalLogPoints;
            int[] bytes = { 0, Bcd(testStart.Month), Bcd(testStart.Day), Bcd(testStart.Year % 100), Bcd(testStart.Hour), Bcd(testStart.Minute), TestVolts };
            int[] words = { TestAmps100mA, c1Tenths, log.Length * 15 / 6, (int)Math.Round(EndPointVolts / voltsPerCount) };
            int low = 0xFF;
            int high = 0xFF;
            string fields = string.Empty;
            foreach (int b in bytes)
            {
                crc.crc16byte(ref low, ref high, b);
                fields += "," + Hex(b);
            }
            foreach (int w in words)
            {
                crc.crc16byte(ref low, ref high, w & 0xFF);
                crc.crc16byte(ref low, ref high, w >> 8);
                fields += "," + Hex(w >> 8) + "," + Hex(w & 0xFF);
            }
            // Pass flags 3: the 85 % C1 threshold.
            return serialNumber + "|00," + Hex(high) + "," + Hex(low) + fields + ",03\r\n\a";
        }

        /// <summary>QR: hex text of the EEPROM from the address, CR LF after each block.</summary>
        string ReadEeprom(string request)
        {
            int address = int.Parse(request.Substring(0, 4), NumberStyles.HexNumber);
            int length = int.Parse(request.Substring(4, 4), NumberStyles.HexNumber);
            int block = int.Parse(request.Substring(8, 2), NumberStyles.HexNumber);
            var reply = new StringBuilder();
            for (int i = 0; i < length; i++)
            {
                reply.Append(Hex(eeprom[(address + i) & 0xFFFF]));
                if ((i + 1) % block == 0 || i == length - 1)
                {
                    reply.Append("\r\n");
                }
            }
            return reply.ToString();
        }

        public string Answer(string command)
        {
            if (command == string.Empty)
            {
                return "\r\n\a";
            }
            if (command == "?cofko")
            {
                // URL, model and firmware, battery volts with "t" while testing, options (the
                // first character as a byte; bit 0: the extended 'e' data is there), mode.
                string firmware = model == "BC-6000" ? "V1.0-04" : model == "BC-7000" ? "V1.19-0516" : "V4.02-0516";
                string battery = (log[0] * voltsPerCount).ToString("0.0", CultureInfo.InvariantCulture) + "V-" + (busy ? "t" : "1");
                return "WWW.DORVORIX.EXAMPLE," + model + " " + firmware + "," + battery + "," + (model == "BC-6000" ? "6" : "7") + ",0\r\n\a";
            }
            if (command == "r0")
            {
                return Record();
            }
            if (command == "d")
            {
                logBlock = 0;
                // On a noisy line a "1" of the count arrives as an "l".
                return (noisy ? log.Length.ToString().Replace('1', 'l') : log.Length.ToString()) + "\r\n\a";
            }
            if (command == "D")
            {
                string block = string.Join(",", log.Skip(16 * logBlock).Take(16));
                logBlock++;
                return block + "\r\n\a";
            }
            if (command == "e")
            {
                // First multiplier, operator mode (2: capacity), multiplier, data version,
                // discharge mode time and minimum hours.
                return "1,2,1,UsbGen003,0000,0000\r\n\a";
            }
            if (command == "T")
            {
                return Clock().ToString("MMddyyHHmmss", CultureInfo.InvariantCulture) + "\r\n\a";
            }
            DateTime set;
            if (command.StartsWith("tparky") && DateTime.TryParseExact(command.Substring(6), "MMddyyHHmmss", CultureInfo.InvariantCulture, DateTimeStyles.None, out set))
            {
                clockOffset = set - DateTime.Now;
                return Ack;
            }
            if (command.StartsWith("sparky") && command.Length > 6)
            {
                serialNumber = command.Substring(6);
                return Ack;
            }
            if (command == "Z")
            {
                return Hex(calibration) + "\r\n\a";
            }
            if (command.StartsWith("zparky") && command.Length == 8 && int.TryParse(command.Substring(6), NumberStyles.HexNumber, CultureInfo.InvariantCulture, out int code))
            {
                calibration = code;
                return Ack;
            }
            if (command == "Q?")
            {
                return ddrRecords == 0 ? "255,0,0,0\r\n\a" : "1," + ddrRecords + "," + DdrRecSize + "," + DdrBase + "\r\n\a";
            }
            if (command.StartsWith("QR") && command.Length == 12)
            {
                return ReadEeprom(command.Substring(2));
            }
            return Unknown;
        }
    }

    static class Program
    {
        static void Main(string[] args)
        {
            var unit = new Unit(args[0], args.Contains("busy"), args[0] == "BC-8000" && !args.Contains("noddr"), args.Contains("noisy"));
            Stream input = Console.OpenStandardInput();
            Stream output = Console.OpenStandardOutput();
            var command = new StringBuilder();
            int c;
            while ((c = input.ReadByte()) >= 0)
            {
                if (c != '\r')
                {
                    command.Append((char)c);
                    continue;
                }
                byte[] reply = Encoding.ASCII.GetBytes(unit.Answer(command.ToString()));
                output.Write(reply, 0, reply.Length);
                output.Flush();
                command.Clear();
            }
        }
    }
}
