using System;
using System.Collections.Generic;
using System.IO;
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

    public BCReportRun(bool agreed = true, string config = null)
    {
        // Where Mono starts the PowerShell stand-in (see stubs/host).
        Directory.CreateDirectory(Path.Combine(Folder, "C:", "windows", "system32"));
        Environment.CurrentDirectory = Folder;
        if (agreed)
        {
            Directory.CreateDirectory(@"c:\Torrinex\");
            File.WriteAllText(Marker, Title + "\r\n");
        }
        if (config != null)
        {
            File.WriteAllText(Config, config);
        }
    }

    /// <summary>Creates and shows Form1 as Program does, answering what it shows with the named button.</summary>
    public BCReport.Form1 Start(string button = null)
    {
        Shown = Ui.CloseModals(() => { Form = new BCReport.Form1(); Form.Show(); Application.DoEvents(); }, button);
        return Form;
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
        Environment.CurrentDirectory = Path.GetTempPath();
        Directory.Delete(Folder, true);
    }
}
