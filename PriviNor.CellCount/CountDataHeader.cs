/*
 * Wraps the header block of a cell count result and exposes its fields as typed properties. The
 * layout depends on versionInfo: a V1 block is 48 bytes, V2 is 130, and V2Modified adds a 128-byte
 * note for 258. HeaderSize follows versionInfo. Most properties first check that Block exists and
 * is at least that long, and return 0 or empty text, or write nothing, when it isn't; most V2
 * fields do the same for V1. Text fields are decoded byte by byte through ConverChar and written
 * through CopyChars, and TimeStamp parses the text that DateTime returns.
 */
using System;
using System.Collections.Generic;
using System.Linq;

namespace PriviNor.CellCount
{
    public class CountDataHeader
    {
        private byte[] block;
        /// <summary>
        /// Length of the note area that V2Modified blocks add after the V2 fields; it is also the
        /// cap on Note text.
        /// </summary>
        private int c_ModifiedNoteSize = 128;
        private int c_version_1_Size = 48;
        private int c_version_2_Size = 130;

        public int[] RGBGain = new int[3];
        public int[] HistogramMode = new int[3];
        public int LEDDAC;
        public int CMOSExposure;
        public int Padding;

        /// <summary>
        /// Types of bitmasks for the TrypanGateBits property.
        /// Note: this property was only added to Cell Count Header version 2.
        /// </summary>
        private enum TrypanGateBites { none = 0, trypan = 1, gateEnabled = 2 };


        /// <summary>
        /// Keeps the given array itself. versionInfo must be set separately, because the guards
        /// compare Block's length with the HeaderSize that versionInfo gives.
        /// </summary>
        public CountDataHeader(byte[] data)
        {
            block = data;
        }

        /// <summary>
        /// Block stays null until it is set, so every guarded property returns its default.
        /// </summary>
        public CountDataHeader()
        {
        }

        /// <summary>
        /// Allocates a zero-filled block of the size for v; a version with no case leaves Block
        /// null.
        /// </summary>
        public CountDataHeader(versionInfo v)
        {
            switch (v)
            {
                case versionInfo.cellCountV1:
                    block = new Byte[c_version_1_Size];
                    break;
                case versionInfo.cellCountV2:
                    block = new Byte[c_version_2_Size];
                    break;
                case versionInfo.cellCountV2Modified:
                    block = new Byte[c_version_2_Size + c_ModifiedNoteSize];
                    break;
            }
            versionInfo = v;
        }


        public versionInfo versionInfo { get; set; }

        /// <summary>
        /// Gives 48, 130 or 258 by version and 0 for any other value, such as notSupport; a size of
        /// 0 lets any non-null block pass the length checks.
        /// </summary>
        public int HeaderSize
        {
            get
            {
                if (this.versionInfo == CellCount.versionInfo.cellCountV2Modified)
                {
                    return c_version_2_Size + c_ModifiedNoteSize;
                }
                else if (this.versionInfo == CellCount.versionInfo.cellCountV2)
                {
                    return c_version_2_Size;
                }
                else if (this.versionInfo == CellCount.versionInfo.cellCountV1)
                {
                    return c_version_1_Size;
                }
                return 0;
            }
        }

        public byte[] Block
        {
            get { return block; }
            set { block = value; }
        }

        public string serialNumber
        {
            get 
            {
                if (Block == null || Block.Length < HeaderSize)
                    return string.Empty;

                // Reads bytes 16-31. Trim removes zero chars only at the ends, so zeros inside the
                // text remain.
                string tmp = new string(ConverChar(Block, 16, 16));
                tmp = tmp.Trim(new char[] { '\0' });
                return tmp;
            }
        }

        /// <summary>
        /// V1 has no revision field and reports the literal N/A; other versions read bytes 32-47.
        /// </summary>
        public string firmwareRevision 
        {
            get 
            {
                if (Block == null || Block.Length < HeaderSize)
                    return string.Empty;
                else if (this.versionInfo == CellCount.versionInfo.cellCountV1)
                    return "N/A";

                string tmp = new string(ConverChar(Block, 32, 16));
                tmp = tmp.Trim(new char[] { '\0' });
                return tmp;
            }
        }

        public int MinimumBackground
        {
            get 
            {
                if (Block == null || Block.Length < HeaderSize || this.versionInfo == CellCount.versionInfo.cellCountV1)
                    return 0;

                // Reads bytes 66-67 as one value through BuildLong; the next three properties read
                // the pairs 68-69, 70-71 and 72-73 the same way.
                return CellCountUtil.BuildLong(block, 66, 67);
            }
        }

