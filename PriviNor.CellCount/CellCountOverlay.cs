/*
 * Represents one detected cell as an ellipse overlay that carries a living status and an integer
 * size, and draws it in a colour chosen by that status. Every Draw overload maps live, dead,
 * justCell and uncertain to fixed colours and passes its other arguments on to the ellipse base.
 * Where an overload takes a colour, that colour is used only for other statuses. Serialization
 * adds the status to the base's state dictionary and restores it before the base reads its own
 * entries. CompareTo treats two cells as the same mark when their centres and sizes lie within a
 * tolerance. CellLivingStatusExt wraps a status to give it a readable label.
 */
using System;
using System.Drawing;

using PriviNor.Masks;
using PriviNor.Common;
using PriviNor.Common.Xml;

namespace PriviNor.CellCount
{
	/// <summary>
	/// CellCountOverlay is a concrete implemenation of a MaskOverlayEllipse
	/// to draw cell overlay on  Imagebox.
	/// </summary>
	public class CellCountOverlay: MaskOverlayEllipse, IComparable
	{
		#region Fields
		private const int c_SerializationVersion = 1;

		/// <summary>
		/// etd serialization node name
		/// </summary>
		private const string c_CellCountSerializationId = "CellCountOverLay";

		/// <summary>
		/// version serialization node name
		/// </summary>
		private const string c_SerializationVersionId = "Version";

		/// <summary>
		/// status serialization node name
		/// </summary>
		private const string c_status = "status";

		/// <summary>
		/// X serialization node name
		/// </summary>
		private const string c_X = "X";

		/// <summary>
		/// Y serialization node name
		/// </summary>
		private const string c_Y = "Y";

		/// <summary>
		/// height serialization node name
		/// </summary>
		private const string c_Height = "Height";

		/// <summary>
		/// width serialization node name
		/// </summary>
		private const string c_Width = "Width";

        /// <summary>
        /// Which kind of cell. living?dead? or uncertain?
        /// </summary>
		private CellLivingStatus m_cellStatus;

        /// <summary>
        /// Cell's Size.
        /// </summary>
        private int m_CellSize;

		/// <summary>
		/// Default of 3, used by CompareTo both as the largest allowed centre distance and as the
		/// largest allowed width or height difference.
		/// </summary>
		private int _compareTolerance = 3;

		#endregion //Fields

		#region Properties
        /// <summary>
        /// Read-only; it is set only by the constructors that take cellSize, so the other
        /// constructors leave it at 0.
        /// </summary>
        public int CellSize
        {
            get { return m_CellSize; }
        }
		/// <summary>
		/// get or set the cell's status
		/// </summary>
		public CellLivingStatus Status
		{
			get{return m_cellStatus;}
			set{m_cellStatus = value;}
		}

		public int CompareTolerance
		{
			get{return _compareTolerance;}
			set{_compareTolerance = value;}
		}
		/// <summary>
		/// Euclidean distance between two points, used by CompareTo for the separation of the two
		/// centres.
		/// </summary>
		private double Distance(PointF a, PointF b)
		{
			return Math.Sqrt(Math.Abs(a.X-b.X)*Math.Abs(a.X-b.X)
				+ Math.Abs(a.Y-b.Y)* Math.Abs(a.Y-b.Y));
		}
		/// <summary>
		/// Centre of BoundaryRect with half a unit added on each axis: for X 10 and Width 7, the
		/// result's X is 10 + 3.5 + 0.5 = 14, and for Width 8 it is 14.5.
		/// </summary>
		public PointF Center
		{
			get
			{
				Rectangle rect = BoundaryRect;
				return new PointF(
					rect.X + (float)(((float)rect.Width)/2.0 + 0.5 ),
					rect.Y + (float)(((float)rect.Height)/2.0 + 0.5 )
					);
			}
		}

		#endregion //Properties

		#region Constructors
		public CellCountOverlay(Point p, Size s, CellLivingStatus status, int cellSize)
			:base(p, s)
		{
			Status = status;
            m_CellSize = cellSize;
		}
		public CellCountOverlay(Rectangle rect, CellLivingStatus status, int cellSize)
			:base(rect)
		{
			Status = status;
            m_CellSize = cellSize;
		}

		/// <summary>
		/// Leaves the ellipse geometry to the base's parameterless constructor and leaves CellSize
		/// at 0.
		/// </summary>
		public CellCountOverlay(CellLivingStatus status)
		{
			Status = status;
		}

        public CellCountOverlay()
        {
        }

		#endregion //Constructors

        #region Methods

