using Xunit;

public class BCReportRuleTests
{
    readonly BCReport.Misc misc = new BCReport.Misc();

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
        misc.ExtractNextArg(ref version, ref version, "-");
        Assert.Equal("1.19V", version);
    }

    [Fact]
    public void Modbus_crc16_gives_the_check_value()
    {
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
        Assert.Equal("CBF43926,123456789", text);
    }

    [Theory]
    [InlineData(false, "14:06")]
    [InlineData(true, "14:06:30")]
    public void Bcd_time_stamp_becomes_date_and_time(bool withSeconds, string time)
    {
        string date = string.Empty, got = string.Empty;
        misc.Convert_BCD_YYMMDDWWHHMMSS_to_date_time_strings("15120506140630", ref date, ref got, withSeconds);
        Assert.Equal("12/05/2015", date);
        Assert.Equal(time, got);
    }

    [Fact]
    public void Log_tick_and_extended_discharge_figures_follow_the_multiplier()
    {
        Assert.Equal(60.0, misc.UnitDataLogTickSecondsFromMultiplier(4));
        Assert.Equal(2.0, misc.CalculateExtendedDischargeRuntimeFromDatapointCount_Ver200only(2, 240));
        Assert.Equal("0.5h|1h|1.5h|2h|2.5h|3h", misc.CreateExtendedDischargeTimePercentTicks(2, "UsbGen003"));
        Assert.Equal(12.5 * 10 * 30, misc.CalcWattSeconds(2, 12.5, 10));
        Assert.Equal(10 * 30.0, misc.CalcAmpSeconds(2, 10));
    }
}
