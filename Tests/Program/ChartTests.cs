/*
 * Tests DraggableBoxChart in a running analysis window and on its own. Mouse events are driven by
 * calling the control's protected handlers through reflection, at pixel positions taken from the
 * chart's own axis scale, so the test does not depend on the plot's layout. The window is always
 * closed in finally, so a failed assert leaves no windows open for the next test.
 */
using System;
using System.Drawing;
using System.Linq;
using System.Reflection;
using System.Windows.Forms;
using TC10_Image_Analyzer;
using Xunit;

namespace PriviNor.Tests.Program
{
    public class ChartTests
    {
        /// <summary>
        /// Invokes a protected Control handler by name. A click count of 1 is sent unless no button
        /// is pressed.
        /// </summary>
        private static void Mouse(Control control, string method, MouseButtons button, PointF at)
        {
            typeof(Control).GetMethod(method, BindingFlags.NonPublic | BindingFlags.Instance)
                .Invoke(control, new object[] { new MouseEventArgs(button, button == MouseButtons.None ? 0 : 1, (int)at.X, (int)at.Y, 0) });
        }

        [Fact]
        public void GateBars_DragKeepsEndAboveStartAndSetBarValuesMovesThem()
        {
            string file = CountFile.WriteV2(CountFile.V2Header(lowGate: 8, highGate: 20),
                new CountFile.Cell(1, 2, 2, 8, 8, true), new CountFile.Cell(2, 12, 2, 14, 14, false), new CountFile.Cell(3, 2, 12, 20, 20, true));
            MDIParent main = Ui.NewMain();
            try
            {
                FormImageAnalysis window = Ui.Open<FormImageAnalysis>(main, file);
                // The chart is a private field of the window, so it is read through reflection.
                DraggableBoxChart chart = (DraggableBoxChart)typeof(FormImageAnalysis)
                    .GetField("draggableBoxChart", BindingFlags.NonPublic | BindingFlags.Instance).GetValue(window);
                Assert.Equal(8, chart.StartGateSize);
                Assert.Equal(20, chart.EndGateSize);
                int raised = 0;
                chart.GateSizeChanged += delegate { raised++; };

                // Drag the end bar with the mouse to the left of the start bar: it stops one above it.
                RectangleF plot = chart.GraphPane.Chart.Rect;
                // Scale.Transform turns gate size 20 into its pixel x. The y value is the middle
                // of the plot area.
                PointF end = new PointF(chart.GraphPane.XAxis.Scale.Transform(20), plot.Top + plot.Height / 2);
                // Size 5 lies below the start bar at 8. The test expects the end bar to stop at 9,
                // one above the start, and the change event to fire.
                PointF target = new PointF(chart.GraphPane.XAxis.Scale.Transform(5), end.Y);
                Mouse(chart, "OnMouseDown", MouseButtons.Left, end);
                Mouse(chart, "OnMouseMove", MouseButtons.Left, target);
                Mouse(chart, "OnMouseUp", MouseButtons.Left, target);
                Assert.True(raised > 0);
                Assert.Equal(8, chart.StartGateSize);
                Assert.Equal(9, chart.EndGateSize);

                // Setting both bars from code moves them without any mouse input.
                chart.SetBarValues(10, 18);
                Assert.Equal(10, chart.StartGateSize);
                Assert.Equal(18, chart.EndGateSize);
            }
            finally
            {
                Ui.CloseAll(main);
            }
        }

        [Fact]
        public void ReportImage_HasTheAskedSizeAndResolution()
        {
            using (DraggableBoxChart chart = new DraggableBoxChart { Size = new Size(300, 200) })
            using (Bitmap image = chart.GetReportData(new SizeF(2F, 1.5F), 120F))
            {
                // 2 by 1.5 inches at 120 dpi gives 240 by 180 pixels, regardless of the control's
                // 300 by 200 size.
                Assert.Equal(new Size(240, 180), image.Size);
                Assert.Equal(120F, image.HorizontalResolution);
            }
        }
    }
}
