using System;
using System.Windows.Forms;
using System.IO;
using System.Diagnostics;
using System.Windows;
using System.Threading;
using System.Drawing;


namespace TC10_Image_Analyzer
{
    static class Program
    {
        /// <summary>
        /// Single-instance host built on the Visual Basic application framework; a second launch
        /// hands its command line to the running copy through OnStartupNextInstance instead of
        /// opening another window.
        /// </summary>
        public class SingleInstanceApplication : Microsoft.VisualBasic.ApplicationServices.WindowsFormsApplicationBase
        {
            private SingleInstanceApplication()
            {
                IsSingleInstance = true;
            }

            // The entry point for a single instance application
            // when using Visual Studio-saved application settings
            public static void Run(Form f)
            {
                // The constructor is private, so this is the only place an instance is made;
                // IsSingleInstance must be set before Run is called.
                SingleInstanceApplication app = new SingleInstanceApplication();
                if (f != null)
                {
                    // Add an event handler that will fire after the MainForm
                    // has been loaded. This allows the class to release the
                    // inter-process lock *after* the main form has been loaded.
                    app.MainForm = f;
                    // The named mutex is released once the main form has loaded, so anything
                    // waiting on it blocks only until the first window is up.
                    f.Load += new EventHandler(delegate(object sender, EventArgs e)
                    {
                        EndInterProcessCriticalSection();
                    });

                    // Add an event handler that will fire after the MainForm
                    // has been closed. 
                    f.FormClosed += new FormClosedEventHandler(delegate(object sender, FormClosedEventArgs e)
                    {
                        // The mutex is taken again when the main form closes and released after
                        // app.Run returns, which brackets shutdown in the same inter-process
                        // section.
                        BeginInterProcessCriticalSection();
                    });

                }
                // Call the single instance class's run method with the 
                // command line arguments that the application was called
                // with.
                string[] arg = System.Environment.GetCommandLineArgs();
                // Blocks until the application exits; in a second instance it returns soon after
                // passing its arguments to the first one.
                app.Run(arg);
                EndInterProcessCriticalSection();

            }

            /// <summary>
            /// Wraps one machine-wide named mutex. m_Acquired makes Acquire and Release idempotent,
            /// so extra calls from Load, FormClosed, Run and Main's finally do no harm.
            /// </summary>
            class InterProcessMutex
            {
                /// <summary>
                /// The name is shared by every process, so all copies contend for the same mutex.
                /// It is created unowned.
                /// </summary>
                static Mutex m_Mutex = new Mutex(false, "TC20InterProcessMutex-b0c1d701-6cc5-4503-9466-c536c138df2b");
                static bool m_Acquired = false;

                public static void Acquire()
                {
                    if (m_Acquired) { return; }
                    // An abandoned mutex still counts as acquired, so that case is treated as
                    // success.
                    try { m_Mutex.WaitOne(); }
                    catch (AbandonedMutexException) { }
                    m_Acquired = true;
                }
                public static void Release()
                {
                    if (!m_Acquired) { return; }
                    // ReleaseMutex throws ApplicationException when the calling thread does not
                    // own the mutex; that case is ignored and the flag is cleared anyway.
                    try { m_Mutex.ReleaseMutex(); }
                    catch (ApplicationException) { }
                    m_Acquired = false;
                }
            }

            internal static void BeginInterProcessCriticalSection()
            {
                InterProcessMutex.Acquire();
            }
            internal static void EndInterProcessCriticalSection()
            {
                InterProcessMutex.Release();
            }


