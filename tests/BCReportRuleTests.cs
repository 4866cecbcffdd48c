/*
 * Checks the helper classes Misc, CRC_Modbus and Crc32 against fixed inputs. Private Form1 methods
 * are also called through reflection on a started form, to check record checkcodes, the clock
 * calibration range and the parsing of DDR replies.
 */
using System.Linq;
using System.Reflection;
using System.Windows.Forms;
using Xunit;

public class BCReportRuleTests
{
    /// <summary>
    /// xUnit makes a new class instance for each test, so no test sees another's Misc.
    /// </summary>
    readonly BCReport.Misc misc = new BCReport.Misc();

    /// <summary>
    /// The text before the first delimiter goes to the destination, and the source keeps what
    /// follows it. With no delimiter the whole source moves over and the source becomes empty. A
    /// trailing BEL delimiter leaves CR LF in the destination.
    /// </summary>
    [Theory]
    [InlineData("comport,COM7,lock", ",", "comport", "COM7,lock")]
    [InlineData("COM7", ",", "COM7", "")]
    [InlineData("WWW.DORVORIX.EXAMPLE\r\n\a", "\a", "WWW.DORVORIX.EXAMPLE\r\n", "")]
    public void ExtractNextArg_takes_the_text_before_the_first_delimiter(string src, string delim, string dest, string rest)
    {
        string got = "old";
        misc.ExtractNextArg(ref src, ref got, delim);
        Assert.Equal(dest, got);
        Assert.Equal(rest, src);
    }

    [Fact]
    public void ExtractNextArg_into_its_own_source_keeps_the_head()
    {
        string version = "1.19V-1";
        // The same variable is passed as both source and destination, and the head "1.19V" wins
        // over the remainder.
        misc.ExtractNextArg(ref version, ref version, "-");
        Assert.Equal("1.19V", version);
    }

    [Fact]
    public void Modbus_crc16_gives_the_check_value()
    {
        // The CRC-16/MODBUS check value of "123456789" is 0x4B37, starting from 0xFFFF, which is
        // split here into two bytes.
        int low = 0xFF, high = 0xFF;
        foreach (char c in "123456789")
        {
            new BCReport.CRC_Modbus().crc16byte(ref low, ref high, c);
        }
        Assert.Equal(0x4B37, high << 8 | low);
    }

    [Fact]
    public void Crc32_checksum_goes_in_front_of_the_text()
    {
        string text = "123456789";
        new BCReport.Crc32().ChecksumOnString(ref text);
        // The CRC-32 check value of "123456789" is CBF43926. It is written in upper-case hex with
        // a comma in front of the text.
        Assert.Equal("CBF43926,123456789", text);
    }

    [Theory]
    [InlineData(false, "14:06")]
    [InlineData(true, "14:06:30")]
    public void Bcd_time_stamp_becomes_date_and_time(bool withSeconds, string time)
    {
        string date = string.Empty, got = string.Empty;
        // The digits split as YY=15, MM=12, DD=05, WW=06, HH=14, MM=06, SS=30. The date comes out
        // month first, WW is not used, and the seconds appear only when asked for.
        misc.Convert_BCD_YYMMDDWWHHMMSS_to_date_time_strings("15120506140630", ref date, ref got, withSeconds);
        Assert.Equal("12/05/2015", date);
        Assert.Equal(time, got);
    }

    [Fact]
    public void Log_tick_and_extended_discharge_figures_follow_the_multiplier()
    {
        // With multiplier 2 a tick is 30 s. So 240 points give 7200 s = 2.0, 10 A gives 10 × 30 =
        // 300 amp-seconds, and 12.5 V at 10 A gives 3750 watt-seconds. The ticks step by half an
        // hour up to 3 h.
        Assert.Equal(60.0, misc.UnitDataLogTickSecondsFromMultiplier(4));
        Assert.Equal(2.0, misc.CalculateExtendedDischargeRuntimeFromDatapointCount_Ver200only(2, 240));
        Assert.Equal("0.5h|1h|1.5h|2h|2.5h|3h", misc.CreateExtendedDischargeTimePercentTicks(2, "UsbGen003"));
        Assert.Equal(12.5 * 10 * 30, misc.CalcWattSeconds(2, 12.5, 10));
        Assert.Equal(10 * 30.0, misc.CalcAmpSeconds(2, 10));
    }

