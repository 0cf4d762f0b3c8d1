/*
 * Tests conversions between count records and drawable overlays, and how a
 * CellCollectionMaskOverlay draws and gates its cells. Records come from a real count file holding
 * a live cell, a dead cell and an object that is not a cell. Drawing is checked by rendering into
 * a bitmap cut into 20-pixel slots, one mark per slot, and reading the first coloured pixel in
 * each slot.
 */
using System.Collections.Generic;
using System.Drawing;
using PriviNor.CellCount;
using PriviNor.Masks;
using Xunit;
using Cell = PriviNor.Tests.CountFile.Cell;

namespace PriviNor.Tests.Library
{
    public class OverlayTests
    {
        private static readonly Size Image = new Size(640, 480);

        /// <summary>A live cell, a dead cell and an object that is no cell (status bits 10).</summary>
        private static List<ICellRecord> Records(bool trypan = true)
        {
            // The not-cell is built as a dead record, then bit 0x80 of the number word's high byte
            // is set to give status bits 10.
            byte[] notCell = CountFile.V2Record(new Cell(3, 300, 300, 20, 18, false));
            notCell[1] |= 0x80;
            CountDataHeader header;
            return Meta.Load(CountFile.Write(CountFile.V2Header(trypan: trypan),
                CountFile.V2Record(new Cell(1, 100, 120, 12, 10, true)),
                CountFile.V2Record(new Cell(2, 200, 50, 8, 7, false)), notCell), out header);
        }

        [Fact]
        public void Conversions_TurnRecordsIntoOverlays()
        {
            List<ICellRecord> records = Records();

            // The cell conversion leaves out the not-cell, so 2 of the 3 records remain. It keeps
            // the diameter-square rectangle, the size field, and the zoom factor passed in (2).
            CellCollectionMaskOverlay cells = CellCountUtil.CellRecordCellOverlayConversion(records, Image, 2f);
            Assert.Equal(2, cells.MaskOverlayList.Count);
            CellCountOverlay live = (CellCountOverlay)cells.MaskOverlayList[0];
            Assert.Equal(new Rectangle(100, 120, 12, 12), live.BoundaryRect);
            Assert.Equal(CellLivingStatus.live, live.Status);
            Assert.Equal(10, live.CellSize);
            Assert.Equal(2f, live.ZoomFactor);

            ImageLoading mode = ImageLoading.Jpeg;
            // The box conversion keeps all 3 records, draws the not-cell as a plain rectangle, and
            // adds Debug_info to the mode passed by ref.
            CellCollectionMaskOverlay boxes = CellCountUtil.CellRecordMaskOverlayConversion(records, Image, ref mode, 1f);
            Assert.Equal(ImageLoading.Jpeg | ImageLoading.Debug_info, mode);
            Assert.Equal(3, boxes.MaskOverlayList.Count);
            Assert.IsType<MaskOverlayRectangle>(boxes.MaskOverlayList[2]);

            // This overload stores the gate values 8 and 12 it is given but leaves gating off.
            CellCollectionMaskOverlay gating = CellCountUtil.CellRecordMaskOverlayConversion(records, 8, 12, Image);
            Assert.Equal(2, gating.MaskOverlayList.Count);
            Assert.Equal(8, gating.LowGate);
            Assert.Equal(12, gating.HighGate);
            Assert.False(gating.Gated);
        }

        [Fact]
        public void CellOverlayCellRecordConversion_GivesRecordsBack_WithAndWithoutTrypan()
        {
            // Runs once with trypan on and once with it off.
            foreach (bool trypan in new[] { true, false })
            {
                List<ICellRecord> records = Records(trypan);

                // Converts records into overlays and back again.
                List<ICellRecord> back = CellCountUtil.CellOverlayCellRecordConversion(CellCountUtil.CellRecordCellOverlayConversion(records, Image, 1f));

                Assert.Equal(2, back.Count);
                // With trypan off the record without the live bit already loads as justCell, so
                // the round trip must keep it as justCell rather than dead.
                Assert.Equal(trypan ? CellLivingStatus.dead : CellLivingStatus.justCell, back[1].Status);
                for (int i = 0; i < 2; i++)
                {
                    Assert.Equal(records[i].GetRectagle(), back[i].GetRectagle());
                    Assert.Equal(records[i].Status, back[i].Status);
                    Assert.Equal(records[i].CellSize(), back[i].CellSize());
                }
            }
        }

        /// <summary>
        /// A 14-pixel square two pixels into its 20-pixel slot, so neighbouring marks cannot bleed
        /// into each other's slots.
        /// </summary>
        private static CellCountOverlay Mark(int slot, CellLivingStatus status, int size)
        {
            return new CellCountOverlay(new Rectangle(2 + slot * 20, 2, 14, 14), status, size);
        }

        /// <summary>The colour (ARGB) each slot of 20 pixels shows after drawing, or 0.</summary>
        private static int[] Drawn(CellCollectionMaskOverlay cells, int slots)
        {
            // Each slot keeps the first pixel that is not white, scanning column by column. A slot
            // where nothing was drawn stays 0, since no colour read from the bitmap is stored as
            // 0.
            int[] seen = new int[slots];
            using (Bitmap bmp = new Bitmap(slots * 20, 20))
            {
                using (Graphics g = Graphics.FromImage(bmp))
                {
                    g.Clear(Color.White);
                    cells.Draw(g);
                }
                for (int x = 0; x < bmp.Width; x++)
                    for (int y = 0; y < 20; y++)
                        if (seen[x / 20] == 0 && bmp.GetPixel(x, y).ToArgb() != Color.White.ToArgb())
                            seen[x / 20] = bmp.GetPixel(x, y).ToArgb();
            }
            return seen;
        }

        [Fact]
        public void Draw_ColoursCellsByStatus()
        {
            CellCollectionMaskOverlay cells = new CellCollectionMaskOverlay();
            cells.Add(Mark(0, CellLivingStatus.live, 10));
            cells.Add(Mark(1, CellLivingStatus.dead, 10));
            cells.Add(Mark(2, CellLivingStatus.justCell, 10));
            cells.Add(Mark(3, CellLivingStatus.uncertain, 10));

            // The expected colours are LimeGreen for live, Red for dead, Blue for justCell and
            // Gold for uncertain.
            Assert.Equal(new[] { Color.LimeGreen.ToArgb(), Color.Red.ToArgb(), Color.Blue.ToArgb(), Color.Gold.ToArgb() }, Drawn(cells, 4));
        }

        [Fact]
        public void Gate_IncludesBothBounds()
        {
            CellCollectionMaskOverlay cells = new CellCollectionMaskOverlay();
            cells.Add(Mark(0, CellLivingStatus.live, 9));
            cells.Add(Mark(1, CellLivingStatus.live, 10));
            cells.Add(Mark(2, CellLivingStatus.live, 20));
            cells.Add(Mark(3, CellLivingStatus.live, 21));
            // Sizes 9, 10, 20 and 21 against a gate of 10 to 20. Only the middle two are drawn, so
            // both bounds are inclusive.
            cells.LowGate = 10;
            cells.HighGate = 20;
            cells.Gated = true;

            Assert.Equal(new[] { 0, Color.LimeGreen.ToArgb(), Color.LimeGreen.ToArgb(), 0 }, Drawn(cells, 4));

            int min = 0, max = 0;
            // The minimum and maximum ignore the gate: 9 and 21 come back even though those cells
            // are not drawn.
            cells.GetCellMinMaxSize(ref min, ref max);
            Assert.Equal(new[] { 9, 21 }, new[] { min, max });
        }
    }
}
