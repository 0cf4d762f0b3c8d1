/*
 * Checks how CellCountUtil reads count files written by CountFile: it must tell V1, V2 and edited
 * V2 layouts apart, decode header fields and cell records, and let SerializeCellRecord write data
 * that reads back the same. Every load goes through Meta, which starts the mark at -1 and passes
 * false for ignoreTrypan. The mark returned is the byte offset where the count data begins. The
 * save test writes serialized bytes at that offset, as the program's save does, and then reads the
 * file again.
 */
using System.Collections.Generic;
using System.Drawing;
using System.IO;
using PriviNor.CellCount;
using Xunit;
using Cell = PriviNor.Tests.CountFile.Cell;

namespace PriviNor.Tests.Library
{
    /// <summary>Reads a count file the way the program does (ignoreTrypan false).</summary>
    internal static class Meta
    {
        /// <summary>
        /// The mark is passed by ref and reset to -1 first, so the value the caller gets comes only
        /// from this load.
        /// </summary>
        public static List<ICellRecord> Load(string path, CountDataHeader header, out int mark)
        {
            // The maximum that LoadJpgMeta reports is not used by callers of this helper.
            int max;
            mark = -1;
            return CellCountUtil.LoadJpgMeta(path, out max, ref mark, header, false);
        }

        /// <summary>
        /// Overload for callers that need neither a prepared header nor the mark; the header is
        /// filled in by the load.
        /// </summary>
        public static List<ICellRecord> Load(string path, out CountDataHeader header)
        {
            int mark;
            header = new CountDataHeader();
            return Load(path, header, out mark);
        }
    }

    public class CountDataTests
    {
        [Fact]
        public void LoadJpgMeta_ReadsV2Records()
        {
            // Three V2 cells after the JPEG; the third one only raises the count to 3 for the
            // checks on max and mark.
            string path = CountFile.WriteV2(new Cell(1, 100, 120, 12, 10, true), new Cell(2, 200, 50, 8, 7, false), new Cell(3, 5, 6, 9, 9, true));
            CountDataHeader header = new CountDataHeader();
            int max, mark = -1;

            List<ICellRecord> records = CellCountUtil.LoadJpgMeta(path, out max, ref mark, header, false);

            Assert.Equal(versionInfo.cellCountV2, header.versionInfo);
            // The expected mark is the file length minus the 130-byte header and three 18-byte
            // records, which is the offset right after the JPEG.
            Assert.Equal(new FileInfo(path).Length - 130 - 3 * 18, mark);
            // Here 3 is both the record count and the highest cell number.
            Assert.Equal(3, max);
            Assert.Equal(3, records.Count);
            // The rectangle starts at the record's X and Y, and both its width and height come
            // from the diameter (12). CellSize returns the separate size field (10).
            Assert.Equal(new Rectangle(100, 120, 12, 12), records[0].GetRectagle());
            Assert.Equal(10, records[0].CellSize());
            // Cell 1 has bit 0x4000 set in its number word and is read as live. Cell 2 lacks the
            // bit and, with trypan on in the default header, is read as dead.
            Assert.Equal(CellLivingStatus.live, records[0].Status);
            Assert.Equal(CellLivingStatus.dead, records[1].Status);
        }

        [Fact]
        public void LoadJpgMeta_TellsEditedAndPlainFiles()
        {
            CountDataHeader header;
            // Passing a note makes CountFile write the 258-byte header whose marker ends in '!',
            // which the reader must report as V2Modified.
            List<ICellRecord> records = Meta.Load(CountFile.WriteV2(CountFile.V2Header(note: "seen"), new Cell(1, 1, 1, 9, 9, true)), out header);
            Assert.Equal(versionInfo.cellCountV2Modified, header.versionInfo);
            Assert.Single(records);

            int mark;
            header = new CountDataHeader();
            // A bare JPEG with nothing appended: the test expects no records, version none and a
            // mark of 0.
            Assert.Empty(Meta.Load(CountFile.Write(), header, out mark));
            Assert.Equal(versionInfo.none, header.versionInfo);
            Assert.Equal(0, mark);
        }

        [Fact]
        public void Header_DecodesAndEditsFields()
        {
            CountDataHeader header;
            // Low gate 6, high gate 22, and a flags byte of 1, which means trypan on and gate off.
            Meta.Load(CountFile.WriteV2(CountFile.V2Header("ABC", 6, 22, trypan: true, gateEnabled: false)), out header);

            Assert.Equal("SN12345", header.serialNumber);
            Assert.Equal(6, header.LowGatingDiameter);
            Assert.Equal(22, header.HighGatingDiameter);
            Assert.Equal("ABC", header.SampleName);
            Assert.True(header.TrypanFlag);
            Assert.False(header.GateEnabled);
            Assert.Equal(1.0f, header.ImageCalbrationFactor);
            // DateTime gives back the stored text unchanged. TimeStamp parses it, turning "10:54
            // PM" into 22:54.
            Assert.Equal(CountFile.Date, header.DateTime);
            Assert.Equal(new System.DateTime(2012, 3, 19, 22, 54, 0), header.TimeStamp);

            // The name has nine characters but the test expects only the first eight to be kept. A
            // gate value set here is read back as set.
            header.SampleName = "LONGNAME9";
            header.HighGatingDiameter = 30;
            Assert.Equal("LONGNAME", header.SampleName);
            Assert.Equal(30, header.HighGatingDiameter);
        }

