using System;
using System.Drawing;
using System.Windows.Forms;

namespace TC10_Image_Analyzer
{
    /// <summary>
    /// Borderless startup window that shows SplashImage over its whole client area. It closes
    /// itself once another window of the application is visible, checking every 1.5 s after the
    /// message loop starts. A close asked while a modal message box disables the splash is dropped
    /// under Mono, so it is asked again on each tick until it takes effect; disposing the form
    /// stops the timer.
    /// </summary>
    public class SplashForm : Form
    {
        private Timer m_CloseTimer;

        public SplashForm()
        {
            FormBorderStyle = FormBorderStyle.None;
            StartPosition = FormStartPosition.CenterScreen;
            ShowInTaskbar = false;
            BackgroundImageLayout = ImageLayout.Stretch;
            ClientSize = new Size(400, 250);

            m_CloseTimer = new Timer();
            m_CloseTimer.Interval = 1500;
            m_CloseTimer.Tick += new EventHandler(CloseTimer_Tick);
            m_CloseTimer.Start();
        }

        public Image SplashImage
        {
            get { return BackgroundImage; }
            set { BackgroundImage = value; }
        }

        private void CloseTimer_Tick(object sender, EventArgs e)
        {
            foreach (Form form in Application.OpenForms)
            {
                if (form != this && form.Visible)
                {
                    Close();
                    return;
                }
            }
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing)
            {
                m_CloseTimer.Dispose();
            }
            base.Dispose(disposing);
        }
    }
}
