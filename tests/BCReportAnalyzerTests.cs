/*
 * Drives the report form against a simulated analyzer, picked by the unit string given to
 * BCReportRun, through its own controls, and reads its private fields by name. Each test starts
 * the form, connects, then clicks buttons and waits on status text or a polled condition. The
 * tests assert on what Connect, WaitForStatus and CloseModals return as the texts of message boxes
 * shown, so an empty result means no box appeared. A suffix on the unit string, such as "busy",
 * "noisy" or "noddr", selects a variant of the same model. The settings tests type a keyword first
 * so that the hidden controls they use are shown.
 */
using System.IO;
using System.Linq;
using System.Windows.Forms;
using Xunit;

public class BCReportAnalyzerTests
{
    /// <summary>
    /// Only the BC-8000 row expects the DDR checkbox to be visible. For that row the image check
    /// compares pnlBC8000 with itself.
    /// </summary>
    [Theory]
    [InlineData("BC-6000", "6000", false)]
    [InlineData("BC-7000", "7000", false)]
    [InlineData("BC-8000", "8000", true)]
    public void Connect_finds_the_unit(string model, string picture, bool ddrBox)
    {
        using (var run = new BCReportRun(unit: model))
        {
            var form = run.Start();
            // The reference panel is looked up before connecting, so that the image the form shows
            // after connecting can be compared against it.
            var picture8000 = Ui.Find<Panel>(form, "pnlBC8000");
            Assert.Empty(run.Connect());
            Assert.True(run.Field<bool>("connectedToUnit"));
            Assert.Equal(model, run.Field<string>("modelNumber"));
            Assert.Equal("Found it", Ui.Find<Label>(form, "label1").Text);
            // Same checks reference identity, so each model's panel must show the very same image
            // object as pnlBC8000.
            Assert.Same(Ui.Find<Panel>(form, "pnlBC" + picture).BackgroundImage, picture8000.BackgroundImage);
            Assert.Equal(ddrBox, Ui.Find<CheckBox>(form, "cbDDRreport").Visible);
        }
    }

    [Fact]
    public void Connect_probes_the_COM_port_listed_after_another_entry()
    {
        using (var run = new BCReportRun(unit: "BC-7000"))
        {
            var form = run.Start();
            // Inserting an entry at index 0 pushes the COM port to a later place in the list, so a
            // connect that tried only the first entry would fail here.
            Ui.Find<ListBox>(form, "listBox1").Items.Insert(0, "/dev/ttyS0");
            Assert.Empty(run.Connect());
            Assert.True(run.Field<bool>("connectedToUnit"));
        }
    }

    [Fact]
    public void Connect_reports_a_unit_busy_testing()
    {
        using (var run = new BCReportRun(unit: "BC-8000 busy"))
        {
            run.Start();
            // The busy reply ends up as exactly this one message box, and the connected flag stays
            // false.
            Assert.Equal(new[] { "Busy testing.  Try again after test is finished." }, run.Connect());
            Assert.False(run.Field<bool>("connectedToUnit"));
            Assert.Equal(-2, run.Field<int>("startDiscoverResult"));
        }
    }

    [Fact]
    public void Load_from_analyzer_writes_tdf_and_csv_and_enables_print()
    {
        using (var run = new BCReportRun(unit: "BC-7000"))
        {
            var form = run.Start();
            run.Connect();
            Ui.Find<TextBox>(form, "textBoxBatterySN").Text = "B500";
            Ui.Find<TextBox>(form, "textBoxBatteryModel").Text = "G-243";
            // The click happens inside WaitForStatus, which returns once the status reads "Ready
            // for Report"; an empty result means no message box was raised on the way.
            Assert.Empty(run.WaitForStatus("Ready for Report", () => Ui.Click(form, "btnLoadDataFrom")));
            Assert.True(Ui.Find<Button>(form, "btnPrintReport").Enabled);
            // Single requires exactly one TDF whose name starts with the unit's serial and a year
            // beginning with 20.
            string tdf = Directory.GetFiles(run.Folder, @"c:\Torrinex\BC-7000\000123_20*.tdf").Single();
            // The CSV has the same base name as the TDF and records all 216 data points.
            Assert.Contains("\"Number Data Points Recorded:\",216", File.ReadAllText(tdf.Replace(".tdf", ".csv")));
            Assert.Equal(900, run.Field<int>("unit_C1percent"));

            // The file written from the analyzer loads from disc as well, in the next session, with
            // its check code intact.
            Ui.CloseModals(() => form.Close());
            run.Start();
            // Only the open dialog's title appears, with no tamper warning, so the checkcode
            // written with the file still matches its text.
            Assert.Equal(new[] { "Open test data file" }, run.LoadFromDisc(tdf));
            // The serial and model typed before the download come back from the file, not from the
            // text boxes of the new form.
            Assert.Equal(new[] { "B500", "G-243" }, new[] { run.Field<string>("sbatterySN"), run.Field<string>("sbatteryModel") });
        }
    }

