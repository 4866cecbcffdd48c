/*
 * Drives BCReport's start-up through BCReportRun, where each test gets a fresh run folder as the
 * working folder. It starts Form1 and then checks three things: the modal texts collected in
 * Shown, the form's state, and the marker and config files read back from that folder.
 */
using System.IO;
using System.Linq;
using System.Windows.Forms;
using Xunit;

public class BCReportStartTests
{
    [Fact]
    public void First_run_decline_closes_and_writes_nothing()
    {
        using (var run = new BCReportRun(agreed: false))
        {
            var form = run.Start("btnDecline");
            Ui.Pump(() => form.IsDisposed, 5000);
            Assert.Equal(new[] { "License Agreement" }, run.Shown);
            Assert.True(form.IsDisposed);
            // The only entry left is the "C:" folder that BCReportRun itself creates, so declining
            // writes neither the marker nor a config.
            Assert.Equal(new[] { "C:" }, Directory.GetFileSystemEntries(run.Folder).Select(Path.GetFileName));
        }
    }

    [Fact]
    public void First_run_agree_installs_writes_marker_and_config_then_opens()
    {
        using (var run = new BCReportRun(agreed: false))
        {
            var form = run.Start("btnAgree");
            // No unit is started and no config is given, so the licence prompt is followed by a
            // second message saying no unit was found.
            Assert.Equal(2, run.Shown.Count);
            Assert.Equal("License Agreement", run.Shown[0]);
            Assert.StartsWith("Unit was not detected.", run.Shown[1]);
            Assert.True(form.Visible);
            Assert.Equal(BCReportRun.Title + "\r\n", run.Read(BCReportRun.Marker));
            // The config written on first run has an empty comport and model, and its size 287,435
            // is the size the form opens at.
            Assert.Equal("comport,\r\nmodel,\r\nlastHeightWidth,287,435\r\n", run.Read(BCReportRun.Config));
            Assert.Equal(new[] { 287, 435 }, new[] { form.Height, form.Width });
        }
    }

    [Theory]
    [InlineData("100,2000", 280, 2000)]
    [InlineData("500,300", 500, 435)]
    public void Config_is_read_with_clamps_lock_and_data_root_then_written_back(string heightWidth, int height, int width)
    {
        string config = "comport,com9,Lock\r\nmodel,BC-7000\r\nlastHeightWidth," + heightWidth + "\r\naltRootFolderForData,alt\\\r\n";
        using (var run = new BCReportRun(config: config))
        {
            var form = run.Start();
            Assert.Empty(run.Shown);
            // The "com9" entry with the Lock flag appears as the single port "COM9".
            Assert.Equal(new object[] { "COM9" }, Ui.Find<ListBox>(form, "listBox1").Items.Cast<object>());
            Assert.Equal(new[] { height, width }, new[] { form.Height, form.Width });
            Assert.True(Directory.Exists(@"alt\Torrinex\BC-6000\"));
            Assert.True(Directory.Exists(@"alt\Torrinex\BC-8000\"));
            Ui.Click(form, "btnExit");
            // The written-back config puts lastHeightWidth before model and keeps the alt\ data
            // root, and any non-empty comport value is accepted.
            Assert.Matches("^comport,[^\r\n]+\r\nlastHeightWidth," + height + "," + width + "\r\nmodel,BC-7000\r\naltRootFolderForData,alt\\\\\r\n$", run.Read(BCReportRun.Config));
        }
    }
}