		public override Results Save(string filename)
		{
			return base.Save(filename);
		}
        /// <summary>
        /// Status picks the colour: live is LimeGreen, dead is Red, justCell is Blue and uncertain
        /// is Gold; any other status uses the base's own parameterless drawing.
        /// </summary>
        public override void Draw(Graphics graphics)
		{
            Color penColor = Color.Red;
            if (Status == CellLivingStatus.live)
            {
                penColor = System.Drawing.Color.LimeGreen;
                base.Draw(graphics, penColor);
            }
            else if (Status == CellLivingStatus.dead)
            {
                penColor = System.Drawing.Color.Red;
                base.Draw(graphics, penColor);
            }
            else if (Status == CellLivingStatus.justCell)
            {
                penColor = System.Drawing.Color.Blue;
                base.Draw(graphics, penColor);
            }
            else if (Status == CellLivingStatus.uncertain)
            {
                penColor = System.Drawing.Color.Gold;
                base.Draw(graphics, penColor);
            }
            else
            {
                base.Draw(graphics);
            }
        }
        /// <summary>
        /// Same status mapping, except that live uses SpringGreen here instead of LimeGreen.
        /// </summary>
        public override void Draw(Graphics graphics, int penSize)
        {
            //Pen.
            Color penColor = Color.Red;
            if (Status == CellLivingStatus.live)
            {
                penColor = System.Drawing.Color.SpringGreen;
                base.Draw(graphics, penColor, penSize);
            }
            else if (Status == CellLivingStatus.dead)
            {
                penColor = System.Drawing.Color.Red;
                base.Draw(graphics, penColor, penSize);
            }
            else if (Status == CellLivingStatus.justCell)
            {
                penColor = System.Drawing.Color.Blue;
                base.Draw(graphics, penColor, penSize);
            }
            else if (Status == CellLivingStatus.uncertain)
            {
                penColor = System.Drawing.Color.Gold;
                base.Draw(graphics, penColor, penSize);
            }
            else
            {
                base.Draw(graphics);
            }
        }
		/// <summary>
		/// The color argument is used only when Status is none of the four mapped values; for those
		/// four, the status colour replaces it.
		/// </summary>
		public override void Draw(Graphics graphics, Color color, int penSize)
		{
            //Pen.
            Color penColor = Color.Red;
			if (Status == CellLivingStatus.live)
			{
                penColor = System.Drawing.Color.LimeGreen;
				base.Draw(graphics, penColor, penSize);
			}
			else if (Status == CellLivingStatus.dead)
			{
                penColor = System.Drawing.Color.Red;
                base.Draw(graphics, penColor, penSize);
			}
			else if (Status == CellLivingStatus.justCell)
			{
                penColor = System.Drawing.Color.Blue;
                base.Draw(graphics, penColor, penSize);
			}
			else if (Status == CellLivingStatus.uncertain)
			{
                penColor = System.Drawing.Color.Gold;
				base.Draw(graphics, penColor, penSize);
			}
			else
			{
				base.Draw(graphics, color, penSize);
			}
		}
        /// <summary>
        /// As above, the caller's colour applies only to statuses outside live, dead, justCell and
        /// uncertain.
        /// </summary>
        public override void Draw(Graphics graphics, Color color)
        {
            //Pen.
            Color penColor = Color.Red;
            if (Status == CellLivingStatus.live)
            {
                penColor = System.Drawing.Color.LimeGreen;
                base.Draw(graphics, penColor);
            }
            else if (Status == CellLivingStatus.dead)
            {
                penColor = System.Drawing.Color.Red;
                base.Draw(graphics, penColor);
            }
            else if (Status == CellLivingStatus.justCell)
            {
                penColor = System.Drawing.Color.Blue;
                base.Draw(graphics, penColor);
            }
            else if (Status == CellLivingStatus.uncertain)
            {
                penColor = System.Drawing.Color.Gold;
                base.Draw(graphics, penColor);
            }
            else
            {
                base.Draw(graphics, color);
            }
        }
        /// <summary>
        /// The shift is passed through for every status; only the colour depends on Status, with
        /// the caller's colour used for unmapped statuses.
        /// </summary>
        public override void Draw(Graphics graphics, Color color, int shift_x, int shift_y)
        {
            //Pen.
            Color penColor = Color.Red;
            if (Status == CellLivingStatus.live)
            {
                penColor = System.Drawing.Color.LimeGreen;
                base.Draw(graphics, penColor, shift_x, shift_y);
            }
            else if (Status == CellLivingStatus.dead)
            {
                penColor = System.Drawing.Color.Red;
                base.Draw(graphics, penColor, shift_x, shift_y);
            }
            else if (Status == CellLivingStatus.justCell)
            {
                penColor = System.Drawing.Color.Blue;
                base.Draw(graphics, penColor, shift_x, shift_y);
            }
            else if (Status == CellLivingStatus.uncertain)
            {
                penColor = System.Drawing.Color.Gold;
                base.Draw(graphics, penColor, shift_x, shift_y);
            }
            else
            {
                base.Draw(graphics, color, shift_x, shift_y);
            }
        }
        #endregion //Methods