    [Fact]
    public void Load_with_a_garbled_log_count_fails_and_the_unit_still_answers()
    {
        using (var run = new BCReportRun(unit: "BC-7000 noisy"))
        {
            var form = run.Start();
            run.Connect();
            Ui.Find<TextBox>(form, "textBoxBatterySN").Text = "B500";
            // The "noisy" unit garbles the log count reply, so the download stops at this error
            // and Print stays disabled.
            Assert.Empty(run.WaitForStatus("Error in response 3192", () => Ui.Click(form, "btnLoadDataFrom")));
            Assert.False(Ui.Find<Button>(form, "btnPrintReport").Enabled);
            // Connecting again after the failure reaches "Found it", which shows that the port and
            // the unit are still usable.
            Assert.Empty(run.WaitForStatus("Found it", () => Ui.Click(form, "btnConnect")));
            Assert.Equal("Found it", Ui.Find<Label>(form, "label1").Text);
        }
    }

    [Fact]
    public void Load_from_analyzer_needs_a_connection_and_a_battery_sn()
    {
        using (var run = new BCReportRun(unit: "BC-8000"))
        {
            var form = run.Start();
            Ui.Find<TextBox>(form, "textBoxBatterySN").Text = "B500";
            // Without a connection the click gives only this refusal. After connecting, a serial
            // made only of spaces is refused as blank.
            Assert.Equal(new[] { "Press the Connect button first." }, Ui.CloseModals(() => Ui.Click(form, "btnLoadDataFrom")));
            run.Connect();
            Ui.Find<TextBox>(form, "textBoxBatterySN").Text = "   ";
            Assert.Equal(new[] { "Enter a Battery Serial Number before proceeding." }, Ui.CloseModals(() => Ui.Click(form, "btnLoadDataFrom")));
            // chainState stays 0 through both refusals, so neither click started the download
            // chain.
            Assert.Equal(0, run.Field<int>("chainState"));
        }
    }

    [Fact]
    public void Ddr_report_writes_the_ddr_csv()
    {
        using (var run = new BCReportRun(unit: "BC-8000"))
        {
            var form = run.Start();
            run.Connect();
            Ui.Find<CheckBox>(form, "cbDDRreport").Checked = true;
            Ui.Find<TextBox>(form, "textBoxBatterySN").Text = "B600";
            // The job succeeds once its CSV file is written.
            var shown = Ui.CloseModals(() =>
            {
                Ui.Click(form, "btnLoadDataFrom");
                // Pump polls until the DDR result field leaves 0. This runs inside CloseModals so
                // that the "CSV ready" box it raises is dismissed and its text recorded.
                Ui.Pump(() => run.Field<int>("startGetDDRdataResult") != 0);
            });
            Assert.Equal(1, run.Field<int>("startGetDDRdataResult"));
            // ddrcsvFileName holds a name relative to the run folder, which is why it is combined
            // with Folder below.
            string csv = run.Field<string>("ddrcsvFileName");
            Assert.Equal(new[] { "DDR CSV file ready " + csv }, shown);
            string[] lines = File.ReadAllLines(Path.Combine(run.Folder, csv));
            Assert.Equal("Deep Discharge Recovery", lines[0]);
            Assert.Matches(@"^START \d\d/\d\d/20\d\d \d\d:\d\d:\d\d$", lines[1]);
            Assert.Equal(new[] { "0,START,3.20,0.00", "900,DDR1,4.15,0.50", "4500,DDR1 END,7.95,0.00", "5400,DDR2,8.90,2.00", "9000,DONE,12.70,0.00" },
                new[] { lines[4], lines[5], lines[9], lines[10], lines[14] });
            Assert.Equal(15, lines.Length);
        }
    }

    [Fact]
    public void Ddr_report_of_a_unit_without_ddr_data_says_no_data()
    {
        using (var run = new BCReportRun(unit: "BC-8000 noddr"))
        {
            var form = run.Start();
            run.ShowTab("tabPage2");
            run.Connect();
            // A "noddr" unit answers the DDR question, on the tab shown first, with a status of
            // "No Data".
            Assert.Empty(run.WaitForStatus("No Data", () => Ui.Click(form, "btnDDR_Rquestion")));
        }
    }

    /// <summary>
    /// Reads the unit's raw clock reply. Trailing CR, LF and BEL are trimmed, and the rest is
    /// parsed as MMddyyHHmmss, so "111222100900" becomes 12 Nov 2022 10:09:00.
    /// </summary>
    static System.DateTime UnitClock(BCReportRun run)
    {
        string reply = run.Field<string>("sgetDateTime").Trim('\r', '\n', '\a');
        return System.DateTime.ParseExact(reply, "MMddyyHHmmss", System.Globalization.CultureInfo.InvariantCulture);
    }

