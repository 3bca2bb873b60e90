using System;
using System.Linq;
using System.Windows.Forms;

namespace Tests
{
    /// <summary>Acts on a dialog that the code under test shows with ShowDialog, from a timer of its message loop.</summary>
    internal static class Forms
    {
        /// <summary>The report area of the host at the size it opens with (1092x733), below its ribbon of all modules.</summary>
        internal static readonly System.Drawing.Size HostReportArea = new System.Drawing.Size(1085, 335);

        /// <summary>Runs the action on the dialog of type T once ShowDialog has shown it.</summary>
        internal static void WhenShown<T>(Action<T> action) where T : Form
        {
            var timer = new Timer { Interval = 100 };
            timer.Tick += (s, e) =>
            {
                var form = Application.OpenForms.OfType<T>().FirstOrDefault(f => f.Visible);
                if (form == null) return;
                timer.Stop();
                timer.Dispose();
                action(form);
            };
            timer.Start();
        }

        /// <summary>Hands the text of the next message box that the code under test shows to the action, and closes the box.</summary>
        internal static void WhenMessageShown(Action<string> read)
        {
            var timer = new Timer { Interval = 100 };
            timer.Tick += (s, e) =>
            {
                Form box = Application.OpenForms.Cast<Form>().FirstOrDefault(f => f.Visible && f.GetType().Name == "MessageBoxForm");
                if (box == null) return;
                timer.Stop();
                timer.Dispose();
                read((string)box.GetType().GetField("msgbox_text", System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Instance).GetValue(box));
                box.Close();
            };
            timer.Start();
        }
    }
}
