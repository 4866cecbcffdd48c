using System;

namespace BCReport
{
    /// <summary>
    /// Text, hex and time helpers shared by the serial protocol, the .tdf files and the report.
    /// </summary>
    public class Misc
    {
        /// <summary>
        /// Takes the text before the first xdelim into xdest and leaves the text after it in
        /// xsrc; with no delimiter all of xsrc goes to xdest and xsrc becomes empty. xsrc is
        /// written before xdest, so both may be the same variable: "1.19V-1" with "-" gives
        /// "1.19V". Returns the delimiter's position, or -1 when there is none.
        /// </summary>
        public int ExtractNextArg(ref string xsrc, ref string xdest, string xdelim = ",")
        {
            string text = xsrc;
            int index = text.IndexOf(xdelim, StringComparison.Ordinal);
            if (index < 0)
            {
                xsrc = string.Empty;
                xdest = text;
                return index;
            }
            xsrc = text.Substring(index + xdelim.Length);
            xdest = text.Substring(0, index);
            return index;
        }

        /// <summary>
        /// Two hex characters from xindex as a byte value: "1F" gives 31. A field that is short
        /// or empty gives the digits it has, so an empty field reads as 0.
        /// </summary>
        public int AsciiHextoByte(string xs, int xindex = 0)
        {
            int value = 0;
            for (int i = xindex; i < xindex + 2 && i < xs.Length; i++)
            {
                value = (value << 4) | Convert.ToInt32(xs[i].ToString(), 16);
            }
            return value;
        }

        public string ByteTo2HexDigit(byte xb)
        {
            return xb.ToString("X2");
        }

        public void RemoveAll_CRLFBELL(ref string xs)
        {
            xs = xs.Replace("\r", string.Empty).Replace("\n", string.Empty).Replace("\a", string.Empty);
        }

        /// <summary>
        /// Splits a BCD time stamp in YYMMDDWWHHMMSS order (WW is the weekday and is not shown)
        /// into "MM/DD/20YY" and "HH:MM", or "HH:MM:SS" when xwithSeconds is set.
        /// </summary>
        public void Convert_BCD_YYMMDDWWHHMMSS_to_date_time_strings(string xbcd, ref string xdate, ref string xtime, bool xwithSeconds)
        {
            xdate = xbcd.Substring(2, 2) + "/" + xbcd.Substring(4, 2) + "/20" + xbcd.Substring(0, 2);
            xtime = xbcd.Substring(8, 2) + ":" + xbcd.Substring(10, 2);
            if (xwithSeconds)
            {
                xtime += ":" + xbcd.Substring(12, 2);
            }
        }

        /// <summary>
        /// One data log tick is 15 seconds times the multiplier.
        /// </summary>
        public double UnitDataLogTickSecondsFromMultiplier(int xmultiplier)
        {
            return 15.0 * xmultiplier;
        }

        /// <summary>
        /// Run time in hours of a log of xcount points, one tick apart.
        /// </summary>
        public double CalculateExtendedDischargeRuntimeFromDatapointCount_Ver200only(int xmultiplier, int xcount)
        {
            return xcount * UnitDataLogTickSecondsFromMultiplier(xmultiplier) / 3600.0;
        }

        /// <summary>
        /// Hour labels for the 25, 50, 75, 100, 125 and 150 % ticks of the report graph, '|'
        /// separated. The graph is one hour wide at 100 % for 15 s points, so 100 % is the
        /// multiplier in hours: multiplier 2 gives "0.5h|1h|1.5h|2h|2.5h|3h".
        /// </summary>
        public string CreateExtendedDischargeTimePercentTicks(int xmultiplier, string xversion)
        {
            string ticks = string.Empty;
            for (int percent = 25; percent <= 150; percent += 25)
            {
                if (ticks.Length > 0)
                {
                    ticks += "|";
                }
                ticks += (xmultiplier * percent / 100.0).ToString("0.##", System.Globalization.CultureInfo.InvariantCulture) + "h";
            }
            return ticks;
        }

        public double CalcWattSeconds(int xmultiplier, double xvolts, double xamps)
        {
            return xvolts * xamps * UnitDataLogTickSecondsFromMultiplier(xmultiplier);
        }

        public double CalcAmpSeconds(int xmultiplier, double xamps)
        {
            return xamps * UnitDataLogTickSecondsFromMultiplier(xmultiplier);
        }
    }
}
