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
            MDIParent main = Ui.NewMain();
            try
            {
                FormImageAnalysis window = Ui.Open<FormImageAnalysis>(main, countFile);
                Assert.Equal(countFile, window.FileName);

                int count = 0, offset = 0;
                Point start = new Point(100, 100);
                bool opened = true;
                var shown = Ui.Answer(DialogResult.OK, () => opened = main.SelectFileLoad(plainFile, ref count, ref offset, ref start));
                Assert.False(opened);
                Assert.Contains(System.IO.Path.GetFileName(plainFile), Assert.Single(shown));
            }
            finally
            {
                Ui.CloseAll(main);
            }
        }
    }
}
