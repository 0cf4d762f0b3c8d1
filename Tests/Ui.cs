using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using System.Windows.Forms;
using Xunit;

// The window tests share one X display and WinForms state: run them one at a time.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace PriviNor.Tests
{
    /// <summary>
    /// Test helper for the windows (run under Xvfb): runs an action and answers every modal
    /// window it opens (message boxes, file dialogs, prompts) with one result, and returns the
    /// texts of the message boxes shown.
    /// </summary>
    public static class Ui
    {
        public static List<string> Answer(DialogResult answer, Action action)
        {
            List<string> shown = new List<string>();
            HashSet<Form> before = new HashSet<Form>(Application.OpenForms.Cast<Form>());
            using (Timer timer = new Timer { Interval = 50 })
            {
                timer.Tick += delegate
                {
                    foreach (Form form in Application.OpenForms.Cast<Form>().ToList())
                    {
                        if (before.Contains(form) || !form.Modal)
                            continue;
                        FieldInfo text = form.GetType().GetField("msgbox_text", BindingFlags.NonPublic | BindingFlags.Instance);
                        shown.Add(text != null ? (string)text.GetValue(form) : form.Text);
                        form.DialogResult = answer;
                        form.Close();
                    }
                };
                timer.Start();
                action();
                Pump();
            }
            return shown;
        }

        /// <summary>Lets pending window messages (paint, layout, timers) run.</summary>
        public static void Pump()
        {
            for (int i = 0; i < 5; i++)
            {
                Application.DoEvents();
                System.Threading.Thread.Sleep(10);
            }
        }
    }
}
