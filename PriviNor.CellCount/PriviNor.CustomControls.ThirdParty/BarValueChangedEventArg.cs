using System;

namespace PriviNor.CustomControls.ThirdParty
{
    /// <summary>
    /// Tells which draggable bar moved and to which x value; a handler may change Value.
    /// </summary>
    public class BarValueChangedEventArg : EventArgs
    {
        private readonly string m_Id;

        public BarValueChangedEventArg(string id, double value)
        {
            m_Id = id;
            Value = value;
        }

        public string Id
        {
            get { return m_Id; }
        }

        public double Value { get; set; }
    }
}
