/*
 * Decodes one detected object's record from a raw byte block into a number, a bounding rectangle,
 * a size, a living status and a one-line text summary. There are two ICellRecord layouts.
 * CellRecord2 works on an 18-byte block whose first field packs status bits together with the
 * number. CellRecord works on a 16-byte block that adds fitting, plot and exclusion flag bytes.
 * Both read two-byte fields through CellCountUtil.BuildLong, with the number at bytes 0-1, X and Y
 * at 2-5 and the size at 6-9. Nothing is decoded when Block is set; each getter reads the current
 * bytes, and OutString and GetRectagle call Status to choose how the size bytes are read.
 */
namespace PriviNor.CellCount
{
    using System;
    using System.Collections.Generic;
    using System.Drawing;

    /// <summary>
    /// Bytes 0-1 of this record hold both the object number (low 14 bits) and a two-bit status code
    /// (top two bits); the trypan flag given at construction decides how a zero status code reads.
    /// </summary>
    public class CellRecord2 : ICellRecord
    {
        /// <summary>
        /// The setter stores the given array itself, not a copy, so later changes to that array
        /// show up in every getter.
        /// </summary>
        public byte[] Block
        {
            get { return block; }
            set { block = value; }
        }

        /// <summary>
        /// Masks the two-byte value with 0x3FFF so the status bits never enter the number; for
        /// example 0x4005 gives 5.
        /// </summary>
        public int number { get { int retValue = CellCountUtil.BuildLong(block, 0, 1); retValue &= 0x3FFF; return retValue; } }

        public CellLivingStatus Status
        {
            // The result is also kept in the status field, so a status code other than 0 or 0x4000
            // returns whatever an earlier call stored, or notCell on a fresh record.
            get
            {
                int retValue = CellCountUtil.BuildLong(block, 0, 1);
                // Keeps only the top two bits of the 16-bit value: 0 gives dead (or justCell when
                // tryPan is false), and 0x4000 gives live.
                retValue &= 0xc000;
                switch (retValue)
                {
                    case 0:
                        status = CellLivingStatus.dead;
                        // With tryPan false, a zero code reads as justCell rather than dead.
                        if (tryPan == false)
                            status = CellLivingStatus.justCell;
                        break;
                    case 0x4000:
                        status = CellLivingStatus.live;
                        break;
                }


                return status;
            }
        }

        /// <summary>
        /// Holds the last decoded status; it starts as notCell and is overwritten only by the two
        /// recognised codes.
        /// </summary>
        private CellLivingStatus status = CellLivingStatus.notCell;
        byte[] block = new byte[18];
        /// <summary>
        /// Defaults to true, so a record made with the parameterless constructor reads code 0 as
        /// dead.
        /// </summary>
        private bool tryPan = true;

        public CellRecord2()
        {
        }

        public CellRecord2(bool tryPanFlag)
        {
            tryPan = tryPanFlag;
        }

        /// <summary>
        /// Dead and live objects use bytes 6-7 as both width and height; any other status, justCell
        /// included, takes the width from bytes 6-7 and the height from bytes 8-9.
        /// </summary>
        public string OutString()
        {
            string outStr = string.Empty;
            Size size = new Size(0, 0);
            if (Status == CellLivingStatus.dead || Status == CellLivingStatus.live)
            {
                int iDia = CellCountUtil.BuildLong(block, 6, 7);
                size = new Size(iDia, iDia);
            }
            else
            {
                size = new Size(CellCountUtil.BuildLong(block, 6, 7), CellCountUtil.BuildLong(block, 8, 9));
            }

            outStr = string.Format(@"Object: {0}, (X,Y)= ({1}, {2}), Size({3},{4})",
                                        number,
                                        CellCountUtil.BuildLong(block, 2, 3),
                                        CellCountUtil.BuildLong(block, 4, 5),
                                        size.Width,
                                        size.Height);

            outStr = string.Format("{0} status = {1}", outStr, Status);
            return outStr;
        }

        /// <summary>
        /// Returns bytes 8-9, the same bytes that GetRectagle and OutString use as the height for
        /// non-square objects.
        /// </summary>
        public int CellSize()
        {
            return CellCountUtil.BuildLong(block, 8, 9);
        }

        /// <summary>
        /// The location comes from bytes 2-5. Dead, live and justCell objects get a square whose
        /// side is bytes 6-7; any other status, such as notCell, gets width from bytes 6-7 and
        /// height from bytes 8-9. Unlike OutString, justCell is drawn as a square here.
        /// </summary>
        public Rectangle GetRectagle()
        {
            Rectangle rec = new Rectangle();
            Point location = new Point(CellCountUtil.BuildLong(block, 2, 3), CellCountUtil.BuildLong(block, 4, 5));
            Size size = new Size(0, 0);

            if (Status == CellLivingStatus.dead || Status == CellLivingStatus.live || Status == CellLivingStatus.justCell)
            {
                int iDia = CellCountUtil.BuildLong(block, 6, 7);
                size = new Size(iDia, iDia);
            }
            else
            {
                size = new Size(CellCountUtil.BuildLong(block, 6, 7), CellCountUtil.BuildLong(block, 8, 9));
            }

            rec = new Rectangle(location, size);
            return rec;
        }
    }