            // This will be called by the base class when a second instance
            // of the application is launched. An instance will be created
            // as if the application were ran normally and then the main message
            // loop will run for a few milliseconds, allowing this event to fire
            // before the application is terminated.
            protected override void OnStartupNextInstance(Microsoft.VisualBasic.ApplicationServices.StartupNextInstanceEventArgs e)
            {
                // Set whether or not the app should come to the foreground.
                e.BringToForeground = false;



                //If it was opened from the Windows explorer send the path to the already running MVI
                if (e.CommandLine.Count == 2)
                {
                    // Index 0 is the executable path, so a count of exactly 2 means one file path
                    // was passed, as when a file is opened from the file browser.
                    string argument = e.CommandLine[1];
                    foreach (Form form in Application.OpenForms)
                    {
                        // Only the first MDIParent among the open forms receives the file; the
                        // loop stops after it.
                        if (form is MDIParent)
                        {
                            MDIParent MDIform = (MDIParent)form;
                            int count = 0;
                            int offset = 0;
                            // Fixed placement values passed by ref to SelectFileLoad; any values
                            // it writes back are not used here.
                            System.Drawing.Point startPoint = new System.Drawing.Point(100, 100);
                            MDIform.SelectFileLoad(argument, ref count, ref offset, ref startPoint);
                            break;
                        }

                    }
                }
            }

        }


        /// <summary>
        /// The main entry point for the application.
        /// </summary>
        [STAThread]
        static void Main(string[] args)
        {
            try
            {
                Application.EnableVisualStyles();
                Application.SetCompatibleTextRenderingDefault(false);
                MDIParent mVI = new MDIParent();
                mVI.Args = args;

                // This scan only decides whether to show the splash screen. Single-instance
                // behaviour itself comes from SingleInstanceApplication.
                bool alreadyrunning = false;
                Process ThisProcess = Process.GetCurrentProcess();
                Process[] AllProcesses = Process.GetProcessesByName(ThisProcess.ProcessName);
                foreach (Process AProcess in AllProcesses)
                {
                    if (AProcess.Id != ThisProcess.Id)
                    {
                        // Only same-named processes started from the same executable path,
                        // compared without regard to case, count as already running. One whose
                        // main module can't be read (another user's or session's) does not.
                        try
                        {
                            if ((string.Compare(ThisProcess.MainModule.FileName, AProcess.MainModule.FileName, true) == 0))
                            {
                                IntPtr hWnd = AProcess.MainWindowHandle;
                                alreadyrunning = true;
                            }
                        }
                        catch (System.ComponentModel.Win32Exception)
                        {
                        }
                    }
                }

                if (!alreadyrunning)
                {
                    LaunchSplash();
                }

                Program.SingleInstanceApplication.Run(mVI);
            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.Message, TC10_Image_Analyzer.Properties.Resources.ApplicationName, MessageBoxButtons.OK, MessageBoxIcon.Error);
            }
            finally
            {
                // Runs on every exit path, including a swallowed exception, so a held mutex is
                // released; Release does nothing if it is not held.
                Program.SingleInstanceApplication.EndInterProcessCriticalSection();
            }
        }

        /// <summary>
        /// Create and display a splash form
        /// </summary>
        private static void LaunchSplash()
        {
            // Create a SplashForm instance
            SplashForm splash = new SplashForm();

            // A missing or unreadable splash image is ignored; the splash form is still shown at
            // its default size.
            try
            {
                // Load splash image
                string imagename = TC10_Image_Analyzer.Properties.Resources.SplashImageName;
                Image splashimage = null;
                string imagepath = Path.Combine(Application.StartupPath, imagename);
                if (File.Exists(imagepath))
                {
                    splashimage = Image.FromFile(imagepath);
                }

                if (splashimage != null)
                {
                    splash.SplashImage = splashimage;
                    // The form is sized to the image so the image fills the client area.
                    splash.ClientSize = splashimage.Size;
                }
            }
            catch (Exception)
            {
            }
            finally
            {
                // Display the splash form
                splash.Show();
                // TopMost is set after Show, and Refresh forces a paint, because the UI thread is
                // busy with startup before the message loop runs.
                splash.TopMost = true;
                splash.Refresh();
            }
        }
    }
}
