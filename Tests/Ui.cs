using System;
using System.Collections.Generic;
using System.Drawing;
using System.Linq;
using System.Reflection;
using System.Windows.Forms;
using TC10_Image_Analyzer;
using Xunit;

// The window tests share one X display and WinForms state: run them one at a time.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace PriviNor.Tests
{
    /// <summary>
    /// Test helper for the windows (run under Xvfb): runs an action and answers every modal
    /// window it opens (message boxes, file dialogs, prompts) with one result, after the given
    /// milliseconds, and returns the texts of the message boxes shown.
    /// </summary>
    public static class Ui
    {
        public static List<string> Answer(DialogResult answer, Action action, int after = 50)
        {
            List<string> shown = new List<string>();
            HashSet<Form> before = new HashSet<Form>(Application.OpenForms.Cast<Form>());
            using (Timer timer = new Timer { Interval = after })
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

        /// <summary>The main window as Program starts it (no command-line files), shown.</summary>
        public static MDIParent NewMain()
        {
            MDIParent main = new MDIParent { Args = new string[0] };
            main.Show();
            Pump();
            return main;
        }

        /// <summary>
        /// Opens a file as the main window does (File > Open, Recent Files, the command line)
        /// and returns the newest document window of type T, or null.
        /// </summary>
        public static T Open<T>(MDIParent main, string fileName) where T : Form
        {
            int count = 0, offset = 0;
            Point start = new Point(100, 100);
            Answer(DialogResult.OK, () => main.SelectFileLoad(fileName, ref count, ref offset, ref start));
            return Application.OpenForms.OfType<T>().LastOrDefault();
        }

        /// <summary>Closes the main window and every document window without prompts.</summary>
        public static void CloseAll(MDIParent main)
        {
            foreach (ISavableDocument doc in Application.OpenForms.OfType<ISavableDocument>().ToList())
                doc.AppClosing = true;
            Answer(DialogResult.No, () => main.Close());
            foreach (Form form in Application.OpenForms.Cast<Form>().ToList())
                form.Dispose();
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
