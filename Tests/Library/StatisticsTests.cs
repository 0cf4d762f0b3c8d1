/*
 * Tests the statistics that CellHistogramFileInfo derives from a loaded count file, and two
 * helpers on CellCountUtil. Each file is written by CountFile, loaded through Meta, and wrapped
 * together with its FileInfo. The expected concentrations are a cell count divided by 0.0004,
 * doubled when the header's trypan flag is set.
 */
using System.Collections.Generic;
using System.IO;
using PriviNor.CellCount;
using Xunit;
using Cell = PriviNor.Tests.CountFile.Cell;

namespace PriviNor.Tests.Library
{
    public class StatisticsTests
    {
        /// <summary>
        /// Writes a V2 file from the header and cells, then builds its statistics.
        /// </summary>
        private static CellHistogramFileInfo Info(byte[] header, params Cell[] cells)
        {
            return Info(CountFile.WriteV2(header, cells));
        }

        private static CellHistogramFileInfo Info(string path)
        {
            CountDataHeader h;
            List<ICellRecord> records = Meta.Load(path, out h);
            // The statistics object is built from the file, the decoded header and the loaded
            // records together.
            return new CellHistogramFileInfo(new FileInfo(path), h, records);
        }

        [Fact]
        public void FileInfo_ComputesStatistics()
        {
            // The default header has both gates at 0. The test expects the gates to start at the
            // smallest and largest cell sizes instead: 8 and 12.
            CellHistogramFileInfo info = Info(CountFile.V2Header(),
                new Cell(1, 0, 0, 9, 8, true), new Cell(2, 0, 0, 9, 10, false), new Cell(3, 0, 0, 9, 12, true));
            CellHistogramFileInfo earlier = Info(CountFile.V2Header(date: "January 5, 2011, - 9:00 AM"));

            Assert.Equal(8, info.LowGate);
            Assert.Equal(12, info.HighGate);
            // The live cells have sizes 8 and 12, so the average is 10. All 3 cells are in range:
            // 3 / 0.0004 * 2 = 15000.
            Assert.Equal(10.0, info.GetAverageSize(CellLivingStatus.live));
            Assert.Equal(3 / 0.0004 * 2, info.GetConcentration(CellLivingStatus.live_dead), 3);

            // Raising the low gate to 9 drops the size-8 cell, which leaves 2. RestoreOriginalGate
            // brings the gate back to 8.
            info.LowGate = 9;
            Assert.Equal(2 / 0.0004 * 2, info.GetConcentration(CellLivingStatus.live_dead), 3);
            info.RestoreOriginalGate();
            Assert.Equal(8, info.LowGate);

            List<CellHistogramFileInfo> files = new List<CellHistogramFileInfo> { info, earlier };
            // Sorting orders files by the header time stamp, so the January 2011 file comes before
            // the March 2012 one.
            files.Sort();
            Assert.Same(earlier, files[0]);

            // 10 / 0.0004 * 2 = 50000 with trypan on.
            Assert.Equal(50000.0, CellCountUtil.GetCellConcentration(10, 1f, true), 3);
        }

        [Fact]
        public void GetImageLoadMode_TellsTypeFromExtension()
        {
            // Only the extension decides the mode, in any letter case. An extension the method
            // does not know gives None.
            Assert.Equal(ImageLoading.Jpeg, CellCountUtil.GetImageLoadMode(@"a\b.JPG"));
            Assert.Equal(ImageLoading.Jpeg, CellCountUtil.GetImageLoadMode("b.jpeg"));
            Assert.Equal(ImageLoading.Raws, CellCountUtil.GetImageLoadMode("c.raw"));
            Assert.Equal(ImageLoading.Bmp, CellCountUtil.GetImageLoadMode("d.bmp"));
            Assert.Equal(ImageLoading.Tiff, CellCountUtil.GetImageLoadMode("e.TIFF"));
            Assert.Equal(ImageLoading.None, CellCountUtil.GetImageLoadMode("f.csv"));
        }

        [Fact]
        public void Statistics_GateIncludesBothBounds()
        {
            // Sizes 9, 10, 20 and 21 with a gate of 10 to 20. Only 10 and 20 count, giving an
            // average of 15 and 2 cells.
            CellHistogramFileInfo info = Info(CountFile.V2Header(lowGate: 10, highGate: 20),
                new Cell(1, 0, 0, 9, 9, true), new Cell(2, 0, 0, 9, 10, true), new Cell(3, 0, 0, 9, 20, true), new Cell(4, 0, 0, 9, 21, true));

            Assert.Equal(15.0, info.GetAverageSize(CellLivingStatus.live));
            Assert.Equal(2 / 0.0004 * 2, info.GetConcentration(CellLivingStatus.live), 3);
        }

        /// <summary>A record counts when its status bits are a subset of the asked status.</summary>
        [Fact]
        public void Statistics_CountStatusSubsets()
        {
            byte[] notCell = CountFile.V2Record(new Cell(3, 0, 0, 9, 10, false));
            // Setting 0xC0 in the high byte gives the third record both status bits. It then
            // counts neither for live nor for Total.
            notCell[1] |= 0xC0;
            CellHistogramFileInfo info = Info(CountFile.Write(CountFile.V2Header(),
                CountFile.V2Record(new Cell(1, 0, 0, 9, 10, true)), CountFile.V2Record(new Cell(2, 0, 0, 9, 12, false)), notCell));

            Assert.Equal(1 / 0.0004 * 2, info.GetConcentration(CellLivingStatus.live), 3);
            Assert.Equal(2 / 0.0004 * 2, info.GetConcentration(CellLivingStatus.Total), 3);
            // Only the live and dead cells are averaged: (10 + 12) / 2 = 11.
            Assert.Equal(11.0, info.GetAverageSize(CellLivingStatus.live_dead));

            // With trypan off neither cell is live or dead, so live_dead is 0. Total counts both
            // cells, without doubling.
            CellHistogramFileInfo plain = Info(CountFile.V2Header(trypan: false), new Cell(1, 0, 0, 9, 10, false), new Cell(2, 0, 0, 9, 12, false));
            Assert.Equal(0.0, plain.GetConcentration(CellLivingStatus.live_dead));
            Assert.Equal(2 / 0.0004, plain.GetConcentration(CellLivingStatus.Total), 3);
        }
    }
}
