/*
 * Holds a list of cell overlays and draws them: all of them, or, when gating is on, only those
 * whose CellSize falls inside the inclusive range from LowGate to HighGate. Each Draw overload
 * passes its own arguments unchanged to every member that passes the gate, so the gate decides
 * which cells are drawn, never how they are drawn. Gated, LowGate and HighGate are read fresh on
 * each Draw call, so they must be set before drawing. GetCellMinMaxSize scans the same list and
 * reports the smallest and largest size among live, dead and justCell members.
 */
using System.Collections.Generic;
using System.Drawing;

using PriviNor.Masks;

namespace PriviNor.CellCount
{
    public class CellCollectionMaskOverlay : CollectionMaskOverlay
    {
        /// <summary>
        /// Off by default, so a new collection draws every member until gating is switched on.
        /// </summary>
        private bool m_IsGated = false;
        public bool Gated
        {
            get { return m_IsGated;  }
            set { m_IsGated = value; }
        }

        /// <summary>
        /// Both gate bounds start at 0, so if gating is turned on without setting them, only cells
        /// of size 0 pass.
        /// </summary>
        double m_LowGate;

        /// <summary>
        /// gated cell's low gate.
        /// </summary>
        public double LowGate
        {
            get { return m_LowGate; }
            set { m_LowGate = value; }
        }

        double m_HighGate;

        /// <summary>
        /// gated cell's high Gate.
        /// </summary>
        public double HighGate
        {
            get { return m_HighGate; }
            set { m_HighGate = value; }
        }

        /// <summary>
        /// construct function.
        /// </summary>
        public CellCollectionMaskOverlay()
            : base()
        {
        }

        /// <summary>
        /// init cells.
        /// </summary>
        /// <param name="arrayMask"></param>
        public CellCollectionMaskOverlay(IMaskOverlay[] arrayMask)
            : base(arrayMask)
        {
        }

        /// <summary>
        /// init cells with a list of cells.
        /// </summary>
        /// <param name="maskList"></param>
        public CellCollectionMaskOverlay(List<IMaskOverlay> maskList)
            : base(maskList)
        {
        }

        #region override methods

        /// <summary>
        /// With a gate (or not) to draw cells.
        /// </summary>
        /// <param name="graphics"></param>
        public override void Draw(Graphics graphics)
        {
            // A null or empty list draws nothing; otherwise the Gated flag picks the filtered loop
            // or the loop that draws every member.
            if (m_MaskOverlayList != null && m_MaskOverlayList.Count > 0)
            {
                if (m_IsGated)
                {
                    for (int i = 0; i < m_MaskOverlayList.Count; i++)
                    {
                        // Gating reads each member as a CellCountOverlay to get its integer
                        // CellSize, which is compared against the double bounds.
                        CellCountOverlay cell = m_MaskOverlayList[i] as CellCountOverlay;
                        // Both bounds are inclusive: with LowGate 10 and HighGate 20, cells of
                        // size 10, 15 and 20 are drawn, while cells of size 9 and 21 are skipped.
                        if (cell.CellSize >= m_LowGate && cell.CellSize <= m_HighGate)
                        {
                            m_MaskOverlayList[i].Draw(graphics);
                        }
                    }
                }
                else
                {
                    for (int i = 0; i < m_MaskOverlayList.Count; i++)
                    {
                        m_MaskOverlayList[i].Draw(graphics);
                    }
                }
            }
        }

        /// <summary>
        /// override draw function with a shift.
        /// </summary>
        /// <param name="graphics"></param>
        /// <param name="color"></param>
        /// <param name="shift_x"></param>
        /// <param name="shift_y"></param>
        public override void Draw(Graphics graphics, Color color, int shift_x, int shift_y)
        {
            // Same gating rule as the parameterless overload; the colour and the x and y shift go
            // to each drawn member unchanged.
            if (m_MaskOverlayList != null && m_MaskOverlayList.Count > 0)
            {
                if (m_IsGated)
                {
                    for (int i = 0; i < m_MaskOverlayList.Count; i++)
                    {
                        CellCountOverlay cell = m_MaskOverlayList[i] as CellCountOverlay;
                        if (cell.CellSize >= m_LowGate && cell.CellSize <= m_HighGate)
                        {
                            m_MaskOverlayList[i].Draw(graphics, color, shift_x, shift_y);
                        }
                    }
                }
                else
                {
                    for (int i = 0; i < m_MaskOverlayList.Count; i++)
                    {
                        m_MaskOverlayList[i].Draw(graphics, color, shift_x, shift_y);
                    }
                }
            }
        }