    static object Call(BCReportRun run, string method, params object[] args)
    {
        // Invoke wraps any exception the method throws in a TargetInvocationException.
        return typeof(BCReport.Form1).GetMethod(method, BindingFlags.Instance | BindingFlags.NonPublic).Invoke(run.Form, args);
    }

    [Theory]
    [InlineData("legacy", 0, true, "")]
    [InlineData("legacy", 1, false, "")]
    [InlineData("pipe", 1, true, "CHKERR")]
    public void Record_check_code_refuses_a_bad_legacy_record(string layout, int damage, bool accepted, string mark)
    {
        using (var run = new BCReportRun())
        {
            run.Start();
            // The eleven record bytes are fed to the CRC in order, except that the bytes at 7 and
            // 8, and at 9 and 10, go in swapped.
            int[] fields = { 0x00, 0x11, 0x12, 0x22, 0x10, 0x09, 12, 0x00, 0xFA, 0x03, 0x84 };
            int low = 0xFF, high = 0xFF;
            var crc = new BCReport.CRC_Modbus();
            foreach (int i in new[] { 0, 1, 2, 3, 4, 5, 6, 8, 7, 10, 9 })
            {
                crc.crc16byte(ref low, ref high, fields[i]);
            }
            string hex = string.Join(",", fields.Select(b => b.ToString("X2")));
            // The check code is written high byte first. Setting damage to 1 flips the lowest bit
            // of the low byte.
            string check = high.ToString("X2") + "," + (low ^ damage).ToString("X2");
            // In the legacy layout the check code comes after the bytes. In the pipe layout it
            // comes before them, and a fixed trailer follows.
            string record = layout == "legacy" ? "SN1," + hex + "," + check : "SN1|00," + check + "," + hex + ",00,00,04,1A";
            // A damaged legacy record is refused. A damaged pipe record is still accepted, but
            // debugStr1 ends in CHKERR, while an empty mark matches any ending.
            Assert.Equal(accepted, (bool)Call(run, "ParseDataRecord", "BC-7000", record, "", 1));
            Assert.EndsWith(mark, Ui.Private<string>(run.Form, "debugStr1").TrimEnd());
        }
    }

    /// <summary>
    /// The two range ends give 40 and 3F. Values just outside them, and an empty box, leave "00"
    /// and show the range message once.
    /// </summary>
    [Theory]
    [InlineData("0.999805", "40", 0)]
    [InlineData("1.000192", "3F", 0)]
    [InlineData("0.9998", "00", 1)]
    [InlineData("1.0002", "00", 1)]
    [InlineData("", "00", 1)]
    public void Measured_period_becomes_the_calibration_code_within_its_range(string period, string code, int messages)
    {
        using (var run = new BCReportRun())
        {
            run.Start();
            run.TypeKeyword("invalid report 6071");
            Ui.Find<TextBox>(run.Form, "txtBoxMeasuredPeriod").Text = period;
            var shown = Ui.CloseModals(() => Ui.Click(run.Form, "btnSetClockCalibration"));
            Assert.Equal(code, Ui.Find<Label>(run.Form, "label17").Text);
            Assert.Equal(messages, shown.Count(m => m == "Input must be between 0.999805 to 1.000192 seconds.  Check your measurement setup"));
        }
    }

    [Theory]
    [InlineData("26121300203508002612130023\r\n", "000000000000000000")]
    [InlineData("26121300203508002612130023050800\r\n", "0000000000000000ZZ")]
    [InlineData("26121300203508002612130023050800\r\n", "00000000000000")]
    [InlineData("2612130020350800261213002305ZZ00\r\n", "000000000000000000")]
    public void Ddr_reply_that_cannot_be_parsed_gives_a_negative_result(string time, string data)
    {
        using (var run = new BCReportRun())
        {
            run.Start();
            // As the DDR job leaves them: one record of 9 bytes and the two replies.
            var fields = new (string, object)[] { ("ddr_raw_time", time), ("ddr_raw_data", data + "\r\n"), ("ddrRecSize", 9), ("ddrLogRecIndex", 1) };
            foreach (var (name, value) in fields)
            {
                typeof(BCReport.Form1).GetField(name, BindingFlags.Instance | BindingFlags.NonPublic).SetValue(run.Form, value);
            }
            Assert.True((int)Call(run, "Parse_DDR_hexascii") < 0);
        }
    }
}