        [Fact]
        public void Header_DateFallbackParsesToItsYear()
        {
            CountDataHeader header;
            // The date field is left with no text. The test still expects a time stamp in 2012 at
            // 10:54, with no PM shift.
            Meta.Load(CountFile.WriteV2(CountFile.V2Header(date: "")), out header);

            Assert.Equal(new System.DateTime(2012, 3, 19, 10, 54, 0), header.TimeStamp);
        }

        /// <summary>The program's save: edit, turn V2 into V2Modified, write back at the mark, read again.</summary>
        [Fact]
        public void SerializeCellRecord_WritesEditsBack()
        {
            string path = CountFile.WriteV2(new Cell(1, 10, 20, 12, 10, true), new Cell(2, 30, 40, 8, 7, false));
            CountDataHeader header = new CountDataHeader();
            int mark;
            List<ICellRecord> records = Meta.Load(path, header, out mark);

            // Builds the edited header the way the program does. It copies the loaded block, then
            // sets byte 15, the last byte of the 16-byte marker, to 0x21 ('!') so the marker
            // matches the edited form.
            CountDataHeader edited = new CountDataHeader(versionInfo.cellCountV2Modified);
            header.Block.CopyTo(edited.Block, 0);
            edited.Block[15] = 0x21;
            // Fields not edited must come through the block copy unchanged.
            Assert.Equal(header.StartingFocusPositon, edited.StartingFocusPositon);
            edited.SampleName = "EDITED";
            edited.Note = "recounted";
            byte[] data = CellCountUtil.SerializeCellRecord(records, edited);
            // File.OpenWrite does not truncate. Writing at the mark replaces the old header and
            // records, and the longer edited header makes the file grow.
            using (FileStream fs = File.OpenWrite(path))
            {
                fs.Position = mark;
                fs.Write(data, 0, data.Length);
            }

            List<ICellRecord> again = Meta.Load(path, out header);
            Assert.Equal(versionInfo.cellCountV2Modified, header.versionInfo);
            Assert.Equal("EDITED", header.SampleName);
            Assert.Equal("recounted", header.Note.TrimEnd('\0'));
            Assert.Equal(2, again.Count);
            // Record bytes must survive the save unchanged; only the header was edited.
            Assert.Equal(records[1].Block, again[1].Block);
        }

        [Fact]
        public void SerializeCellRecord_GivesBackTheTailByteForByte()
        {
            Cell cell = new Cell(1, 300, 200, 14, 11, true);
            // One file for each layout: V1, plain V2, and edited V2.
            string[] files =
            {
                CountFile.Write(CountFile.V1Header(), CountFile.V1Record(1, 3, 4, 5, 6, 0x02), CountFile.V1Record(2, 7, 8, 9, 9, 0x04)),
                CountFile.WriteV2(cell, new Cell(2, 1, 2, 3, 4, false)),
                CountFile.WriteV2(CountFile.V2Header(note: "n"), cell),
            };
            foreach (string path in files)
            {
                CountDataHeader header = new CountDataHeader();
                int mark;
                List<ICellRecord> records = Meta.Load(path, header, out mark);

                // With an unchanged header and records, the test expects SerializeCellRecord to
                // reproduce exactly what StripMeta returns for the same mark.
                Assert.Equal(CellCountUtil.StripMeta(path, mark), CellCountUtil.SerializeCellRecord(records, header));
            }
        }

        [Fact]
        public void LoadJpgMeta_ReadsV1Records()
        {
            // V1 plot bytes 0x02, 0x04, 0x08 and 0x00 are expected to read as live, dead, live and
            // dead. An exclusion byte of 0x40, or a record numbered 0, is expected to read as
            // notCell.
            string path = CountFile.Write(CountFile.V1Header("OLD1"),
                CountFile.V1Record(1, 10, 20, 5, 6, 0x02),
                CountFile.V1Record(2, 30, 40, 8, 8, 0x04),
                CountFile.V1Record(3, 50, 60, 7, 7, 0x08),
                CountFile.V1Record(4, 70, 80, 6, 6, 0x00),
                CountFile.V1Record(5, 90, 99, 6, 6, 0x00, 0x40),
                CountFile.V1Record(0, 1, 1, 6, 6, 0x10));
            CountDataHeader header;

            List<ICellRecord> records = Meta.Load(path, out header);

            Assert.Equal(versionInfo.cellCountV1, header.versionInfo);
            Assert.Equal("OLD1", header.serialNumber);
            // V1 files carry no firmware or date, so the test expects "N/A", both flags on, and
            // DateTime.MinValue.
            Assert.Equal("N/A", header.firmwareRevision);
            Assert.True(header.TrypanFlag);
            Assert.True(header.GateEnabled);
            Assert.Equal(System.DateTime.MinValue, header.TimeStamp);
            header.SampleName = "NEW";
            header.Note = "note";
            // On a V1 header the name and note setters have no effect, and both read back as
            // empty.
            Assert.Equal(string.Empty, header.SampleName + header.Note);
            Assert.Equal(new[] { CellLivingStatus.live, CellLivingStatus.dead, CellLivingStatus.live, CellLivingStatus.dead, CellLivingStatus.notCell, CellLivingStatus.notCell },
                records.ConvertAll(r => r.Status).ToArray());
            Assert.Equal(new Rectangle(10, 20, 5, 6), records[0].GetRectagle());
            Assert.Equal(5, records[0].CellSize());
            // The record numbered 0 gets an empty rectangle, even though its width and height
            // bytes are 6.
            Assert.Equal(Rectangle.Empty, records[5].GetRectagle());
        }
    }
}
