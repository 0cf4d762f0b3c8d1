/*
 * A fixed-size modeless progress window. The starter sets Minimum, Maximum and Step, then calls
 * PerformStep once per unit of work and updates Status. The properties are write-only and pass
 * straight to the label and bar.
 */
using System.Drawing;
using System.Windows.Forms;

namespace PriviNor.CustomControls.DotNet
{
    /// <summary>
    /// A small modeless window with a status line and a progress bar, owned by the window that
    /// starts a long load.
    /// </summary>
    public class DownloadProgess : Form
    {
        private Label m_StatusLabel;
        private ProgressBar m_ProgressBar;

        public DownloadProgess(Form owner)
        {
            m_StatusLabel = new Label();
            m_ProgressBar = new ProgressBar();
            // Layout is suspended while the children are placed, so the form lays out once, at
            // ResumeLayout.
            SuspendLayout();

            // Long status text is cut with an ellipsis rather than spilling past the 20-pixel
            // line.
            m_StatusLabel.AutoEllipsis = true;
            m_StatusLabel.Location = new Point(12, 12);
            m_StatusLabel.Size = new Size(376, 20);

            m_ProgressBar.Location = new Point(12, 38);
            m_ProgressBar.Size = new Size(376, 22);

            ClientSize = new Size(400, 72);
            Controls.Add(m_StatusLabel);
            Controls.Add(m_ProgressBar);
            FormBorderStyle = FormBorderStyle.FixedDialog;
            // With no close button, closing is left to the code that shows the window.
            ControlBox = false;
            MaximizeBox = false;
            MinimizeBox = false;
            ShowInTaskbar = false;
            StartPosition = FormStartPosition.CenterScreen;
            // As an owned form, it stays above its owner and minimizes with it.
            Owner = owner;
            ResumeLayout(false);
        }

        public int Minimum
        {
            set { m_ProgressBar.Minimum = value; }
        }

        public int Maximum
        {
            set { m_ProgressBar.Maximum = value; }
        }

        public int Step
        {
            set { m_ProgressBar.Step = value; }
        }

        public string Status
        {
            set { m_StatusLabel.Text = value; }
        }

        public void PerformStep()
        {
            // ProgressBar stops at Maximum, so further steps leave the bar full.
            m_ProgressBar.PerformStep();
        }
    }
}
