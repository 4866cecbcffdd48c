/*
 * Loads test data files from disc into the form and checks the values parsed from them, the
 * checkcode warning, print preview and printing, the layouts unlocked by keywords, and the CSV
 * export. CreateTestFile makes a file in the run folder, and Rewrite changes one and signs it
 * again with Crc32, so that only the intended change differs. LoadFromDisc and CloseModals give
 * back the texts of the boxes shown, so a clean load yields only the open dialog's title.
 */
using System.IO;
using System.Linq;
using System.Reflection;
using System.Windows.Forms;
using Xunit;

public class BCReportDiscTests
{
    const string OpenTitle = "Open test data file";
    const string Tampered = "File checkcode is invalid. File may have been tampered with.";

    /// <summary>
    /// Raw voltage counts scale per model: at 24.5 V the last point reads 24.5 × 20 = 490 on a
    /// BC-6000 and 24.5 × 100 = 2450 on the other two.
    /// </summary>
    [Theory]
    [InlineData("6000", 20)]
    [InlineData("7000", 100)]
    [InlineData("8000", 100)]
    public void Created_test_file_loads_back_from_disc(string model, int countsPerVolt)
    {
        using (var run = new BCReportRun())
        {
            run.Start();
            string file = run.CreateTestFile(model, "B77", volts: "24.5", c1: "90", volts24: true);
            Assert.Equal(new[] { OpenTitle }, run.LoadFromDisc(file));
            Assert.True(Ui.Find<Button>(run.Form, "btnPrintReport").Enabled);
            Assert.Equal("123456", Ui.Find<Label>(run.Form, "label16").Text);
            Assert.Equal("BC-" + model, run.Field<string>("modelNumber"));
            Assert.Equal(new[] { "B77", "G-243", "Ann" }, new[] { run.Field<string>("sbatterySN"), run.Field<string>("sbatteryModel"), run.Field<string>("stestPerson") });
            Assert.Equal(new[] { "11/12/2022", "10:09" }, new[] { run.Field<string>("sunit_testdate_dt"), run.Field<string>("sunit_testtime") });
            // A c1 value of "90" in the file reads back as 900.
            Assert.Equal(new[] { 24, 250, 900 }, new[] { run.Field<int>("unit_testvolt"), run.Field<int>("unit_testamps_100mA"), run.Field<int>("unit_C1percent") });
            Assert.Equal(20.0, run.Field<double>("unit_EPV"), 3);
            Assert.Equal(216, run.Field<int>("voltageRecordsRetrieved"));
            Assert.Equal(24.5 * countsPerVolt, run.Field<double[]>("voltageDataPoints_RAW")[215]);
        }
    }

    [Fact]
    public void A_file_of_no_known_type_is_not_compatible()
    {
        using (var run = new BCReportRun())
        {
            run.Start();
            string file = Path.Combine(run.Folder, "other.tdf");
            // A file whose type field is unknown is refused, and Print stays disabled.
            File.WriteAllText(file, "00000000,XYZ|B1\r\n\a1\r\n\a");
            Assert.Contains("The file is not compatible.", run.LoadFromDisc(file));
            Assert.False(Ui.Find<Button>(run.Form, "btnPrintReport").Enabled);
        }
    }

    [Fact]
    public void A_file_follows_its_own_model_rule_whatever_was_loaded_before()
    {
        using (var run = new BCReportRun())
        {
            run.Start();
            run.LoadFromDisc(run.CreateTestFile("6000", "B76"));
            // The operator mode follows each file's own model, so the BC-7000 file loaded second
            // does not inherit the BC-6000 rule.
            Assert.Equal(run.Field<int>("OPERMODE_DISCHARGE"), run.Field<int>("operatorMode"));
            run.LoadFromDisc(run.CreateTestFile("7000", "B77"));
            Assert.Equal(run.Field<int>("OPERMODE_CAPACITY"), run.Field<int>("operatorMode"));
        }
    }

