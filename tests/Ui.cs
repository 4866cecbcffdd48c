using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using System.Threading;
using System.Windows.Forms;
using Xunit;

// The programs' forms share one UI thread and one set of files, so no two tests run at once.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

static class Ui
{
    public static T Find<T>(Control root, string name) where T : Control
    {
        return (T)root.Controls.Find(name, true).Single();
    }

    public static void Click(Control root, string name)
    {
        Find<Button>(root, name).PerformClick();
    }

    /// <summary>
    /// Runs act and closes every form that opens meanwhile (a MessageBox, a dialog, a second
    /// Application.Run), returning the text each one showed, so no test waits on a user. A form
    /// holding a button of the given name is answered by clicking it.
    /// </summary>
    public static List<string> CloseModals(Action act, string button = null)
    {
        var before = Application.OpenForms.Cast<Form>().ToList();
        var seen = new List<string>();
        var timer = new System.Windows.Forms.Timer { Interval = 200 };
        timer.Tick += (s, e) =>
        {
            foreach (Form f in Application.OpenForms.Cast<Form>().Where(f => !before.Contains(f)).ToList())
            {
                FieldInfo text = f.GetType().GetField("msgbox_text", BindingFlags.Instance | BindingFlags.NonPublic);
                seen.Add(text != null ? (string)text.GetValue(f) : f.Text);
                Control[] found = button == null ? new Control[0] : f.Controls.Find(button, true);
                if (found.Length == 1)
                {
                    ((Button)found[0]).PerformClick();
                }
                else
                {
                    f.Close();
                }
            }
        };
        timer.Start();
        try { act(); }
        finally { timer.Stop(); timer.Dispose(); }
        return seen;
    }

    /// <summary>Keeps the UI thread's messages flowing until done() or the time runs out.</summary>
    public static bool Pump(Func<bool> done, int milliseconds = 20000)
    {
        DateTime end = DateTime.Now.AddMilliseconds(milliseconds);
        while (!done())
        {
            if (DateTime.Now > end) return false;
            Application.DoEvents();
            Thread.Sleep(20);
        }
        return true;
    }
}
