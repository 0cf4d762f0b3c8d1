/*
 * Tests CellCountOverlayUtility: loading marks from CSV, a round trip through XML, and
 * CompileCellCountLists. That method takes corrected marks first and automatic marks second, sorts
 * every mark into a CompileResults bucket, and FormateCompiledStatus turns the buckets into text.
 * Test marks are 10-pixel squares on one row, so only marks placed within 10 pixels of each other
 * overlap.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.IO;
using PriviNor.CellCount;
using PriviNor.Masks;
using Xunit;

namespace PriviNor.Tests.Library
{
    public class MarkingsTests
    {
        private readonly CellCountOverlayUtility m_Utility = new CellCountOverlayUtility();

        [Fact]
        public void CsvAndXml_LoadAndSaveMarkings()
        {
            string csv = CountFile.NewPath(".csv");
            // The header ends in a comma and the rows do not; the last column, bLive, is 1 for
            // live and 0 for dead.
            File.WriteAllText(csv, "X,Y,Width,Height,bLive,\r\n100,120,7,10,1\r\n200,50,8,8,0\r\n");

            CellCollectionMaskOverlay cells = m_Utility.LoadCellOverlayFromCsv(csv);

            Assert.Equal(2, cells.MaskOverlayList.Count);
            CellCountOverlay live = (CellCountOverlay)cells.MaskOverlayList[0];
            // The test expects the CSV point 100,120 to become a rectangle at 96,115 with the CSV
            // width and height kept (7 by 10), and a cell size of 8.
            Assert.Equal(new Rectangle(96, 115, 7, 10), live.BoundaryRect);
            Assert.Equal(CellLivingStatus.live, live.Status);
            Assert.Equal(8, live.CellSize);
            Assert.Equal(CellLivingStatus.dead, ((CellCountOverlay)cells.MaskOverlayList[1]).Status);

            string xml = CountFile.NewPath(".xml");
            // The XML round trip is checked only on rectangle and status, not on cell size.
            m_Utility.SaveCellOverlayToXml(cells, xml);
            CollectionMaskOverlay loaded = m_Utility.LoadCellOverlayFromXml(xml);

            Assert.Equal(2, loaded.MaskOverlayList.Count);
            for (int i = 0; i < 2; i++)
            {
                CellCountOverlay a = (CellCountOverlay)cells.MaskOverlayList[i], b = (CellCountOverlay)loaded.MaskOverlayList[i];
                Assert.Equal(a.BoundaryRect, b.BoundaryRect);
                Assert.Equal(a.Status, b.Status);
            }
        }

        /// <summary>
        /// Wraps the given marks in the plain collection type that CompileCellCountLists takes.
        /// </summary>
        private static CollectionMaskOverlay Marks(params CellCountOverlay[] marks)
        {
            return new CollectionMaskOverlay(new List<IMaskOverlay>(marks));
        }

        /// <summary>
        /// Every mark is a 10 by 10 square at y 10 with size 10, so only x and status vary between
        /// tests.
        /// </summary>
        private static CellCountOverlay Mark(int x, CellLivingStatus status)
        {
            return new CellCountOverlay(new Rectangle(x, 10, 10, 10), status, 10);
        }

        [Fact]
        public void Compile_ComparesCorrectedWithAutomaticCount()
        {
            // Corrected marks: a, b, c and an uncertain u. Automatic marks: a live one at 11 that
            // overlaps a, a live one at 40 that lies on b but has the opposite status, and a dead
            // one at 130 that overlaps nothing.
            CellCountOverlay a = Mark(10, CellLivingStatus.live), b = Mark(40, CellLivingStatus.dead), c = Mark(70, CellLivingStatus.live);
            CellCountOverlay u = Mark(100, CellLivingStatus.uncertain), extra = Mark(130, CellLivingStatus.dead);

            Dictionary<CompileResults, List<IMaskOverlay>> result = m_Utility.CompileCellCountLists(
                Marks(a, b, c, u), Marks(Mark(11, CellLivingStatus.live), Mark(40, CellLivingStatus.live), extra));

            // Each bucket holds the corrected mark itself, except extraDead, which holds the
            // automatic mark that no corrected mark matched.
            Assert.Equal(new IMaskOverlay[] { a }, result[CompileResults.matchedLive]);
            Assert.Equal(new IMaskOverlay[] { b }, result[CompileResults.misinterpretedDeadLive]);
            Assert.Equal(new IMaskOverlay[] { c }, result[CompileResults.missedLive]);
            Assert.Equal(new IMaskOverlay[] { u }, result[CompileResults.uncertain]);
            Assert.Equal(new IMaskOverlay[] { extra }, result[CompileResults.extraDead]);
            Assert.Empty(result[CompileResults.matchedDead]);

            // Percentages are written with ToString("F2") so that the expected text uses the
            // current culture's decimal separator.
            string[] lines = m_Utility.FormateCompiledStatus(result).Split(new[] { Environment.NewLine }, StringSplitOptions.RemoveEmptyEntries);
            Assert.Equal(6, lines.Length);
            // 1 of the 3 corrected cells that are not uncertain gives 33.33%. The final total of 3
            // counts a and c as live and b as dead.
            Assert.Equal(string.Format("Matched:\t\t Live 1({0}%) Dead 0({1}%) Total 1({0}%)", 33.33.ToString("F2"), 0.0.ToString("F2")), lines[0]);
            Assert.Equal(string.Format("Opposite:\t\t Live 1({0}%) Dead 0({1}%) Total 1({0}%)", 33.33.ToString("F2"), 0.0.ToString("F2")), lines[3]);
            Assert.Equal("Final total:\t 3 (Live 2 and Dead 1)", lines[5]);
            Assert.Equal("Opposited Live", new CompileResultsExt(CompileResults.misinterpretedDeadLive).DisplayName);
        }

        [Fact]
        public void Compile_ReportsExtraCellsWhenAllCorrectedMatched()
        {
            // Even when every corrected mark finds a match, the automatic mark left over must
            // still be reported.
            CellCountOverlay extra = Mark(60, CellLivingStatus.dead);

            Dictionary<CompileResults, List<IMaskOverlay>> result = m_Utility.CompileCellCountLists(
                Marks(Mark(10, CellLivingStatus.live)), Marks(Mark(10, CellLivingStatus.live), extra));

            Assert.Equal(new IMaskOverlay[] { extra }, result[CompileResults.extraDead]);
        }

        [Fact]
        public void Compile_PairsEachAutomaticCellOnce()
        {
            // Both corrected marks, at 10 and 14, overlap the automatic mark at 12. Only the first
            // gets the pair, so the second is counted as missed.
            CellCountOverlay first = Mark(10, CellLivingStatus.live), second = Mark(14, CellLivingStatus.live);

            Dictionary<CompileResults, List<IMaskOverlay>> result = m_Utility.CompileCellCountLists(
                Marks(first, second), Marks(Mark(12, CellLivingStatus.live)));

            Assert.Equal(new IMaskOverlay[] { first }, result[CompileResults.matchedLive]);
            Assert.Equal(new IMaskOverlay[] { second }, result[CompileResults.missedLive]);
        }
    }
}