    /// <summary>
    /// This record works on a 16-byte block. Bytes 0-9 are laid out as in CellRecord2, but the
    /// number uses all 16 bits. Byte 10 holds FittingInfo flags, byte 11 holds CellPlot flags with
    /// a CellCondition code in bits 4-6, byte 12 holds a plane number or a fit count, and byte 15
    /// holds an exclusion code.
    /// </summary>
    public class CellRecord:ICellRecord
    {
        private CellLivingStatus status = CellLivingStatus.notCell;
        byte[] block = new byte[16];

        public byte[] Block
        {
          get { return block; }
          set { block = value; }
        }

        public CellLivingStatus Status
        {
            // Checks the CellPlot bits of byte 11 in the order live line, dead line, live on best
            // plane, so a byte with both line bits reads live. With no plot bits at all, a zero
            // byte 15 means dead. Any other case returns the value cached by an earlier call,
            // which is notCell at first.
            get
            {
                CellPlot resultPlot = (CellPlot)(block[11]);
                if (resultPlot != CellPlot.None)
                {
                    if ((resultPlot & CellPlot.PlotLineLive) == CellPlot.PlotLineLive)
                        status = CellLivingStatus.live;
                    else if ((resultPlot & CellPlot.PlotLineDead) == CellPlot.PlotLineDead)
                        status = CellLivingStatus.dead;
                    else if ((resultPlot & CellPlot.FoundLiveBestPlane) == CellPlot.FoundLiveBestPlane)
                        status = CellLivingStatus.live;
                }
                else
                {
                    if (block[15] == 0)
                        status = CellLivingStatus.dead;
                }

                return status;
            }
        }

        /// <summary>
        /// Unlike CellRecord2, uses the whole 16-bit value with no status mask.
        /// </summary>
        public int number { get { return CellCountUtil.BuildLong(block, 0, 1); } }

        /// <summary>
        /// Averages the width (bytes 6-7) and height (bytes 8-9) with integer division, so 10 and
        /// 13 give 11.
        /// </summary>
        public int CellSize()
        {
            Size size = new Size(CellCountUtil.BuildLong(block, 6, 7), CellCountUtil.BuildLong(block, 8, 9));
            return (size.Width + size.Height) / 2;
        }

        /// <summary>
        /// True only when every bit of level is also set in info, so a level of zero always
        /// matches.
        /// </summary>
        private bool GetFittingInfoLevel(FittingInfo info, FittingInfo level)
        {
            return ((info & level) == level);
        }

        /// <summary>
        /// Returns an empty rectangle at the origin when the number is zero or less; otherwise the
        /// location comes from bytes 2-5 and the size from bytes 6-9.
        /// </summary>
        public Rectangle GetRectagle()
        {
            Rectangle rec = new Rectangle();
            if (CellCountUtil.BuildLong(block, 0, 1) > 0)
            {
                Point location = new Point(CellCountUtil.BuildLong(block, 2, 3), CellCountUtil.BuildLong(block, 4, 5));
                Size size = new Size(CellCountUtil.BuildLong(block, 6, 7), CellCountUtil.BuildLong(block, 8, 9));
                rec = new Rectangle(location, size);
            }
            return rec;
        }

