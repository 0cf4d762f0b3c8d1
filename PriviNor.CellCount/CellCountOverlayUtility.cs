/*
 * Reads and writes collections of mask overlays and compares a corrected cell count against a
 * current one. The CSV reader turns center, size and status rows into cell overlays, while XML
 * load and save put each overlay's own element under one root element. CompileCellCountLists pairs
 * each corrected overlay with at most one current overlay and sorts both sides into lists keyed by
 * CompileResults. FormateCompiledStatus turns that dictionary into a multi-line report of counts
 * and percentages. It reads every key, so it expects a dictionary shaped like the one
 * CompileCellCountLists builds.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using System.IO;
using PriviNor.Masks;
using System.Xml;

namespace PriviNor.CellCount
{
    public class CellCountOverlayUtility
    {
        /// <summary>
        /// Field separator for the CSV reader; values are split on it with no quoting support, so a
        /// field cannot itself contain a comma.
        /// </summary>
        private const char c_Demiliter = ',';

        /// <summary>
        /// Expected CSV header names in column order; c_Headers returns them as X, Y, Width,
        /// Height, bLive.
        /// </summary>
        private string c_X = "X";
        private string c_Y = "Y";
        private string c_Width = "Width";
        private string c_Height = "Height";
        private string c_Status = "bLive";
        private const string c_NewLine = "\r";
        private const int c_SerializationVersion = 1;
        /// <summary>
        /// Name of the root element that ToXmlElement creates around the overlay elements.
        /// </summary>
        private const string c_SerializationId = "CollectionCellOverlay";
        private const string c_SerializationVersionId = "SerVersion";

        internal string[] c_Headers
        {
            // A new array is built on each access, so callers cannot alter the header names
            // through it.
            get { return new string[] { c_X, c_Y, c_Width, c_Height, c_Status }; }
        }

        /// <summary>
        /// Load from csv file
        /// </summary>
        /// <param name="fileName"></param>
        /// <returns></returns>
        public CellCollectionMaskOverlay LoadCellOverlayFromCsv(String fileName)
        {
            // Stays empty, and an empty collection is returned, when the name is null or empty or
            // the file does not exist.
            List<IMaskOverlay> list = new List<IMaskOverlay>();
            if (!string.IsNullOrEmpty(fileName) && File.Exists(fileName))
            {
                try
                {
                    // FileShare.ReadWrite lets the file be read while another process still has it
                    // open for writing.
                    using (StreamReader reader = new StreamReader(File.Open(fileName, FileMode.Open, FileAccess.Read, FileShare.ReadWrite)))
                    {
                        string temp = "";
                        string[] headers = c_Headers;
                        bool isHeaderChecked = false;
                        while ((temp = reader.ReadLine()) != null)
                        {
                            string[] strs = temp.Split(c_Demiliter);
                            // The header test only runs on lines with more than five fields, so
                            // earlier lines with five or fewer fields are skipped. After the
                            // header is accepted, every later line is parsed as data whatever its
                            // field count.
                            if (!isHeaderChecked && strs.Length > headers.Length)
                            {
                                for (int j = 0; j < 5; j++)
                                {
                                    string str = strs[j].Trim();
                                    if (String.Compare(str, headers[j]) != 0)
                                    {
                                        break;
                                    }
                                    // This is set after each matching column, so it turns true as
                                    // soon as the first column equals "X", whatever the later
                                    // columns hold.
                                    isHeaderChecked = true;
                                }
                            }
                            else if (isHeaderChecked)
                            {
                                // Int32.Parse accepts surrounding spaces. A non-numeric field or a
                                // row with fewer than five fields throws, which ends the whole
                                // read at the catch below; rows parsed before it stay in the list.
                                int X = Int32.Parse(strs[0]);
                                int Y = Int32.Parse(strs[1]);
                                int width = Int32.Parse(strs[2]);
                                int height = Int32.Parse(strs[3]);
                                // Any positive value means live; zero or negative means dead, so
                                // the initial none status is always replaced.
                                bool isLive = Int32.Parse(strs[4]) > 0;
                                CellLivingStatus status = CellLivingStatus.none;
                                if (isLive)
                                {
                                    status = CellLivingStatus.live;
                                }
                                else
                                {
                                    status = CellLivingStatus.dead;
                                }

                                System.Drawing.Point tempCenter = new System.Drawing.Point(X, Y);

                                // X and Y are the cell center; the top-left corner is the center
                                // minus half the size, rounded half up. Example: width 7 gives
                                // (int)(0.5 + 3.5) = 4, so left = X - 4; width 6 gives (int)3.5 =
                                // 3.
                                System.Drawing.Rectangle tempRect =
                                    new System.Drawing.Rectangle(new System.Drawing.Point(tempCenter.X - (int)(0.5f + width / 2.0f), tempCenter.Y - (int)(0.5f + height / 2.0f)), new System.Drawing.Size(width, height));

                                // The third argument is the mean of width and height, truncated: 6
                                // and 7 give 6.
                                CellCountOverlay overlay = new CellCountOverlay(tempRect, status, (int)((width + height) / 2.0f));

                                list.Add(overlay);
                            }
                        }
                        reader.Close();
                    }
                }
                catch (Exception e)
                {
                    // The exception is swallowed, so the caller gets whatever rows were read
                    // before it and has no error signal.
                    string erroMsg = e.Message;
                }
            }
            return new CellCollectionMaskOverlay(list);
        }

        /// <summary>
        /// Load from xml file
        /// </summary>
        /// <param name="fileName"></param>
        /// <returns></returns>
        public CollectionMaskOverlay LoadCellOverlayFromXml(String fileName)
        {
            // Returned as null when the name does not end with "xml".
            CollectionMaskOverlay collection = null;
            // The check is case-insensitive and only looks at the last three characters. A null
            // fileName throws here.
            if (fileName.ToLower().EndsWith("xml"))
            {

                // FileShare.None keeps other processes from opening the file while it loads.
                // Unlike the CSV reader, errors from opening or parsing reach the caller.
                using (Stream stream = new FileStream(fileName, FileMode.Open, FileAccess.Read, FileShare.None))
                {
                    System.Xml.XmlDocument xmldoc =
                       new System.Xml.XmlDocument();
                    // With no resolver, external resources referenced by the document are not
                    // fetched while loading.
                    xmldoc.XmlResolver = null;
                    xmldoc.Load(stream);

                    System.Xml.XmlElement element = xmldoc.DocumentElement;
                    collection = FromXmlElement(element);
                }
            }

            return collection;
        }

        /// <summary>
        /// Save as xml file
        /// </summary>
        /// <param name="collection"></param>
        /// <param name="fileName"></param>
        public void SaveCellOverlayToXml(CollectionMaskOverlay collection, string fileName)
        {
            // Any other name makes the call write nothing, with no error.
            if (fileName.ToLower().EndsWith("xml"))
            {
                using (XmlTextWriter stream = new XmlTextWriter(fileName, System.Text.Encoding.UTF8))
                {
                    System.Xml.XmlDocument xmldoc =
                          new System.Xml.XmlDocument();
                    System.Xml.XmlElement element = this.ToXmlElement(collection, xmldoc);
                    xmldoc.AppendChild(element);
                    // Writes an XML declaration with standalone="yes" before the element; it has
                    // to come before WriteTo.
                    stream.WriteStartDocument(true);
                    // No indentation or line breaks are added between elements.
                    stream.Formatting = System.Xml.Formatting.None;
                    xmldoc.WriteTo(stream);
                    stream.Close();
                }
            }
        }

        /// <summary>
        /// define XMLElement for serialization
        /// </summary>
        /// <param name="doc"></param>
        /// <returns></returns>
        public XmlElement ToXmlElement(CollectionMaskOverlay collection, XmlDocument doc)
        {
            XmlElement element = doc.CreateElement(c_SerializationId);

            foreach (IMaskOverlay overlay in collection.MaskOverlayList)
            {
                // Each overlay must also implement IOverlay; otherwise the cast yields null and
                // the call throws. Child order follows MaskOverlayList.
                XmlElement e = (overlay as IOverlay).ToXmlElement(doc);
                element.AppendChild(e);
            }

            return element;
        }

        /// <summary>
        /// read from xml element
        /// </summary>
        /// <param name="element"></param>
        /// <returns></returns>
        public CollectionMaskOverlay FromXmlElement(XmlElement element)
        {
            List<IMaskOverlay> list = new List<IMaskOverlay>();
            // The root element's own name is not checked; only its direct children are read.
            if (element.HasChildNodes)
            {
                foreach (XmlNode node in element.ChildNodes)
                {
                    // Is null for text, comment and other non-element children, but those never
                    // match the element names below.
                    XmlElement ce = node as XmlElement;
                    // Names are compared case-sensitively and must match exactly, including the
                    // capital L in "CellCountOverLay". Children with any other name are skipped.
                    // Loaded overlays keep document order.
                    if (String.Compare(node.Name, "CellCountOverLay") == 0)
                    {
                        CellCountOverlay overlay = new CellCountOverlay();
                        overlay.FromXmlElement(ce);
                        list.Add(overlay);
                    }
                    if (String.Compare(node.Name, "MaskOverlayRectangle") == 0)
                    {
                        MaskOverlayRectangle overlay = new MaskOverlayRectangle();
                        overlay.FromXmlElement(ce);
                        list.Add(overlay);
                    }
                    if (String.Compare(node.Name, "MaskOverlayEllipse") == 0)
                    {
                        MaskOverlayEllipse overlay = new MaskOverlayEllipse();
                        overlay.FromXmlElement(ce);
                        list.Add(overlay);
                    }
                }
            }
            return new CollectionMaskOverlay(list);
        }

        /// <summary>
        /// the following two methods for cell counting result comparison
        /// </summary>
        /// <param name="list"></param>
        /// <returns></returns>
        public string FormateCompiledStatus(Dictionary<CompileResults, List<IMaskOverlay>> list)
        {
            // A null dictionary gives an empty report; a dictionary lacking any CompileResults key
            // throws at its first use below.
            if (list == null)
            {
                return string.Empty;
            }

            double liveTotal = 0;
            double deadTotal = 0;

            // The totals count only corrected cells that are live or dead. Extra and uncertain
            // entries are left out of them.
            foreach (CompileResults key in list.Keys)
            {
                switch (key)
                {
                    case CompileResults.matchedLive:
                    case CompileResults.misinterpretedLiveDead:
                    case CompileResults.missedLive:
                        liveTotal += list[key].Count;
                        break;
                    case CompileResults.matchedDead:
                    case CompileResults.misinterpretedDeadLive:
                    case CompileResults.missedDead:
                        deadTotal += list[key].Count;
                        break;
                    default:
                        break;
                }
            }

            // Every percentage below is divided by this total, so extra percentages can exceed
            // 100. A total of 0 makes them NaN. Example: 8 matched live, 2 matched dead and
            // nothing else gives total 10, so Live 8(80.00%) Dead 2(20.00%) Total 10(100.00%).
            double total =
                liveTotal
                + deadTotal;
            // Placeholder order in each line: {0} tab padding, {1} live count, {2} dead count, {3}
            // and {4} their percentages, {5} line total, {6} its percentage. F2 uses two decimals
            // in the current culture.
            string matched = string.Format("Matched:{0} Live {1}({3}%) Dead {2}({4}%) Total {5}({6}%)",
                "\t\t",
                (list[CompileResults.matchedLive].Count),
                (list[CompileResults.matchedDead].Count),
                (100.0 * (list[CompileResults.matchedLive].Count / total)).ToString("F2"),
                (100.0 * (list[CompileResults.matchedDead].Count / total)).ToString("F2"),
                 (list[CompileResults.matchedDead].Count) + (list[CompileResults.matchedLive].Count),
                 (100.0 * (((list[CompileResults.matchedDead].Count)
                 + (list[CompileResults.matchedLive].Count)) / total))
                .ToString("F2"));
            // Missed cells are corrected cells that had no current overlay paired with them.
            double missedTotal =
                (list[CompileResults.missedDead].Count)
                + (list[CompileResults.missedLive].Count);
            string missed = string.Format("Missed:{0} Live {1}({3}%) Dead {2}({4}%) Total {5}({6}%)",
                "\t\t",
                (list[CompileResults.missedLive].Count),
                (list[CompileResults.missedDead].Count),
                (100.0 * ((list[CompileResults.missedLive].Count) / total))
                .ToString("F2"),
                (100.0 * ((list[CompileResults.missedDead].Count) / total))
                .ToString("F2"),
                (missedTotal),
                (100.0 * (missedTotal / total))
                .ToString("F2"));
            double oppositeTotal =
                (list[CompileResults.misinterpretedDeadLive].Count)
                + (list[CompileResults.misinterpretedLiveDead].Count);
            // The "Live" figure is misinterpretedDeadLive, dead in the corrected set but marked
            // otherwise; Dead shows the reverse.
            string opposite = string.Format("Opposite:{0} Live {1}({3}%) Dead {2}({4}%) Total {5}({6}%)",
                "\t\t",
                (list[CompileResults.misinterpretedDeadLive].Count),
                (list[CompileResults.misinterpretedLiveDead].Count),
                (100.0 * ((list[CompileResults.misinterpretedDeadLive].Count) / total))
                .ToString("F2"),
                (100.0 * ((list[CompileResults.misinterpretedLiveDead].Count) / total))
                .ToString("F2"),
                (oppositeTotal),
                (100.0 * (oppositeTotal / total))
                .ToString("F2"));
            double extraTotal =
               (list[CompileResults.extraDead].Count)
               + (list[CompileResults.extraLive].Count);
            // Extra cells are current overlays left unpaired; they are measured against the
            // corrected total, not added to it.
            string extra = string.Format("Extra:{0} Live {1}({3}%) Dead {2}({4}%) Total {5}({6}%)",
                "\t\t",
                (list[CompileResults.extraLive].Count),
                (list[CompileResults.extraDead].Count),
                (100.0 * ((list[CompileResults.extraLive].Count) / total))
                .ToString("F2"),
                (100.0 * ((list[CompileResults.extraDead].Count) / total))
                .ToString("F2"),
                (extraTotal),
                (100.0 * (extraTotal / total))
                .ToString("F2"));

            // Only a count is shown for uncertain cells, with no percentage.
            string uncertain = string.Format("Uncertain:{0} {1}", "\t",
                list[CompileResults.uncertain].Count);

            // The total is a double, so it prints without decimals only when it holds a whole
            // number, which it always does here.
            string final = string.Format("Final total:{0} {1} (Live {2} and Dead {3})",
                "\t", total, liveTotal, deadTotal);
            // Lines are ordered matched, missed, extra, opposite, uncertain, final, and each ends
            // with Environment.NewLine.
            string rstStr = string.Format("{0}{1}{2}{3}{4}{5}{6}{7}{8}{9}{10}{11}",
                matched, Environment.NewLine, missed,
                Environment.NewLine, extra, Environment.NewLine,
                 opposite, Environment.NewLine, uncertain,
                Environment.NewLine, final, Environment.NewLine);
            return rstStr;
        }

        /// <summary>
        /// match and mis-match
        /// </summary>
        /// <param name="corrected"></param>
        /// <param name="current"></param>
        /// <returns></returns>
        public Dictionary<CompileResults, List<IMaskOverlay>> CompileCellCountLists(CollectionMaskOverlay corrected, CollectionMaskOverlay current)
        {
            // One empty list per enum name, so every CompileResults key exists and
            // FormateCompiledStatus can index any key.
            Dictionary<CompileResults, List<IMaskOverlay>> rtDic = new Dictionary<CompileResults, List<IMaskOverlay>>();
            foreach (String key in Enum.GetNames(typeof(CompileResults)))
            {
                CompileResults tag = (CompileResults)Enum.Parse(typeof(CompileResults), key);
                rtDic.Add(tag, new List<IMaskOverlay>());
            }

            int gtIdx = 0, sheetIdx = 0, totalCnt = 0;
            int gtMatchedIds = 0;
            List<IMaskOverlay> matchedList = new List<IMaskOverlay>();
            // Every overlay in both collections must be a CellCountOverlay, or the as-casts give
            // null and the member calls throw.
            foreach (IMaskOverlay gt in corrected.MaskOverlayList)
            {
                bool isMatch = false;
                CellCountOverlay gtOverlay = gt as CellCountOverlay;
                gtIdx++;
                foreach (IMaskOverlay mask in current.MaskOverlayList)
                {
                    // A current overlay pairs with the corrected one when CompareTo returns 0 or
                    // its center, truncated to whole pixels, lies inside the corrected overlay.
                    // The first such overlay in list order wins, so pairing is greedy and depends
                    // on list order.
                    CellCountOverlay maskoverlay = mask as CellCountOverlay;
                    // An automatic overlay already paired with an earlier corrected overlay is not
                    // paired again.
                    if (!matchedList.Contains(mask) && ((gtOverlay.CompareTo(maskoverlay) == 0) || (gtOverlay.Contains(new System.Drawing.Point((int)maskoverlay.Center.X, (int)maskoverlay.Center.Y)))))
                    {
                        //there is the mask ovelay correspond to gt overlay
                        if (gtOverlay.Status == maskoverlay.Status)
                        {
                            // Buckets for a pair hold the corrected overlay, classed by the
                            // corrected status.
                            if (gtOverlay.Status == CellLivingStatus.dead)
                            {
                                rtDic[CompileResults.matchedDead].Add(gtOverlay);
                            }
                            else if (gtOverlay.Status == CellLivingStatus.live)
                            {
                                rtDic[CompileResults.matchedLive].Add(gtOverlay);
                            }
                        }
                        else
                        {
                            // Statuses differ: a corrected dead cell goes to
                            // misinterpretedDeadLive and a corrected live cell to
                            // misinterpretedLiveDead.
                            if (gtOverlay.Status == CellLivingStatus.dead)
                            {
                                rtDic[CompileResults.misinterpretedDeadLive].Add(gtOverlay);
                            }
                            else if (gtOverlay.Status == CellLivingStatus.live)
                            {
                                rtDic[CompileResults.misinterpretedLiveDead].Add(gtOverlay);
                            }
                        }
                        // Marks the current overlay as taken. The second loop below also uses this
                        // list to find extras.
                        matchedList.Add(mask);
                        sheetIdx++;
                        isMatch = true;
                        break;
                    }
                }
                // An uncertain corrected cell is listed here whether or not it paired. If it did
                // pair, its partner is still taken, yet no matched or opposite entry is made for
                // it.
                if (gtOverlay.Status == CellLivingStatus.uncertain)
                {
                    rtDic[CompileResults.uncertain].Add(gtOverlay);
                }
                // Unpaired corrected cells count as missed only when dead or live, so uncertain or
                // none ones are not missed.
                if (!isMatch)
                {
                    if (gtOverlay.Status == CellLivingStatus.dead)
                    {
                        rtDic[CompileResults.missedDead].Add(gtOverlay);
                    }
                    else if (gtOverlay.Status == CellLivingStatus.live)
                    {
                        rtDic[CompileResults.missedLive].Add(gtOverlay);
                    }
                    totalCnt++;
                    continue;
                }
            }
            gtIdx = 0;
            sheetIdx = 0;
            totalCnt = 0; //over detected
            // Second pass over the current overlays: those never paired are extras. These buckets
            // hold current overlays, not corrected ones.
            foreach (IMaskOverlay mask in current.MaskOverlayList)
            {
                gtIdx++;
                // Contains scans the list using the overlays' Equals, so this pass grows with both
                // list sizes.
                if (!matchedList.Contains(mask))
                {
                    CellCountOverlay cellMask = mask as CellCountOverlay;
                    // Unpaired current overlays whose status is neither dead nor live are left out
                    // of every bucket.
                    if (cellMask.Status == CellLivingStatus.dead)
                    {
                        rtDic[CompileResults.extraDead].Add(cellMask);
                    }
                    else if (cellMask.Status == CellLivingStatus.live)
                    {
                        rtDic[CompileResults.extraLive].Add(cellMask);
                    }
                    totalCnt++;
                }
                else
                {
                    sheetIdx++;
                }
            }

            return rtDic;
        }

    }
}
