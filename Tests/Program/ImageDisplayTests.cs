/*
 * Tests two display paths under real forms: the zoomable picture box's fitting, zooming and
 * view-to-image mapping, and burning gated cell outlines into an image copy.
 */
using System.Collections.Generic;
using System.Drawing;
using System.Windows.Forms;
using PriviNor.CellCount;
using PriviNor.Common;
using PriviNor.Masks;
using PriviNor.OverlayControls;
using Xunit;

namespace PriviNor.Tests.Program
{
    public class ImageDisplayTests
    {
        [Fact]
        public void PictureBox_ZoomsFitsAndMapsViewToImage()
        {
            using (Form form = new Form { ClientSize = new Size(400, 300) })
            using (Bitmap image = new Bitmap(800, 400))
            {
                // Docking fills the form, so the box takes the 400x300 client size that the fit
                // arithmetic below depends on.
                ZoomableOverlayPictureBox box = new ZoomableOverlayPictureBox { Dock = DockStyle.Fill };
                form.Controls.Add(box);
                form.Show();
                int changes = 0;
                box.ImageDisplayChangeEvent += delegate { changes++; };
                box.Image = image;
                // Setting the image alone is expected to raise no display-change event.
                Assert.Equal(0, changes);

                // Fitted, 800x400 shows at half size, centred top to bottom: 50 px above and below.
                box.FitInWindow();
                Assert.Equal(0.5F, box.ZoomFactor);
                // At zoom 0.5 the image fills 400x200 of the 300-high view, so view point
                // (200,150) maps to (200/0.5, (150-50)/0.5) = (400,200), the image centre.
                Assert.Equal(new Point(0, 0), box.ViewToPhysical(new Point(0, 50)));
                Assert.Equal(new Point(400, 200), box.ViewToPhysical(new Point(200, 150)));
                Assert.Equal(new Rectangle(0, 0, 800, 400), box.DispalyRegion);

                // Zooming in keeps the image point at the centre of the view, and shows less.
                box.ZoomIn();
                Assert.True(box.ZoomFactor > 0.5F);
                Assert.Equal(new Point(400, 200), box.ViewToPhysical(new Point(200, 150)));
                Rectangle region = box.DispalyRegion;
                Assert.True(region.Width < 800 && region.Contains(400, 200));

                // Zooming out never goes below the fitting zoom.
                box.ZoomOut();
                box.ZoomOut();
                Assert.Equal(0.5F, box.ZoomFactor);
                // Four events are expected from the four fit and zoom calls.
                Assert.Equal(4, changes);
                form.Close();
            }
        }

        [Fact]
        public void DrawOverlayImage_BurnsInTheGatedCells()
        {
            using (Bitmap image = new Bitmap(60, 60))
            {
                using (Graphics g = Graphics.FromImage(image))
                    g.Clear(Color.White);
                CellCollectionMaskOverlay cells = new CellCollectionMaskOverlay(new List<IMaskOverlay>
                {
                    new CellCountOverlay(new Rectangle(10, 10, 20, 20), CellLivingStatus.live, 10),
                    new CellCountOverlay(new Rectangle(36, 36, 20, 20), CellLivingStatus.dead, 30),
                });
                // The zoom 0.25 here is checked after drawing, so DrawOverlayImage must draw at
                // full image scale and leave the overlay's own zoom as it was.
                cells.ZoomFactor = 0.25F;
                // The third constructor values, 10 and 30, are tested against the gate 5 to 20, so
                // only the live cell is drawn.
                cells.Gated = true;
                cells.LowGate = 5;
                cells.HighGate = 20;

                // The returned image is cast to Bitmap for GetPixel and disposed by the using
                // block.
                using (Bitmap annotated = (Bitmap)ImageUtility.DrawOverlayImage(image, cells))
                {
                    // The live cell's outline at full size: the top of the circle, not its centre.
                    Assert.Equal(Color.LimeGreen.ToArgb(), annotated.GetPixel(20, 10).ToArgb());
                    Assert.Equal(Color.White.ToArgb(), annotated.GetPixel(20, 20).ToArgb());
                    // The dead cell lies outside the gate: not drawn.
                    Assert.Equal(Color.White.ToArgb(), annotated.GetPixel(46, 36).ToArgb());
                }
                Assert.Equal(0.25F, cells.ZoomFactor);
            }
        }
    }
}
