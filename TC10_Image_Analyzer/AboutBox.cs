using System;
using System.Drawing;
using System.Reflection;
using System.Windows.Forms;

namespace TC10_Image_Analyzer
{
    /// <summary>
    /// Help > About: product, version, copyright, company and description from the assembly's
    /// attributes, and an OK button.
    /// </summary>
    public class AboutBox : Form
    {
        public AboutBox()
        {
            // GetExecutingAssembly is the assembly that holds this class, so the text describes
            // the program this dialog is built into.
            Assembly assembly = Assembly.GetExecutingAssembly();
            string product = AttributeText<AssemblyProductAttribute>(assembly, a => a.Product);
            string copyright = AttributeText<AssemblyCopyrightAttribute>(assembly, a => a.Copyright);
            string company = AttributeText<AssemblyCompanyAttribute>(assembly, a => a.Company);
            string description = AttributeText<AssemblyDescriptionAttribute>(assembly, a => a.Description);

            SuspendLayout();
            Text = string.Format("About {0}", product);
            // Each label is 20 high and rows step by 26. After the five rows top is 16 + 5 × 26 =
            // 146, which puts the button at 154 and sets the client height to 194.
            int top = 16;
            foreach (string line in new string[] {
                product,
                string.Format("Version {0}", assembly.GetName().Version),
                copyright,
                company,
                description })
            {
                Label label = new Label();
                label.AutoEllipsis = true;
                label.Location = new Point(16, top);
                label.Size = new Size(368, 20);
                label.Text = line;
                Controls.Add(label);
                top += 26;
            }

            Button okButton = new Button();
            okButton.DialogResult = DialogResult.OK;
            okButton.Location = new Point(309, top + 8);
            okButton.Size = new Size(75, 25);
            okButton.Text = "OK";
            Controls.Add(okButton);

            AcceptButton = okButton;
            // Because OK is both the accept and the cancel button, Enter and Escape each close the
            // dialog with DialogResult.OK.
            CancelButton = okButton;
            ClientSize = new Size(400, top + 48);
            FormBorderStyle = FormBorderStyle.FixedDialog;
            MaximizeBox = false;
            MinimizeBox = false;
            ShowInTaskbar = false;
            StartPosition = FormStartPosition.CenterParent;
            ResumeLayout(false);
        }

        private static string AttributeText<T>(Assembly assembly, Func<T, string> text) where T : Attribute
        {
            // An assembly without the attribute yields an empty string, so that label stays blank
            // and a missing product leaves the title as "About " alone.
            T attribute = (T)Attribute.GetCustomAttribute(assembly, typeof(T));
            return attribute == null ? string.Empty : text(attribute);
        }
    }
}