        public int MaximumBackground
        {
            get 
            {
                if (Block == null || Block.Length < HeaderSize || this.versionInfo == CellCount.versionInfo.cellCountV1)
                    return 0;

                return CellCountUtil.BuildLong(block, 68, 69);
            }
        }

        public int MaximumDarkPixel
        {
            get 
            {
                if (Block == null || Block.Length < HeaderSize || this.versionInfo == CellCount.versionInfo.cellCountV1)
                    return 0;

                return CellCountUtil.BuildLong(block, 70, 71);
            }
        }

        public int MinimumLightPixel
        {
            get 
            {
                if (Block == null || Block.Length < HeaderSize || this.versionInfo == CellCount.versionInfo.cellCountV1)
                    return 0;

                return CellCountUtil.BuildLong(block, 72, 73);
            }
        }

        /// <summary>
        /// V2 and V2Modified read byte 74; V1 reads byte 34.
        /// </summary>
        public int StartingFocusPositon
        {
            get 
            {
                if (Block == null || Block.Length < HeaderSize || this.versionInfo == CellCount.versionInfo.notSupport)
                    return 0;

                // Tests the cellCountV2 bit rather than equality, so any version value that
                // carries that bit reads byte 74 and every other value reads byte 34.
                if ((this.versionInfo & CellCount.versionInfo.cellCountV2) == CellCount.versionInfo.cellCountV2)
                    return Block[74];
                else
                    return Block[34];
            }
        }

        public int CurrenBestFocus
        {
            get 
            {
                if (Block == null || Block.Length < HeaderSize || this.versionInfo == CellCount.versionInfo.notSupport)
                    return 0;

                // Uses equality, not the bit test above: only V2 reads byte 78, the same byte that
                // LowGatingDiameter uses, while V1 and V2Modified read byte 32.
                if (this.versionInfo == CellCount.versionInfo.cellCountV2)
                    return Block[78];
                else
                    return Block[32];
            }
        }

        public int LowGatingDiameter
        {
            get 
            {
                if (Block == null || Block.Length < HeaderSize || this.versionInfo == CellCount.versionInfo.cellCountV1)
                    return 0;

                return Block[78];
            }
            set
            {
                if (Block == null || Block.Length < HeaderSize || this.versionInfo == CellCount.versionInfo.cellCountV1)
                    return;

                // Diameters are single bytes, so in the default unchecked context only the low 8
                // bits are kept and 300 is stored as 44; the three setters below do the same.
                Block[78] = (byte)value;
            }
        }

        public int HighGatingDiameter
        {
            get 
            {
                if (Block == null || Block.Length < HeaderSize || this.versionInfo == CellCount.versionInfo.cellCountV1)
                    return 0;

                return Block[79];
            }
            set
            {
                if (Block == null || Block.Length < HeaderSize || this.versionInfo == CellCount.versionInfo.cellCountV1)
                    return;

                Block[79] = (byte)value;
            }
        }

        public int DeterminedMinimumDiameter
        {
            get 
            {
                if (Block == null || Block.Length < HeaderSize || this.versionInfo == CellCount.versionInfo.cellCountV1)
                    return 0;

                return Block[80];
            }
            set 
            {
                if (Block == null || Block.Length < HeaderSize || this.versionInfo == CellCount.versionInfo.cellCountV1)
                    return;

                Block[80] = (byte)value; 
            }
        }

        public int DeterminedMaximumDiameter
        {
            get 
            {
                if (Block == null || Block.Length < HeaderSize || this.versionInfo == CellCount.versionInfo.cellCountV1)
                    return 0;

                return Block[81];
            }
            set 
            {
                if (Block == null || Block.Length < HeaderSize || this.versionInfo == CellCount.versionInfo.cellCountV1)
                    return;

                Block[81] = (byte)value;
            }
        }

