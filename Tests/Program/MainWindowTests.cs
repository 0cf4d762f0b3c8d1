using System.Drawing;
using System.Linq;
using System.Windows.Forms;
using TC10_Image_Analyzer;
using Xunit;

namespace PriviNor.Tests.Program
{
    public class MainWindowTests
    {
        [Fact]
        public void SelectFileLoad_OpensCountImageAndRejectsPlainJpg()
        {
            string countFile = CountFile.WriteV2(new CountFile.Cell(1, 4, 4, 6, 6, true), new CountFile.Cell(2, 14, 10, 8, 8, false));
            string plainFile = CountFile.Write();
            MDIParent main = new MDIParent { Args = new string[0] };
            main.Show();
            try
            {
                int count = 0, offset = 0;
                Point start = new Point(100, 100);
                bool opened = false;
                Ui.Answer(DialogResult.OK, () => opened = main.SelectFileLoad(countFile, ref count, ref offset, ref start));
                Assert.True(opened);
                Assert.Contains(Application.OpenForms.Cast<Form>(), f => f is FormImageAnalysis && ((FormImageAnalysis)f).FileName == countFile);

                bool rejected = true;
                var shown = Ui.Answer(DialogResult.OK, () => rejected = main.SelectFileLoad(plainFile, ref count, ref offset, ref start));
                Assert.False(rejected);
                Assert.Single(shown);
                Assert.Contains(System.IO.Path.GetFileName(plainFile), shown[0]);
            }
            finally
            {
                foreach (Form f in Application.OpenForms.Cast<Form>().ToList())
                    if (f is ISavableDocument) ((ISavableDocument)f).AppClosing = true;
                Ui.Answer(DialogResult.No, () => main.Close());
            }
        }
    }
}