        /// <summary>
        /// override draw function.
        /// </summary>
        /// <param name="graphics"></param>
        /// <param name="penSize"></param>
        public override void Draw(Graphics graphics, int penSize)
        {
            // Same gating rule; penSize goes to each drawn member unchanged.
            if (m_MaskOverlayList != null && m_MaskOverlayList.Count > 0)
            {
                if (m_IsGated)
                {
                    for (int i = 0; i < m_MaskOverlayList.Count; i++)
                    {
                        CellCountOverlay cell = m_MaskOverlayList[i] as CellCountOverlay;
                        if (cell.CellSize >= m_LowGate && cell.CellSize <= m_HighGate)
                        {
                            m_MaskOverlayList[i].Draw(graphics, penSize);
                        }
                    }
                }
                else
                {
                    for (int i = 0; i < m_MaskOverlayList.Count; i++)
                    {
                        m_MaskOverlayList[i].Draw(graphics, penSize);
                    }
                }
            }
        }

        /// <summary>
        /// override draw function.
        /// </summary>
        /// <param name="graphics"></param>
        /// <param name="color"></param>
        public override void Draw(Graphics graphics, Color color)
        {
            // Same gating rule; the colour goes to each drawn member unchanged.
            if (m_MaskOverlayList != null && m_MaskOverlayList.Count > 0)
            {
                if (m_IsGated)
                {
                    for (int i = 0; i < m_MaskOverlayList.Count; i++)
                    {
                        CellCountOverlay cell = m_MaskOverlayList[i] as CellCountOverlay;
                        if (cell.CellSize >= m_LowGate && cell.CellSize <= m_HighGate)
                        {
                            m_MaskOverlayList[i].Draw(graphics, color);
                        }
                    }
                }
                else
                {
                    for (int i = 0; i < m_MaskOverlayList.Count; i++)
                    {
                        m_MaskOverlayList[i].Draw(graphics, color);
                    }
                }
            }
        }

        /// <summary>
        /// override draw function.
        /// </summary>
        /// <param name="graphics"></param>
        /// <param name="color"></param>
        /// <param name="penSize"></param>
        public override void Draw(Graphics graphics, Color color, int penSize)
        {
            // Same gating rule; the colour and penSize go to each drawn member unchanged.
            if (m_MaskOverlayList != null && m_MaskOverlayList.Count > 0)
            {
                if (m_IsGated)
                {
                    for (int i = 0; i < m_MaskOverlayList.Count; i++)
                    {
                        CellCountOverlay cell = m_MaskOverlayList[i] as CellCountOverlay;
                        if (cell.CellSize >= m_LowGate && cell.CellSize <= m_HighGate)
                        {
                            m_MaskOverlayList[i].Draw(graphics, color, penSize);
                        }
                    }
                }
                else
                {
                    for (int i = 0; i < m_MaskOverlayList.Count; i++)
                    {
                        m_MaskOverlayList[i].Draw(graphics, color, penSize);
                    }
                }
            }
        }

        #endregion

        /// <summary>
        /// get the max and min size of live, dead and plain cells.
        /// </summary>
        /// <param name="minSize"></param>
        /// <param name="maxSize"></param>
        public void GetCellMinMaxSize(ref int minSize, ref int maxSize)
        {
            // Both results are reset to 0, and 0 also means "not set yet" in the tests below, so
            // if no member has a counted status, both come back as 0.
            minSize = 0;
            maxSize = 0;
            // foreach casts each element to CellCountOverlay; null entries are then skipped by the
            // check below.
            foreach (CellCountOverlay cell in m_MaskOverlayList)
            {
                if (cell != null)
                {
                    // Only live, dead and justCell members count; uncertain, notCell and any other
                    // status are left out of both results.
                    if (cell.Status == CellLivingStatus.live || 
                        cell.Status == CellLivingStatus.dead ||
                        cell.Status == CellLivingStatus.justCell )
                    {
                        // Example: counted sizes 12, 5 and 30 in that order set max to 12 and then
                        // 30, and min to 12 and then 5, ending with min 5 and max 30.
                        if (maxSize == 0 || cell.CellSize > maxSize)
                        {
                            maxSize = cell.CellSize;
                        }

                        if (minSize == 0 || cell.CellSize < minSize)
                        {
                            minSize = cell.CellSize;
                        }
                    }
                }
            }
        }

    }
}