        /// <summary>
        /// Appends, in this order, a phrase for each set FittingInfo flag, the plot result and
        /// CellCondition from byte 11, the exclusion reason from byte 15, and finally Status.
        /// </summary>
        public string OutString()
        {
            string outStr = string.Empty;
            outStr = string.Format(@"Object: {0}, (X,Y)= ({1}, {2}), Size({3},{4})",
                                        CellCountUtil.BuildLong(block, 0, 1),
                                        CellCountUtil.BuildLong(block, 2, 3),
                                        CellCountUtil.BuildLong(block, 4, 5),
                                        CellCountUtil.BuildLong(block, 6, 7),
                                        CellCountUtil.BuildLong(block, 8, 9));

            FittingInfo fitInfo = (FittingInfo)(block[10]);
            Type enumType = typeof(FittingInfo);
            string levelText = string.Empty;
            int iTmp = 0;

            // Walks every defined FittingInfo value. levelText is reset on each pass, so a flag
            // that is not set, or that has no case, adds nothing.
            foreach (FittingInfo level in Enum.GetValues(enumType))
            {
                levelText = string.Empty;
                if (GetFittingInfoLevel(fitInfo, level))
                {
                    switch (level)
                    {
                        case FittingInfo.Created:
                            break;
                        case FittingInfo.SplitDuringFitting:
                            // The SplitDuringFitting text depends on whether any
                            // SplitBeforeFitting bit is also present in the same byte.
                            iTmp = ((int)fitInfo) & (int)FittingInfo.SplitBeforeFitting;
                            if (iTmp > 0)
                                levelText = ", Split before fitting";
                            else
                                levelText = ", Split during fitting";
                            break;
                        case FittingInfo.BestListFitting:
                            levelText = ", Best list fitting";
                            break;
                        case FittingInfo.ExtraFitAttempts:
                            levelText = ", Extra fit attempts";
                            break;
                        case FittingInfo.SizeOrderedFitting:
                            levelText = ", Size ordered fitting";
                            break;
                    }
                }
                outStr += levelText;
            }

            CellPlot resultPlot = (CellPlot)(block[11]);
            if (resultPlot != CellPlot.None)
            {
                // Uses the same precedence as Status, so only the first matching plot flag is
                // named.
                if ((resultPlot & CellPlot.PlotLineLive) == CellPlot.PlotLineLive)
                    outStr += ", Plot line live";
                else if ((resultPlot & CellPlot.PlotLineDead) == CellPlot.PlotLineDead)
                    outStr += ", Plot line dead";
                else if ((resultPlot & CellPlot.FoundLiveBestPlane) == CellPlot.FoundLiveBestPlane)
                    outStr += ", Found Live on best plane";

                // Bits 4-6 of byte 11 hold a CellCondition code: for example 0x35 masks to 0x30,
                // which divides to 3. A code with no case adds nothing.
                iTmp = (int)resultPlot & 0x70;
                iTmp /= 0x10;
                CellCondition enumResult = (CellCondition)iTmp;
                switch (enumResult)
                {
                    case CellCondition.FoundDeadOnEdge:
                        outStr += ", Found Dead-on the edge";
                        break;
                    case CellCondition.FoundDeadTooBigZ_Stack:
                        outStr += ", Found Dead-too big for Z stack";
                        break;
                    case CellCondition.FoundDeadNotInitialZ_Stack:
                        outStr += ", Found Dead-Not found in initial Z stack";
                        break;
                    case CellCondition.FoundLiveZ_StackPlane:
                        // This and the next two conditions append the plane number stored in byte
                        // 12.
                        outStr = string.Format("{0}, Found Live within Z stack (on plane {1})", outStr, (int)block[12]);
                        break;
                    case CellCondition.FoundDeadZ_StackOutFocusPlane:
                        outStr = string.Format("{0}, Found Dead on Z stack (out of focus on plane  {1})", outStr, (int)block[12]);
                        break;
                    case CellCondition.FoundDeadLostZ_StackSearchPlane:
                        outStr = string.Format("{0}, Found Dead-Lost during Z stack search (on plane {1})", outStr, (int)block[12]);
                        break;
                }
            }
            else
            {
                // A zero byte 15 with no plot bits is the same case that Status reads as dead.
                if (block[15] == 0)
                    outStr += ", Object split up into multiples based on fit";
            }

            // Byte 15 holds an exclusion reason in steps of 0x10; unlisted values, zero included,
            // add nothing. Code 0x70 reads byte 12 as its count.
            iTmp = block[15];
            switch (iTmp)
            {
                case 0x10:
                    outStr += ", Scrubbed off for low variance";
                    break;
                case 0x20:
                    outStr += ", Object excluded - edge bound";
                    break;
                case 0x30:
                    outStr += ", Object excluded - Active to Area ratio";
                    break;
                case 0x40:
                    outStr += ", Object excluded - too small";
                    break;
                case 0x50:
                    outStr += ", Object excluded - too small (odd shape)";
                    break;
                case 0x60:
                    outStr += ", Object excluded - too big";
                    break;
                case 0x70:
                    outStr = string.Format("{0}, Object excluded - too many fits ({1})", outStr, (int)block[12]);
                    break;
                case 0x80:
                    outStr += ", Object excluded - fit, low variance";
                    break;
                case 0x90:
                    outStr += ", Object excluded - decluster with low variances";
                    break;
                case 0xa0:
                    outStr += ", Split Object excluded - low variance";
                    break;
                case 0xb0:
                    outStr += ", Object excluded - refit failed";
                    break;
                case 0xc0:
                    outStr += ", Object excluded - fit failed, no re-fit attempted";
                    break;
                case 0xd0:
                    outStr += ", Object excluded - way too big to fit";
                    break;
            }

            outStr = string.Format("{0} status = {1}", outStr, Status);

            return outStr;
        }

        /// <summary>
        /// Maps each of the 16 bytes to the char with the same code and keeps zero bytes as '\0',
        /// giving the raw record as text; a block shorter than 16 bytes throws
        /// IndexOutOfRangeException.
        /// </summary>
        public override string ToString()
        {
            List<char> charList = new List<char>();
            for (int i = 0; i < 16; i++)
            {
                charList.Add((char)block[i]);
            }
            return new string(charList.ToArray());
        }
    }
}