    [Fact]
    public void A_changed_file_loads_with_the_tamper_warning()
    {
        using (var run = new BCReportRun())
        {
            run.Start();
            string file = run.CreateTestFile("7000", "B78");
            // The name is changed without re-signing, so the checkcode no longer matches the text.
            File.WriteAllText(file, File.ReadAllText(file).Replace("testPerson,Ann", "testPerson,Bob"));
            // The changed file still loads and enables Print. The warning is shown after the open
            // dialog, and the flag stays set until a file with a valid checkcode is loaded.
            Assert.Equal(new[] { OpenTitle, Tampered }, run.LoadFromDisc(file));
            Assert.Equal("Bob", run.Field<string>("stestPerson"));
            Assert.True(Ui.Find<Button>(run.Form, "btnPrintReport").Enabled);
            Assert.True(run.Field<bool>("fileMayHaveBeenTampered"));
            Assert.Equal(new[] { OpenTitle }, run.LoadFromDisc(run.CreateTestFile("7000", "B78")));
            Assert.False(run.Field<bool>("fileMayHaveBeenTampered"));
        }
    }

    [Fact]
    public void Print_previews_the_loaded_report_and_prints_it_to_the_pdf_printer()
    {
        using (var run = new BCReportRun())
        {
            run.Start();
            run.LoadFromDisc(run.CreateTestFile("8000", "B79"));
            var preview = run.Field<PrintPreviewDialog>("printPreviewDialog1");
            // PDFs in HOME/PDF are counted before printing, so that a new file can be told apart
            // from ones already there.
            string pdfFolder = Path.Combine(System.Environment.GetEnvironmentVariable("HOME"), "PDF");
            int pdfsBefore = Directory.Exists(pdfFolder) ? Directory.GetFiles(pdfFolder).Length : 0;
            System.Drawing.Printing.PreviewPageInfo[] pages = null;
            // The preview's own "Printing" progress form is left to it; once the page is drawn,
            // the preview's print button is pressed and the preview closed.
            var shown = Ui.CloseModals(() => Ui.Click(run.Form, "btnPrintReport"), f =>
            {
                if (f == preview)
                {
                    // Waits up to 10 s until the preview control's private page list is set, which
                    // means the page has been drawn. The first toolbar button is then pressed by
                    // calling the toolbar's protected OnButtonClick through reflection.
                    Ui.Pump(() => (pages = Ui.Private<System.Drawing.Printing.PreviewPageInfo[]>(preview.PrintPreviewControl, "page_infos")) != null, 10000);
                    ToolBar bar = preview.Controls.OfType<ToolBar>().Single();
                    typeof(ToolBar).GetMethod("OnButtonClick", BindingFlags.Instance | BindingFlags.NonPublic).Invoke(bar, new object[] { new ToolBarButtonClickEventArgs(bar.Buttons[0]) });
                    f.Close();
                }
                return f == preview || f.Text == "Printing";
            });
            // The preview's title is the first text recorded. Every text after it must be the
            // "Printing" progress form.
            Assert.Equal(preview.Text, shown[0]);
            Assert.All(shown.Skip(1), text => Assert.Equal("Printing", text));
            // The loaded report fits on exactly one preview page.
            Assert.Single(pages);
            Assert.False(run.Field<bool>("printPreviewDialog1Busy"));
            // Printing has finished once the PDF folder holds more files than before, waiting up
            // to 30 s.
            Assert.True(Ui.Pump(() => Directory.Exists(pdfFolder) && Directory.GetFiles(pdfFolder).Length > pdfsBefore, 30000));
        }
    }

    /// <summary>
    /// Only "6071" and "daisybud" unhide anything, and only "daisybud" shows the debug tabs and
    /// widens the form from 435 to 1480.
    /// </summary>
    [Theory]
    [InlineData("invalid report", false, false, 700, 435)]
    [InlineData("invalid report 6071", true, false, 700, 435)]
    [InlineData("invalid report daisybud", true, true, 700, 1480)]
    public void Keywords_mask_while_typed_and_unhide_parts(string keyword, bool group, bool tabs, int height, int width)
    {
        using (var run = new BCReportRun())
        {
            run.Start();
            TextBox box = Ui.Find<TextBox>(run.Form, "textBoxBatterySN");
            // Typing the keyword into the battery serial box masks it with '*'.
            run.TypeKeyword(keyword, click: false);
            Assert.Equal('*', box.PasswordChar);
            // Clicking with nothing more typed empties the box and takes the mask off again.
            run.TypeKeyword("", click: true);
            Assert.Equal(new object[] { group, tabs, height, width, "", '\0' },
                new object[] { Ui.Find<GroupBox>(run.Form, "groupBox1").Visible, Ui.Find<TabControl>(run.Form, "tabControlGKdebug").Visible, run.Form.Height, run.Form.Width, box.Text, box.PasswordChar });
        }
    }