    [Fact]
    public void Date_and_time_set_then_read_back()
    {
        using (var run = new BCReportRun(unit: "BC-8000"))
        {
            var form = run.Start();
            // The keyword unhides the settings controls that the buttons below belong to.
            run.TypeKeyword("invalid report 6071");
            run.Connect();
            run.WaitForStatus("Success", () => Ui.Click(form, "button4GetDateTime"));
            // The simulated unit starts with its clock 89 to 91 minutes behind local time, so the
            // set step has a visible effect.
            Assert.InRange((System.DateTime.Now - UnitClock(run)).TotalMinutes, 89, 91);
            run.WaitForStatus("Done", () => Ui.Click(form, "btnSetDateTime2"));
            run.WaitForStatus("Success", () => Ui.Click(form, "button4GetDateTime"));
            // After the set, the read-back is within a minute of local time.
            Assert.InRange((System.DateTime.Now - UnitClock(run)).TotalMinutes, -1, 1);
            // The label text contains the unit's raw reply.
            Assert.Contains(run.Field<string>("sgetDateTime"), Ui.Find<Label>(form, "lbl2UnitVer").Text);
        }
    }

    [Fact]
    public void Serial_number_set_then_read_back_and_a_short_one_refused()
    {
        using (var run = new BCReportRun(unit: "BC-8000"))
        {
            var form = run.Start();
            run.TypeKeyword("invalid report 6071");
            run.Connect();
            Ui.Find<TextBox>(form, "textBoxPasswordSNchange").Text = "6071";
            Ui.Find<TextBox>(form, "textBoxSN2").Text = "65432";
            // Five characters are refused with this message before anything is sent. The
            // six-character serial that follows is accepted.
            Assert.Equal(new[] { "Must enter 6 characters Example: 000123" }, Ui.CloseModals(() => Ui.Click(form, "btnSetSN2")));
            Ui.Find<TextBox>(form, "textBoxSN2").Text = "654321";
            Assert.Empty(run.WaitForStatus("Success", () => Ui.Click(form, "btnSetSN2")));
            Ui.Click(form, "button5GetSN");
            // Pump returns whether the label reached the new serial before it gave up.
            Assert.True(Ui.Pump(() => Ui.Find<Label>(form, "label16").Text == "654321"));
        }
    }

    [Fact]
    public void Clock_calibration_set_then_read_back()
    {
        using (var run = new BCReportRun(unit: "BC-8000"))
        {
            var form = run.Start();
            run.TypeKeyword("invalid report 6071");
            run.Connect();
            Ui.Find<TextBox>(form, "txtBoxMeasuredPeriod").Text = "0.9999";
            Assert.Empty(run.WaitForStatus("Success", () => Ui.Click(form, "btnSetClockCalibration")));
            // The code sent for 0.9999 is shown in label17 right away. The get that follows must
            // report the same hex.
            Assert.Equal("5F", Ui.Find<Label>(form, "label17").Text);
            Ui.Click(form, "btnGetClockCalibration");
            Assert.True(Ui.Pump(() => Ui.Find<Label>(form, "label12").Text.StartsWith("Hex Value: 5F")));
        }
    }

    [Fact]
    public void Debug_tab_gets_the_record_then_the_log()
    {
        using (var run = new BCReportRun(unit: "BC-6000"))
        {
            var form = run.Start();
            run.ShowTab("tabPage1");
            run.Connect();
            Ui.Click(form, "btn_getrecords");
            // The record has to be fetched before the log, and the non-empty label9 shows that it
            // arrived.
            Assert.True(Ui.Pump(() => Ui.Find<Label>(form, "label9").Text.Length > 0));
            Ui.Click(form, "btnGetData");
            // The log download ends in exactly one CSV, named after the unit's serial.
            Assert.True(Ui.Pump(() => Directory.GetFiles(run.Folder, @"c:\Torrinex\BC-6000\000123_20*.csv").Length == 1));
            // The records list holds one more item than 14.
            Assert.Equal(1 + 14, Ui.Find<ListBox>(form, "listBoxRecords").Items.Count);
            Assert.Equal(216, run.Field<int>("voltageRecordsRetrieved"));
        }
    }

    [Fact]
    public void Cancel_stops_a_running_load()
    {
        using (var run = new BCReportRun(unit: "BC-8000"))
        {
            var form = run.Start();
            run.ShowTab("tabPage1");
            run.Connect();
            Ui.Find<TextBox>(form, "textBoxBatterySN").Text = "B700";
            // The cancel is sent once the chain has reached its date and time step, so the load is
            // really under way.
            run.WaitForStatus("Setting Date and Time", () => Ui.Click(form, "btnLoadDataFrom"));
            run.WaitForStatus("Cancelled", () => Ui.Click(form, "btn_cancel"));
            // Cancelling closes the serial port.
            Assert.False(run.Field<System.IO.Ports.SerialPort>("serialPort1").IsOpen);
            // The two-second wait lets any late write land before the test checks that no TDF was
            // made.
            System.Threading.Thread.Sleep(2000);
            Assert.Empty(Directory.GetFiles(run.Folder, @"c:\Torrinex\BC-8000\*.tdf"));
            Assert.False(Ui.Find<Button>(form, "btnPrintReport").Enabled);
        }
    }
}
