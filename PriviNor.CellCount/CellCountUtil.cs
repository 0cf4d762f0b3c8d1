/*
 * Reads and writes cell-count metadata that sits after the image data in a file, and converts it
 * for display. LoadJpgMeta scans the file byte by byte for one of three 16-character markers,
 * which fixes the version and so the record size: 16 bytes for V1, or 18 when the V2 bit is set.
 * ParseCellRecord then reads a header block starting at the marker, followed by fixed-size records
 * up to the end of the file, and SerializeCellRecord lays a header and records back out the same
 * way. The conversion methods turn records into overlays and back using two-byte little-endian
 * fields, and the other helpers compute a concentration and map a file extension to a loading
 * mode.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Drawing;
using PriviNor.Masks;

namespace PriviNor.CellCount
{
    /// <summary>
    /// These are bit flags that combine with |, as CellRecordMaskOverlayConversion does when it
    /// adds Debug_info to the caller's mode.
    /// </summary>
    public enum ImageLoading
    {
        None = 0,
        Jpeg = 1,
        Debug_info = 2,
        Raws = 4,
        Csv = 8,
        Tiff = 0x10,
        Bmp = 0x20,

        // The names the program uses. JPG_Jank and JPG_Bright have no reader here.
        NoImage = None,
        eNotCellCounter2Image = None,
        JPG_Cell = Jpeg,
        ReportImage = Debug_info,
        RAW = Raws,
        JPG_Jank = 0x40,
        JPG_Bright = 0x80,
    }

    /// <summary>
    /// The version is tested by the cellCountV2 bit (2) rather than by equality, so
    /// cellCountV2Modified (6) also selects 18-byte CellRecord2 records.
    /// </summary>
    public enum versionInfo
    {
        none = 0,
        cellCountV1 = 1,
        cellCountV2 = 2,
        cellCountV2Modified = 6,

        // The names the program uses. TrypanDataInclude is the bit that V2 and V2Modified share.
        None = none,
        notSupport = none,
        TrypanData = cellCountV2,
        CCEditCountData = cellCountV2Modified,
        TrypanDataInclude = cellCountV2,
    }

    public class CellCountUtil
    {
        #region constant values
        /// <summary>
        /// Each marker is exactly 16 characters, matching readLength in LoadJpgMeta. All three
        /// share their first character, which is the only character LoadJpgMeta checks before
        /// making a full comparison.
        /// </summary>
        private const string _infoMarker = "***DEBUG INFO***";
        private const string _countDataMarker = "***COUNT DATA***";
        private const string _countModifiedDataMarker = "***COUNT DATA**!";
        
        /// <summary>
        /// 0.4 microliter is 0.0004 millilitre, so GetCellConcentration yields cells per
        /// millilitre.
        /// </summary>
        const float c_NOMINAL_IMAGING_VOLUME = 0.0004f; // 0.4 microliter
        #endregion

        #region static methods
        /// <summary>
        /// Reads an unsigned 16-bit little-endian value from two separate byte positions: low 0x34
        /// and high 0x12 give 0x34 + 256 * 0x12 = 4660. It throws when either index is at or past
        /// the end of the buffer.
        /// </summary>
        public static int BuildLong(byte[] buffer, int low, int high)
        {
            if (low >= buffer.Length || high >= buffer.Length)
            {
                throw new Exception("array index out of block range");
            }
            return buffer[low] + 256 * buffer[high];
        }

        /// <summary>
        /// This is the inverse of BuildLong, giving the low byte then the high byte, so 300 becomes
        /// {44, 1}. Convert.ToByte throws OverflowException when either part falls outside 0 to
        /// 255, which happens for negative numbers or anything above 65535.
        /// </summary>
        public static byte[] ConvertToBytes(int number)
        {
            byte[] ret = new byte[2];
            ret[0] = System.Convert.ToByte(number % 256);
            ret[1] = System.Convert.ToByte(number / 256);
            return ret;
        }

        /// <summary>
        /// Returns every byte from markPos to the end of the stream and moves the stream position.
        /// A markPos equal to the length yields an empty array; one past the length returns empty
        /// without touching the stream.
        /// </summary>
        public static byte[] StripMeta(FileStream fs, int markPos)
        {
            if (markPos > fs.Length)
            {
                return new byte[0];
            }

            int remainder = (int)fs.Length - markPos;
            fs.Position = markPos;
            byte[] buffer = new byte[remainder];
            fs.Read(buffer, 0, remainder);
            return buffer;
        }

        /// <summary>
        /// The file is opened read-only only for this call, and the using block disposes the stream
        /// even if reading throws.
        /// </summary>
        public static byte[] StripMeta(string fileName, int markPos)
        {
            byte[] ret = new byte[0];
            using (FileStream fs = File.OpenRead(fileName))
            {
                ret = StripMeta(fs, markPos);
                fs.Close();
            }
            return ret;
        }

        /// <summary>
        /// The record type comes from the version: exactly V1 gives CellRecord, any version with
        /// the V2 bit gives CellRecord2 built with the trypan flag, and none gives null.
        /// </summary>
        static ICellRecord CreatCellRecord(versionInfo v, bool tryPan)
        {
            ICellRecord ret = null;

            if (v == versionInfo.cellCountV1)
            {
                ret = new CellRecord();
            }
            else if ((v & versionInfo.cellCountV2) == versionInfo.cellCountV2)
            {
                ret = new CellRecord2(tryPan);
            }

            return ret;
        }

        /// <summary>
        /// Makes the same choice as the overload above, but builds CellRecord2 with its
        /// parameterless constructor; ParseCellRecord uses this when the header's trypan flag is to
        /// be ignored.
        /// </summary>
        static ICellRecord CreatCellRecord(versionInfo v)
        {
            ICellRecord ret = null;

            if (v == versionInfo.cellCountV1)
            {
                ret = new CellRecord();
            }
            else if ((v & versionInfo.cellCountV2) == versionInfo.cellCountV2)
            {
                ret = new CellRecord2();
            }

            return ret;
        }

        /// <summary>
        /// The output is the header block followed by each record's block at a fixed stride. With a
        /// 100-byte header and three V2 records the array is 100 + 3 * 18 = 154 bytes, and the
        /// third record starts at 100 + 2 * 18 = 136. The stride comes from the header's version,
        /// so each record block must be no longer than that stride.
        /// </summary>
        public static byte[] SerializeCellRecord(List<ICellRecord> cells, CountDataHeader countdataHeader)
        {
            int recordSize = 16;
            if ((countdataHeader.versionInfo & versionInfo.cellCountV2) == versionInfo.cellCountV2)
            {
                recordSize = 18;
            }
            long len = countdataHeader.Block.Length + (recordSize * cells.Count);
            byte[] ret = new byte[len];
            countdataHeader.Block.CopyTo(ret, 0);
            int index = 0;
            foreach(ICellRecord icr in cells)
            {
                icr.Block.CopyTo(ret, countdataHeader.Block.Length + index * recordSize);
                index++;
            }
            return ret;
        }

        /// <summary>
        /// Reads from the stream's current position, not from the position argument. It first reads
        /// HeaderSize bytes into the header, which is also given the version, then reads records of
        /// 16 or 18 bytes until Read returns 0.
        /// </summary>
        static List<ICellRecord> ParseCellRecord(FileStream fs, long position, versionInfo v, out int maxObjectNumber, CountDataHeader countdataHeader,bool ignoreTrypan)
        {
            int recordSize = 16;
            maxObjectNumber = 0;
            if ((v & versionInfo.cellCountV2) == versionInfo.cellCountV2)
            {
                recordSize = 18;
            }

            countdataHeader.versionInfo = v; 
            byte[] buffer = new byte[countdataHeader.HeaderSize];
            fs.Read(buffer, 0, countdataHeader.HeaderSize);
            countdataHeader.Block = buffer;

            byte[] record = new byte[recordSize];

            List<ICellRecord> retValue = new List<ICellRecord>();

            // A new array on each pass gives every record its own block. A short final read still
            // becomes a record, with its unread bytes left at zero.
            while (fs.Read(record = new byte[recordSize], 0, recordSize) > 0)
            {
                ICellRecord cellRecord = null;
                // When ignoreTrypan is set, the header's TrypanFlag is not read at all.
                if (ignoreTrypan)
                {
                    cellRecord = CreatCellRecord(v);
                }
                else
                {
                    cellRecord = CreatCellRecord(v, countdataHeader.TrypanFlag);
                }
                cellRecord.Block = record;
                retValue.Add(cellRecord);
                // maxObjectNumber ends as the largest record number seen, or 0 for an empty list.
                if (retValue.Count > 0 && maxObjectNumber < cellRecord.number)
                {
                    maxObjectNumber = cellRecord.number;
                }
            }
            return retValue;
        }


        /// <summary>
        /// Returns an empty list and leaves telMark and maxObjectNumber at 0 when no marker is
        /// found. Otherwise telMark is the file offset of the marker, which is also where the
        /// header read by ParseCellRecord begins.
        /// </summary>
        public static List<ICellRecord> LoadJpgMeta(string fileName, out int maxObjectNumber, ref int telMark, CountDataHeader header, bool ignoreTrypan)
        {
            List<ICellRecord> retValue = new List<ICellRecord>();
            versionInfo vInfo = versionInfo.none;
            maxObjectNumber = 0;
            const int readLength = 16;

            using (FileStream fs = File.OpenRead(fileName))
            {
                byte[] buffer = new byte[readLength];
                int ret = 0;
                telMark = 0;
                bool foundMark = false;

                // Any byte equal to the markers' shared first character is a candidate, and the 16
                // bytes starting there are compared with each marker.
                while (!foundMark && fs.Position < fs.Length)
                {
                    char c = (char)fs.ReadByte();
                    if (c == _infoMarker[0])
                    {
                        // Steps back onto the candidate byte so the 16-byte read starts there. On
                        // a mismatch the position later moves back 15, so scanning resumes one
                        // byte after the candidate.
                        fs.Position -= 1;
                        ret = fs.Read(buffer, 0, readLength);
                        if (ret < readLength)
                        {
                            // With fewer than 16 bytes left no marker can fit, so the scan ends
                            // with no version.
                            break;
                        }
                        char[] infoMarker = new char[readLength];
                        for (int i = 0; i < readLength; i++)
                        {
                            infoMarker[i] = (char)buffer[i];
                        }
                        string temp = new string(infoMarker);
                        if (string.Compare(temp, _infoMarker) == 0)
                        {
                            telMark = (int)fs.Position - readLength;
                            // Rewinding to the marker start makes the header block read by
                            // ParseCellRecord include the marker itself.
                            fs.Position = fs.Position - readLength;
                            vInfo = versionInfo.cellCountV1;
                            foundMark = true;
                        }
                        else if (string.Compare(temp, _countDataMarker) == 0)
                        {
                            telMark = (int)fs.Position - readLength;
                            fs.Position = fs.Position - readLength;
                            vInfo = versionInfo.cellCountV2;
                            foundMark = true;
                        }
                        else if (string.Compare(temp, _countModifiedDataMarker) == 0)
                        {
                            telMark = (int)fs.Position - readLength;
                            fs.Position = fs.Position - readLength;
                            vInfo = versionInfo.cellCountV2Modified;
                            foundMark = true;
                        }
                        else
                        {
                            // go back
                            fs.Position = (fs.Position - (_infoMarker.Length - 1));
                        }
                    }
                }

                if (vInfo != versionInfo.none)
                {
                    retValue = ParseCellRecord(fs, fs.Position, vInfo, out maxObjectNumber,header,ignoreTrypan);
                }
                fs.Close();
            }

            return retValue;
        }

        /// <summary>
        /// CellRecord is an entity derived from jpg meta data. Convert CellRecord to 
        /// CellOverlay for display
        /// </summary>
        /// <param name="cellRecords"></param>
        /// <param name="imageSize"></param>
        /// <param name="zoomFactor"></param>
        /// <returns></returns>
        public static CellCollectionMaskOverlay CellRecordCellOverlayConversion(List<ICellRecord> cellRecords, Size imageSize, float zoomFactor)
        {
            CellCollectionMaskOverlay cellOverlays = new CellCollectionMaskOverlay();
            if (cellRecords.Count > 0)
            {
                for (int i = 0; i < cellRecords.Count; i++)
                {
                    ICellRecord cr = cellRecords[i];
                    Rectangle rect = cr.GetRectagle();
                    if (rect.X < imageSize.Width || rect.Y < imageSize.Height)
                    {
                        // Only the three single-status values become overlays; notCell, none,
                        // uncertain and the combined values are dropped.
                        if (cr.Status == CellLivingStatus.dead ||
                            cr.Status == CellLivingStatus.live ||
                            cr.Status == CellLivingStatus.justCell)
                        {
                            CellCountOverlay cco = new CellCountOverlay(rect.Location, rect.Size, cr.Status, cr.CellSize());
                            cco.ZoomFactor = zoomFactor;
                            cellOverlays.Add(cco);
                        }
                    }
                }
            }
            return cellOverlays;
        }

        public static List<ICellRecord> CellOverlayCellRecordConversion(CellCollectionMaskOverlay cellOverlays)
        {
            List<ICellRecord> cellRecordList = new List<ICellRecord>();
            for (int i = 0; i < cellOverlays.MaskOverlayList.Count; i++)
            {
                // Every list item is cast to CellCountOverlay, so any other overlay type throws
                // InvalidCastException.
                CellCountOverlay cco = (CellCountOverlay)cellOverlays.MaskOverlayList[i];
                // A cell of a count without trypan (justCell) reads back as justCell, not dead.
                CellRecord2 cr = new CellRecord2(cco.Status != CellLivingStatus.justCell);
                Rectangle rect = cr.GetRectagle();

                cellRecordList.Add(cr);

                // Bytes 0–1 hold the list index as the record number, with 0x40 ORed into the high
                // byte for live cells, so a live cell at index 5 gives {5, 0x40}. Bytes 2–9 then
                // take X, Y, width and cell size as little-endian pairs.
                byte[] b = ConvertToBytes(i);
                if (cco.Status == CellLivingStatus.live)
                {
                    b[1] = (byte)(b[1] | 0x40);  // change the value in the high byte
                }
                b.CopyTo(cr.Block, 0);
                b = ConvertToBytes(cco.StartPoint.X);
                b.CopyTo(cr.Block, 2);
                b = ConvertToBytes(cco.StartPoint.Y);
                b.CopyTo(cr.Block, 4);
                b = ConvertToBytes(cco.BoundaryRect.Width);
                b.CopyTo(cr.Block, 6);
                b = ConvertToBytes(cco.CellSize);
                b.CopyTo(cr.Block, 8);
            }
            return cellRecordList;
        }

        /// <summary>
        /// CellRecord is an entity derived from jpg meta data. Convert CellRecord to
        /// MaskOverlay for display
        /// </summary>
        /// <returns></returns>
        public static CellCollectionMaskOverlay CellRecordMaskOverlayConversion(List<ICellRecord> cellRecords, Size imageSize, ref ImageLoading loadingMode, float zoomFactor)
        {
            List<IMaskOverlay> emc = new List<IMaskOverlay>();
            CellCollectionMaskOverlay cco = new CellCollectionMaskOverlay(emc);
            if (cellRecords.Count > 0)
            {
                // The mode gains Debug_info only when there are records. With no records the
                // caller's mode is unchanged and an empty collection is returned.
                loadingMode = loadingMode | ImageLoading.Debug_info;
                List<IMaskOverlay> tempEmc = new List<IMaskOverlay>();
                for (int i = 0; i < cellRecords.Count; i++)
                {
                    ICellRecord cr = cellRecords[i];
                    Rectangle rect = cr.GetRectagle();
                    if (rect.X < imageSize.Width || rect.Y < imageSize.Height)
                    {
                        if (cr.Status == CellLivingStatus.dead || cr.Status == CellLivingStatus.live)
                        {
                            CellCountOverlay em = new CellCountOverlay(rect.Location, rect.Size, cr.Status, cr.CellSize());
                            em.ZoomFactor = zoomFactor;
                            emc.Add(em);
                        }
                        // Every record in range becomes a plain rectangle, whatever its status,
                        // and these rectangles make up the returned collection.
                        MaskOverlayRectangle temp = new MaskOverlayRectangle(rect.Location, rect.Size);
                        temp.ZoomFactor = zoomFactor;
                        tempEmc.Add(temp);
                    }
                }
                cco = new CellCollectionMaskOverlay(tempEmc);
            }

            return cco;
        }

        /// <summary>
        /// CellRecord is an entity derived from jpg meta data. Convert CellRecord to
        /// MaskOverlay for display in cell gating
        /// </summary>
        /// <returns></returns>
        public static CellCollectionMaskOverlay CellRecordMaskOverlayConversion(List<ICellRecord> cellRecords, int lowGate,int highGate,Size imageSize)
        {
            List<IMaskOverlay> emc = new List<IMaskOverlay>();
            if (cellRecords.Count > 0)
            {
                for (int i = 0; i < cellRecords.Count; i++)
                {
                    ICellRecord cr = cellRecords[i];
                    Rectangle rect = cr.GetRectagle();
                    if (rect.X < imageSize.Width || rect.Y < imageSize.Height)
                    {
                        if (cr.Status == CellLivingStatus.dead || cr.Status == CellLivingStatus.live || cr.Status == CellLivingStatus.justCell)
                        {
                            CellCountOverlay em = new CellCountOverlay(rect.Location, rect.Size, cr.Status, cr.CellSize());
                            emc.Add(em);
                        }
                    }
                }
            }
            // The gates are stored but Gated starts false, and no zoom factor is set on these
            // overlays.
            CellCollectionMaskOverlay cco = new CellCollectionMaskOverlay(emc);
            cco.LowGate = lowGate;
            cco.HighGate = highGate;
            cco.Gated = false;

            return cco;
        }

        public static double GetCellConcentration(int cellCount, float imageCalbrationFactor, bool isTrypan)
        {
            double ret = 0;

            // Zero cells gives 0 at once, whatever the calibration factor.
            if (cellCount == 0)
            {
                return 0.0F;
            }

            // The count is divided by the nominal volume, scaled by calibration, then doubled for
            // trypan: 100 cells with factor 1.0 give about 250,000, or about 500,000 with trypan.
            ret = cellCount / c_NOMINAL_IMAGING_VOLUME;
            ret *= imageCalbrationFactor;
            if (isTrypan)
            {
                ret *= 2;
            }
            return ret;
        }

        public static ImageLoading GetImageLoadMode(string fileName)
        {
            ImageLoading ret = ImageLoading.None;
            // Path.GetExtension includes the dot and the comparisons ignore case, so "IMG.JPG"
            // gives Jpeg; an unlisted or missing extension gives None.
            string ext = Path.GetExtension(fileName);
            if (string.Compare(ext, ".jpg", true) == 0 || string.Compare(ext, ".jpeg", true) == 0 || string.Compare(ext, ".jpeg", true) == 0)
            {
                ret = ImageLoading.Jpeg;
            }
            else if (string.Compare(ext, ".raw", true) == 0)
            {
                ret = ImageLoading.Raws;
            }
            else if (string.Compare(ext, ".bmp", true) == 0)
            {
                ret = ImageLoading.Bmp;
            }
            else if (string.Compare(ext, ".tif", true) == 0 || string.Compare(ext, ".tiff", true) == 0)
            {
                ret = ImageLoading.Tiff;
            }
            return ret;

        }
        #endregion
    }
}