        public string SampleName
        {
            get 
            {
                if (Block == null || Block.Length < HeaderSize || this.versionInfo == CellCount.versionInfo.cellCountV1)
                    return string.Empty;

                // Reads nine bytes from 82 and cuts at the first zero. Tab, newline and carriage
                // return are each trimmed from the ends in turn, one kind at a time, so "Name\t\n"
                // keeps its tab: the tab pass meets the newline first.
                string sampleName = new string(ConverChar(block, 82, 9));
                int hidePos = sampleName.IndexOf('\0');
                if (hidePos != -1)
                    sampleName = sampleName.Substring(0, hidePos);
                sampleName = sampleName.Trim(new char[] { '\0' });
                sampleName = sampleName.Trim(new char[] { '\t' });
                sampleName = sampleName.Trim(new char[] { '\n' });
                sampleName = sampleName.Trim(new char[] { '\r' });
                return sampleName;
            }
            // Like the getter, the setter skips V1 and a missing or short block.
            set
            {
                if (Block == null || Block.Length < HeaderSize || this.versionInfo == CellCount.versionInfo.cellCountV1)
                    return;

                // Cuts the value to 8 characters and writes bytes 82-89, zero-padding shorter
                // names; byte 90, which the getter also reads, is left unchanged. Once the guard
                // passes, a null value throws at the Length check.
                string tmpSampleName = value;
                if (tmpSampleName.Length > 8)
                    tmpSampleName = tmpSampleName.Substring(0, 8);
                CopyChars(tmpSampleName.ToArray(), 82, 8);
            }
        }

        public bool TrypanFlag
        {
            get
            {
                // Note: the default reversed value for pre-V2 Headers must be true
                return ((versionInfo & versionInfo.cellCountV2) != versionInfo.cellCountV2 || ((TrypanGateBites)block[91] & TrypanGateBites.trypan) == TrypanGateBites.trypan);
            }
        }

        public bool GateEnabled
        {
            get
            {
                // Note: the default reversed value for pre-V2 Headers must be true
                return ((versionInfo & versionInfo.cellCountV2) != versionInfo.cellCountV2 || ((TrypanGateBites)block[91] & TrypanGateBites.gateEnabled) == TrypanGateBites.gateEnabled);
            }
        }


        public float ImageCalbrationFactor
        {
            get 
            {
                if (Block == null || Block.Length < HeaderSize || this.versionInfo == CellCount.versionInfo.cellCountV1)
                    return 0;

                // Reads bytes 94-97 as a float in the machine's byte order, as BitConverter does.
                return BitConverter.ToSingle(Block, 94);
            }
        }

        public string Note
        {
            get
            {
                // Only a V2Modified block of exactly HeaderSize bytes returns the note, so a
                // longer block gives empty text. The 128 chars come back untrimmed, with zero
                // bytes as '\0'.
                if (Block == null || Block.Length < HeaderSize || this.versionInfo == CellCount.versionInfo.cellCountV1 || this.versionInfo == CellCount.versionInfo.cellCountV2)
                    return string.Empty;
                else if (this.versionInfo == CellCount.versionInfo.cellCountV2Modified && Block.Length == HeaderSize)
                {
                    return new string(ConverChar(Block, c_version_2_Size, c_ModifiedNoteSize));
                }
                return string.Empty;
            }

            // Like the getter, the setter skips V1, V2 and a missing or short block; it writes
            // bytes 130-257.
            set
            {
                string noteString = value;
                // Once the guard passes, a null value throws at the Length check; longer text is
                // cut to 128 characters, and CopyChars zero-fills the rest of the note area.
                if (Block == null || Block.Length < HeaderSize || this.versionInfo == CellCount.versionInfo.cellCountV1 || this.versionInfo == CellCount.versionInfo.cellCountV2)
                    return;
                else if (noteString.Length > c_ModifiedNoteSize)
                {
                    noteString = noteString.Substring(0, c_ModifiedNoteSize);
                }

                CopyChars(noteString.ToArray(), c_version_2_Size, c_ModifiedNoteSize);
            }
        }


        public string DateTime
        {
            get
            {
                if (Block == null || Block.Length < HeaderSize || this.versionInfo == CellCount.versionInfo.cellCountV1)
                    return string.Empty;

                // Reads 32 bytes from 98 up to the first zero. Text that does not split on single
                // spaces into exactly five or six parts is replaced by a fixed fallback string of
                // the same form.
                string retString = new string(ConverChar(Block, 98, 32));
                int hidePos = retString.IndexOf('\0');
                if (hidePos != -1)
                    retString = retString.Substring(0, hidePos);
                retString = retString.Trim(new char[] { '\0' });
                string[] stringCollection = retString.Split(' ');
                int splitLength = stringCollection.Length;
                if (splitLength != 5 && splitLength != 6)
                    return "March 19, 2012 - 10:54 AM";

                return retString;
            }
        }

