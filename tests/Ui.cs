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
    /// that answer handles (it returns true) is left to it, and a window of type keep is left open.
    /// </summary>
    public static List<string> CloseModals(Action act, Func<Form, bool> answer = null, Type keep = null)
    {
        var before = Application.OpenForms.Cast<Form>().ToList();
        var seen = new List<string>();
        var timer = new System.Windows.Forms.Timer { Interval = 200 };
        timer.Tick += (s, e) =>
        {
            foreach (Form f in Application.OpenForms.Cast<Form>().Where(f => !before.Contains(f) && f.GetType() != keep).ToList())
            {
                before.Add(f);
                seen.Add(Private<string>(f, "msgbox_text") ?? f.Text);
                if (answer == null || !answer(f))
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

    /// <summary>Answers a form by clicking its button of that name.</summary>
    public static Func<Form, bool> Press(string button)
    {
        return f =>
        {
            Control[] found = f.Controls.Find(button, true);
            if (found.Length == 1) ((Button)found[0]).PerformClick();
            return found.Length == 1;
        };
    }

    /// <summary>Answers Mono's open-file dialog by typing a path and pressing Open.</summary>
    public static Func<Form, bool> ChooseFile(string path)
    {
        return f =>
        {
            object dialog = Private<object>(f, "owner");
            if (!(dialog is FileDialog)) return false;
            Private<ComboBox>(dialog, "fileNameComboBox").Text = path;
            Private<Button>(dialog, "openSaveButton").PerformClick();
            return true;
        };
    }

    /// <summary>A private field of obj or of its base classes, or default when there is none.</summary>
    public static T Private<T>(object obj, string name)
    {
        for (Type t = obj.GetType(); t != null; t = t.BaseType)
        {
            FieldInfo field = t.GetField(name, BindingFlags.Instance | BindingFlags.Static | BindingFlags.NonPublic | BindingFlags.DeclaredOnly);
            if (field != null) return (T)field.GetValue(obj);
        }
        return default(T);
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
