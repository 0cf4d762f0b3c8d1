/*
 * Stores one report entry's value of any type in a single object field and reads it back as a
 * string, bool, int, DateTime or Image, each getter falling back to a fixed default when the
 * stored type differs. Each entry also carries its enum identity, a parent enum, a display name, a
 * show-in-report flag and whether it is a section heading. The SetData overloads all overwrite the
 * same field, and Clear empties it, disposing an image first. The IsCommon, IsTestInfo and IsQuant
 * flags here return false in every case.
 */
using System;
using System.ComponentModel;
using System.Drawing.Imaging;
using System.Drawing;


namespace TC10_Image_Analyzer.Report
{
    public class ReportSectionElement : IReportElement
    {
        // Common Report Elements are [1-50]
        private const int c_CommonReportElementLow = 1;
        private const int c_CommonReportElementHigh = 50;

        // Plate Report Elements are [51-100]
        private const int c_PlateElementLow = 51;
        private const int c_PlateElementHigh = 100;

        // TestInfo Report Elements are [101-150]
        private const int c_TestInfoElementLow = 101;
        private const int c_TestInfoElementHigh = 150;

        // Quant Report Elements are [151-200]
        private const int c_QuantElementLow = 151;
        private const int c_QuantElementHigh = 200;


        private object m_Data;
        public Object Data
        {
            get
            {
                return m_Data;
            }
            set
            {
                m_Data = value;
            }
        }

        /// <summary>
        /// Only string, bool, int and DateTime values produce text; null, an Image or any other
        /// type gives an empty string. Bools and ints are formatted with the current culture.
        /// </summary>
        public string DataAsString
        {
            get
            {
                if (m_Data is string)
                {
                    return (string)m_Data;
                }
                else if (m_Data is bool)
                {
                    return ((bool)m_Data).ToString(System.Globalization.CultureInfo.CurrentCulture);
                }
                else if (m_Data is int)
                {
                    return ((int)m_Data).ToString(System.Globalization.CultureInfo.CurrentCulture);
                }
                else if (m_Data is DateTime)
                {
                    // FormatDateTime joins the short date and short time with one space, so the
                    // exact text depends on the current culture's date and time patterns.
                    return FormatDateTime((DateTime)m_Data);
                }
                else
                {
                    return string.Empty;
                }
            }
        }

        /// <summary>
        /// Returns false both when nothing is stored and when the value is not a bool, so a stored
        /// string "true" still reads as false.
        /// </summary>
        public bool DataAsBoolean
        {
            get
            {
                if (m_Data == null) { return false; }
                else { return (m_Data is bool) && (bool)m_Data; }
            }
        }

        /// <summary>
        /// Returns -1 for null and for any non-int value, so a stored -1 cannot be told apart from
        /// missing data.
        /// </summary>
        public int DataAsInt
        {
            get
            {
                if (m_Data == null)
                {
                    return -1;
                }
                else
                {
                    if (m_Data is int)
                    {
                        return (int)m_Data;
                    }
                    else
                    {
                        return -1;
                    }
                }
            }
        }

        /// <summary>
        /// Null or non-DateTime data yields the default DateTime, which is DateTime.MinValue,
        /// rather than an exception.
        /// </summary>
        public DateTime DataAsDateTime
        {
            get
            {
                if (m_Data == null)
                {
                    return new System.DateTime();
                }
                else
                {
                    if (m_Data is DateTime)
                    {
                        return (DateTime)m_Data;
                    }
                    else
                    {
                        return new System.DateTime();
                    }
                }
            }
        }

        /// <summary>
        /// Hands back the stored instance itself, so an image obtained here becomes unusable once
        /// Clear disposes it.
        /// </summary>
        public Image DataAsImage
        {
            get
            {
                if (m_Data == null)
                {
                    return null;
                }
                else
                {
                    if (m_Data is Image)
                    {
                        return (Image)m_Data;
                    }
                    else
                    {
                        return null;
                    }
                }

            }
        }

        public bool IsCommonReportElement
        {
            get 
            {
                return false;
            }
        }

        public bool IsTestInfoReportElement
        {
            get { return false; }
        }

        public bool IsQuantReportElement
        {
            get { return false; }
        }

        public Enum ReportSectionEnum { get; private set; }
        public bool ShowInReport { get; set; }
        public string DisplayName { get; set; }
        public bool IsReportSection { get; private set; }
        public Enum ParentReportElement { get; private set; }


        /// <summary>
        /// This constructor always marks the entry as not a section; the five-argument overload
        /// chains here first and then overwrites IsReportSection.
        /// </summary>
        public ReportSectionElement(Enum reportElement, bool showInReport, string displayName, Enum parent)
        {
            ReportSectionEnum = reportElement;
            ShowInReport = showInReport;
            DisplayName = displayName;
            ParentReportElement = parent;
            IsReportSection = false;
        }

        public ReportSectionElement(Enum reportElement, bool showInReport, string displayName, Enum parent, bool isReportSection)
            : this(reportElement, showInReport, displayName, parent)
        {
            IsReportSection = isReportSection;
        }



        private string FormatDateTime(DateTime input)
        {
            return input.ToShortDateString() + " " + input.ToShortTimeString();
        }

        public void SetData(string data)
        {
            m_Data = data;
        }

        public void SetData(bool data)
        {
            m_Data = data;
        }

        public void SetData(int data)
        {
            m_Data = data;
        }

        public void SetData(DateTime data)
        {
            m_Data = data;
        }

        public void SetData(Image data)
        {
            m_Data = data;
        }

        /// <summary>
        /// Accepts any value, including types none of the DataAs getters recognise; for such data
        /// DataAsString returns an empty string and the other getters return their defaults.
        /// </summary>
        public void SetData(Object data)
        {
            m_Data = data;
        }

        /// <summary>
        /// Returns DisplayName so that lists and controls showing the element display its name; if
        /// no name was given this returns null.
        /// </summary>
        public override string ToString()
        {
            return DisplayName;
        }

        /// <summary>
        /// An image is disposed first; then, as with other data, m_Data is set to null, so
        /// DataAsImage never returns the disposed image.
        /// </summary>
        internal void Clear()
        {
            // The type check also matches Image subclasses such as Bitmap, so any stored image is
            // disposed before the reference is dropped.
            if (m_Data is Image)
            {
                ((Image)m_Data).Dispose();
                m_Data = null;
            }
            else
            {
                m_Data = null;
            }
        }
    }
}
