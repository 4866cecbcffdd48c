using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Reflection;
using System.Windows.Forms;

/// <summary>
/// A fresh run folder, as the README's start command prepares one, made the working folder:
/// BCReport's c:\Torrinex\... paths become plain names in it under Mono.
/// </summary>
sealed class BCReportRun : IDisposable
{
    public const string Title = "BC Report Version 20200405";
    public const string Marker = @"c:\Torrinex\USBdriverInstalled.txt";
    public const string Config = @"c:\Torrinex\BCReport.cfg";
    public readonly string Folder = Path.Combine(Path.GetTempPath(), "bcreport-" + Guid.NewGuid().ToString("N"));
    public BCReport.Form1 Form;
    public List<string> Shown;
    Process analyzer;

    /// <summary>
    /// With a unit ("BC-8000", or "BC-8000 noddr" and the like), the analyzer stand-in is
    /// started on COM7 in the run folder, as stubs/analyzer does, and the config points there.
    /// </summary>
    public BCReportRun(bool agreed = true, string config = null, string unit = null)
    {
        // Where Mono starts the PowerShell stand-in (see stubs/host).
        Directory.CreateDirectory(Path.Combine(Folder, "C:", "windows", "system32"));
        Environment.CurrentDirectory = Folder;
        if (agreed)
        {
            Directory.CreateDirectory(@"c:\Torrinex\");
            File.WriteAllText(Marker, Title + "\r\n");
        }
        if (unit != null)
        {
            config = "comport,COM7\r\n";
            string stub = Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "Analyzer.exe");
            analyzer = Process.Start(new ProcessStartInfo("socat", "pty,raw,echo=0,link=COM7 \"EXEC:mono " + stub + " " + unit + "\"") { UseShellExecute = false });
            Ui.Pump(() => File.Exists("COM7"), 5000);
        }
        if (config != null)
        {
            File.WriteAllText(Config, config);
        }
    }

    /// <summary>Connect, as the user presses it, until discovery has answered.</summary>
    public List<string> Connect()
    {
        var shown = Ui.CloseModals(() =>
        {
            Ui.Click(Form, "btnConnect");
            Ui.Pump(() => Field<int>("startDiscoverResult") != 0 && Ui.Find<Button>(Form, "button1Discover").Enabled);
        });
        return shown;
    }

    /// <summary>Keeps the UI going until the status line (label1) shows the text; returns what was shown meanwhile.</summary>
    public List<string> WaitForStatus(string status, Action act)
    {
        return Ui.CloseModals(() =>
        {
            act();
            Ui.Pump(() => Ui.Find<Label>(Form, "label1").Text == status, 30000);
        });
    }

    /// <summary>Creates and shows Form1 as Program does, answering the licence with the named button.</summary>
    public BCReport.Form1 Start(string button = null)
    {
        Shown = Ui.CloseModals(() => { Form = new BCReport.Form1(); Form.Show(); Application.DoEvents(); }, button == null ? null : Ui.Press(button), typeof(BCReport.Form1));
        return Form;
    }

    /// <summary>Types into the battery S/N box key by key, then clicks the box, as a user enters a keyword.</summary>
    public void TypeKeyword(string keyword, bool click = true)
    {
        TextBox box = Ui.Find<TextBox>(Form, "textBoxBatterySN");
        MethodInfo keyPress = typeof(Control).GetMethod("OnKeyPress", BindingFlags.Instance | BindingFlags.NonPublic);
        MethodInfo mouseUp = typeof(Control).GetMethod("OnMouseUp", BindingFlags.Instance | BindingFlags.NonPublic);
        foreach (char c in keyword)
        {
            keyPress.Invoke(box, new object[] { new KeyPressEventArgs(c) });
            box.AppendText(c.ToString());
        }
        if (click) mouseUp.Invoke(box, new object[] { new MouseEventArgs(MouseButtons.Left, 1, 5, 5, 0) });
    }

    /// <summary>Unlocks the debug tabs and shows the named one.</summary>
    public void ShowTab(string page)
    {
        if (!Ui.Find<TabControl>(Form, "tabControlGKdebug").Visible)
        {
            TypeKeyword("invalid report daisybud");
        }
        Ui.Find<TabControl>(Form, "tabControlGKdebug").SelectedTab = Ui.Find<TabPage>(Form, page);
    }

    /// <summary>Fills the test tab and creates a test file; returns its path.</summary>
    public string CreateTestFile(string model, string batterySN, string volts = "12.5", string c1 = "90", bool volts24 = false)
    {
        ShowTab("tabPage4");
        Ui.Find<RadioButton>(Form, "radBC" + model + "test").Checked = true;
        Ui.Find<TextBox>(Form, "textBoxCreateBattModel").Text = "G-243";
        Ui.Find<TextBox>(Form, "textBoxCreateBattSN").Text = batterySN;
        Ui.Find<TextBox>(Form, "textBoxCreateTestPerson").Text = "Ann";
        Ui.Find<TextBox>(Form, "textCreateVolts").Text = volts;
        Ui.Find<TextBox>(Form, "textCreateAmps").Text = "25";
        Ui.Find<TextBox>(Form, "textCreateC1percent").Text = c1;
        Ui.Find<CheckBox>(Form, "chkBox24Vbatt").Checked = volts24;
        Ui.Click(Form, "btnCreateTesttdf");
        return Path.Combine(Folder, @"c:\BC-test\" + batterySN + "_20221125_TEST.tdf");
    }

    /// <summary>"From disc", Load, and the file chosen in the open-file dialog; returns what was shown.</summary>
    public List<string> LoadFromDisc(string path)
    {
        Ui.Find<RadioButton>(Form, "radFromDisc").Checked = true;
        return Ui.CloseModals(() => Ui.Click(Form, "btnLoadDataFrom"), Ui.ChooseFile(path));
    }

    public T Field<T>(string name)
    {
        return Ui.Private<T>(Form, name);
    }

    public string Read(string name)
    {
        return File.ReadAllText(Path.Combine(Folder, name));
    }

    public void Dispose()
    {
        if (Form != null && !Form.IsDisposed)
        {
            Ui.CloseModals(() => Form.Close());
        }
        if (analyzer != null)
        {
            if (!analyzer.HasExited) analyzer.Kill();
            analyzer.WaitForExit();
        }
        Environment.CurrentDirectory = Path.GetTempPath();
        Directory.Delete(Folder, true);
    }
}