        /// <summary>
        /// Parses the DateTime text in the form "Month D, YYYY, - H:MM AM" (the fallback text has no
        /// comma after the year). The day drops its last character, the comma, and the year any
        /// trailing comma. Part 3 is skipped, and the new DateTime throws if the month name is
        /// unknown. A header without date text (V1) gives DateTime.MinValue.
        /// </summary>
        public System.DateTime TimeStamp
        {
            get
            {
                if (DateTime.Length == 0)
                    return System.DateTime.MinValue;

                string[] parseCollection = DateTime.Split(' ');
                int iYear = 0;
                int iMonth = 0;
                int iDay = 0;
                int iHour = 0;
                int iMin = 0;
                // Each part is handled by its index. Part 5 exists only in six-part text, so
                // five-part text keeps the hour exactly as written.
                for (int i = 0; i < parseCollection.Length; i++)
                {
                    switch (i)
                    {
                        case 0:
                            string tmp = parseCollection[0].ToLower();
                            switch (tmp)
                            {
                                case "january":
                                    iMonth = 1;
                                    break;
                                case "february":
                                    iMonth = 2;
                                    break;
                                case "march":
                                    iMonth = 3;
                                    break;
                                case "april":
                                    iMonth = 4;
                                    break;
                                case "may":
                                    iMonth = 5;
                                    break;
                                case "june":
                                    iMonth = 6;
                                    break;
                                case "july":
                                    iMonth = 7;
                                    break;
                                case "august":
                                    iMonth = 8;
                                    break;
                                case "september":
                                    iMonth = 9;
                                    break;
                                case "october":
                                    iMonth = 10;
                                    break;
                                case "november":
                                    iMonth = 11;
                                    break;
                                case "december":
                                    iMonth = 12;
                                    break;
                            }
                            break;
                        case 1:
                            iDay = int.Parse(parseCollection[1].Remove(parseCollection[1].Length - 1));
                            break;
                        case 2:
                            iYear = int.Parse(parseCollection[2].TrimEnd(','));
                            break;
                        case 4:
                            // Splits H:MM on the colon. An hour above 23 becomes 0 and minutes
                            // above 59 become 59; text with no colon throws when index 1 is read.
                            string[] timeCollection = parseCollection[4].Split(':');
                            iHour = int.Parse(timeCollection[0]);
                            if (iHour > 23)
                                iHour = 0;
                            iMin = int.Parse(timeCollection[1]);
                            if (iMin > 59)
                                iMin = 59;
                            break;
                        case 5:
                            // Converts to 24 hours: 12 first drops to 0, then anything but an
                            // exact, case-sensitive AM adds 12. So 12:30 AM gives 0, 12:30 PM
                            // gives 12, 3:07 PM gives 15, and a lowercase am also adds 12.
                            if (iHour == 12)
                                iHour = 0;
                            if (string.Compare("AM", parseCollection[5], false) != 0)
                                iHour += 12;
                            if (iHour > 23)
                                iHour = 0;
                            break;
                    }
                }
                return new System.DateTime(iYear, iMonth, iDay, iHour, iMin, 0);
            }
        }

        /// <summary>
        /// Uses the same guard and read as ImageCalbrationFactor.
        /// </summary>
        private float GetImageCalbrationFactor()
        {
            if (Block == null || Block.Length < HeaderSize || this.versionInfo == CellCount.versionInfo.cellCountV1)
                return 0;

            return BitConverter.ToSingle(Block, 94);
        }

        /// <summary>
        /// Maps each byte to the char with the same code (0-255). Zero bytes are skipped and stay
        /// '\0' in the new array, so the result always has count chars; the range must lie within
        /// bytes or the loop throws.
        /// </summary>
        private char[] ConverChar(byte[] bytes, int startIndex, int count)
        {
            char[] retValue = new char[count];
            for (int i = startIndex; i < startIndex + count; i++)
            {
                if (bytes[i] != 0)
                    retValue[i - startIndex] = (char)bytes[i];
            }
            return retValue;
        }

        /// <summary>
        /// Writes exactly count bytes from startIndex. Each char keeps only its low byte, and
        /// positions past the end of chars get 0, so shorter text clears the old tail.
        /// </summary>
        private void CopyChars(char[] chars, int startIndex, int count)
        {
            for (int i = startIndex; i < startIndex + count; i++)
            {
                if ((i - startIndex) < chars.Length)
                    Block[i] = (byte)chars[(i - startIndex)];
                else
                    Block[i] = 0;
            }
        }
    }
}