    [Fact]
    public void Debug_write_appends_hello_to_the_debug_file()
    {
        using (var run = new BCReportRun())
        {
            run.Start();
            run.ShowTab("tabPage2");
            Ui.Click(run.Form, "button1");
            Ui.Click(run.Form, "button1");
            // Each click appends one "Hello" line to the debug file, so two clicks give two lines.
            Assert.Equal("Hello\r\nHello\r\n", run.Read(@"\\debughost.example\Users\Public\debug.txt"));
        }
    }

    /// <summary>
    /// The tail replaces ",FF,85" at the end of a record. FF with a percent sets the pass value to
    /// ten times that percent, and the flag is raised for 85 but not for 90. A tail of 02 or 01
    /// alone gives 800 or 1000 and raises the 80% or the 100% flag.
    /// </summary>
    [Theory]
    [InlineData("FF,85", 850, "unit_C1_85percent")]
    [InlineData("FF,90", 900, null)]
    [InlineData("02", 800, "unit_C1_80percent")]
    [InlineData("01", 1000, "unit_C1_100percent")]
    public void Pass_threshold_comes_from_the_record_flags_or_percent(string tail, int passValue, string flag)
    {
        using (var run = new BCReportRun())
        {
            run.Start();
            string file = Rewrite(run.CreateTestFile("8000", "B80"), ",FF,85\r\n", "," + tail + "\r\n");
            Assert.Equal(new[] { OpenTitle }, run.LoadFromDisc(file));
            Assert.Equal(passValue, run.Field<int>("C1_percentPassValue"));
            foreach (string name in new[] { "unit_C1_80percent", "unit_C1_85percent", "unit_C1_100percent" })
            {
                // Checking all three names proves that at most one pass flag is set, and none for
                // the FF,90 row.
                Assert.Equal(name == flag, run.Field<bool>(name));
            }
        }
    }

    /// <summary>Changes a test file's text and gives it a matching checkcode again.</summary>
    static string Rewrite(string file, string from, string to)
    {
        string text = File.ReadAllText(file);
        // The old checkcode and its comma are cut off first, and the Replace acts only on the text
        // that follows them. ChecksumOnString then puts a new code in front.
        text = text.Substring(text.IndexOf(',') + 1).Replace(from, to);
        new BCReport.Crc32().ChecksumOnString(ref text);
        File.WriteAllText(file, text);
        return file;
    }

    // The test files log operator mode 2 (discharge for a BC-6000, which numbers the modes from
    // 0, so its capacity mode is 1) and multiplier 0, here 1 for 15 s discharge rows. A file
    // named in upper case keeps its data beside the CSV.
    [Theory]
    [InlineData("6000", "1", ".tdf", "", ",,")]
    [InlineData("8000", "2", ".TDF", "", ",,")]
    [InlineData("6000", "2", ".tdf", "0:", ",")]
    public void Csv_data_points_are_scaled_per_model(string model, string capacityMode, string extension, string hours, string gap)
    {
        using (var run = new BCReportRun())
        {
            run.Start();
            // The log header's operator mode is replaced with the row's mode, and its multiplier
            // is set to 1.
            string file = Rewrite(run.CreateTestFile(model, "B81", volts: "12.5"), "e001,0,2,0,", "e001,0," + capacityMode + ",1,");
            // The first argument is evaluated before the assignment, so the file is moved from its
            // old name to the new extension and file then holds the new name.
            File.Move(file, file = Path.ChangeExtension(file, extension));
            string data = File.ReadAllText(file);
            run.ShowTab("tabPage1");
            // ChooseFile answers the open dialog with this file.
            Ui.CloseModals(() => Ui.Click(run.Form, "btnLoadFile"), Ui.ChooseFile(file));
            string[] csv = File.ReadAllLines(Path.ChangeExtension(file, ".csv"));
            Assert.Contains("\"EPV:\", 10.00", csv);
            // With 15 s rows, point 215 is at 215 × 15 = 3225 s, or 53:45, and the row at 54:00
            // reads 0.00. BC-6000 discharge rows carry an hours field and one fewer empty column.
            Assert.Contains("\"Data:\",,,\"" + hours + "00:00\"" + gap + "12.50", csv);
            Assert.Contains("\"Data:\",,,\"" + hours + "53:45\"" + gap + "12.50", csv);
            Assert.Contains("\"Data:\",,,\"" + hours + "54:00\"" + gap + "0.00", csv);
            // Exporting leaves the data file byte for byte unchanged.
            Assert.Equal(data, File.ReadAllText(file));
        }
    }
}