        #region Serializable interface implementation
        /// <summary>
        /// Node name under which this overlay's state is serialized.
        /// </summary>
        protected override string GetSerializationId
		{
			get{return c_CellCountSerializationId;}
		}

		/// <summary>
		/// Starts from the base's dictionary and adds the status as its integer enum value under
		/// the status key.
		/// </summary>
		protected override System.Collections.Generic.Dictionary<string, string> ToStateDictionary()
		{
			System.Collections.Generic.Dictionary<string, string> state = base.ToStateDictionary();

            state[c_status] = XMLUtility.IntToXml((int)Status);
			return state;
		}

		protected override void FromStateDictionary(ref System.Collections.Generic.Dictionary<string, string> state)
		{
			// The dictionary must hold both the Version and status entries, because its indexer
			// throws KeyNotFoundException for a missing key; Status is restored before the base
			// reads its own entries.
			int serializationVersion = XMLUtility.XmlToInt(state[c_SerializationVersionId]);

			Status = (CellLivingStatus)XMLUtility.XmlToInt(state[c_status]);
            base.FromStateDictionary(ref state);
        }
        #endregion

		#region IComparable Members

		/// <summary>
		/// Returns 0 when the other mark's centre lies within CompareTolerance of this one and its
		/// width and height each differ by no more than that; otherwise it returns 1, never a
		/// negative value, so it works as a near-match test. Only this instance's tolerance is
		/// used. Example with tolerance 3: centres (14,20) and (16,22) are 2.83 apart, and widths 8
		/// and 10 differ by 2, so with equal heights the result is 0. A null argument or one of
		/// another type throws ArgumentException.
		/// </summary>
		public int CompareTo(object obj)
		{
			if(obj is CellCountOverlay)
			{
				CellCountOverlay cellMark = obj as CellCountOverlay;
				PointF thisCenter = this.Center;
				PointF thatCenter = cellMark.Center;
				double dist = Distance(thisCenter, thatCenter);
				if(dist <= this._compareTolerance)
				{
					if(Math.Abs(this.BoundaryRect.Width - cellMark.BoundaryRect.Width) <= this._compareTolerance &&
						Math.Abs(this.BoundaryRect.Height - cellMark.BoundaryRect.Height) <= this._compareTolerance )
						return 0;
					else
						return 1;
				}
				else
					return 1;
			}
			else
				throw new ArgumentException("object is not a CellCountOverlay");
		}

		#endregion
	}

    /// <summary>
    /// Pairs a CellLivingStatus with a display label; DisplayName returns the same text as
    /// ToString.
    /// </summary>
    public class CellLivingStatusExt
    {
        private CellLivingStatus _status;
        public CellLivingStatus CellLivingStatus
        {
            get { return _status; }
            set { _status = value; }
        }
        public string DisplayName
        {
            get { return this.ToString(); }
        }
        public CellLivingStatusExt(CellLivingStatus status)
        {
            _status = status;
        }
        public CellLivingStatusExt()
        {
        }
        /// <summary>
        /// justCell and live_dead_justCell both read Total, and live_dead_uncertain and
        /// live_dead_justCell_uncertain both read All Cells; a status with no case returns an empty
        /// string.
        /// </summary>
        public override string ToString()
        {
            string str = "";
            switch (_status)
            {
                case CellLivingStatus.none:
                    str = "not defined";
                    break;
                case CellLivingStatus.live:
                    str = "Live Cell";
                    break;
                case CellLivingStatus.dead:
                    str = "Dead Cell";
                    break;
                case CellLivingStatus.live_dead:
                    str = "Live & Dead Cells";
                    break;
                case CellLivingStatus.notCell:
                    str = "Not cell";
                    break;
                case CellLivingStatus.uncertain:
                    str = "Uncertain";
                    break;
                case CellLivingStatus.justCell:
                    str = "Total";
                    break;
                case CellLivingStatus.live_dead_justCell :
                    str = "Total"; 
                    break;
                case CellLivingStatus.live_dead_uncertain:
                    str = "All Cells";
                    break;
                case CellLivingStatus.live_dead_justCell_uncertain:
                    str = "All Cells";
                    break;
                default:
                    break;
            }
            return str;
        }
 
    }
}
