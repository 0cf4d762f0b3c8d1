using System;
using System.Collections.Generic;
using System.Windows.Forms;

namespace PriviNor.CustomControls.DotNet
{
    /// <summary>
    /// Keeps a most-recent-first list of file paths and shows it as the drop-down items of a menu
    /// item. Clicking an entry hands its path to the open callback. The list is saved and restored
    /// as one string (HistoryFileNames), one path a line.
    /// </summary>
    public class RecentFilesManager
    {
        private const char c_Separator = '\n';

        private readonly List<string> m_Files = new List<string>();
        private readonly ToolStripMenuItem m_ParentMenu;
        private readonly Action<string> m_OpenFile;
        private readonly int m_MaxCount = 10;

        /// <summary>
        /// A list with no menu: Add, Remove and Contains only change the list.
        /// </summary>
        public RecentFilesManager()
        {
        }

        public RecentFilesManager(ToolStripMenuItem parentMenu, Action<string> openFile, string savedList, int maxCount)
        {
            m_ParentMenu = parentMenu;
            m_OpenFile = openFile;
            m_MaxCount = maxCount;
            if (!string.IsNullOrEmpty(savedList))
            {
                foreach (string line in savedList.Split(c_Separator))
                {
                    string fileName = line.Trim('\r');
                    if (fileName.Length > 0 && !m_Files.Contains(fileName) && m_Files.Count < m_MaxCount)
                    {
                        m_Files.Add(fileName);
                    }
                }
            }
            RebuildMenu();
        }

        /// <summary>
        /// The whole list, one path a line, as the constructor reads it back.
        /// </summary>
        public string HistoryFileNames
        {
            get { return string.Join(c_Separator.ToString(), m_Files.ToArray()); }
        }

        /// <summary>
        /// Puts the file at the top of the list, dropping any older entry for it and the oldest
        /// entries past the limit.
        /// </summary>
        public void Add(string fileName)
        {
            if (string.IsNullOrEmpty(fileName))
            {
                return;
            }
            m_Files.Remove(fileName);
            m_Files.Insert(0, fileName);
            if (m_Files.Count > m_MaxCount)
            {
                m_Files.RemoveRange(m_MaxCount, m_Files.Count - m_MaxCount);
            }
            RebuildMenu();
        }

        public void Remove(string fileName)
        {
            if (fileName != null && m_Files.Remove(fileName))
            {
                RebuildMenu();
            }
        }

        public bool Contains(string fileName)
        {
            return m_Files.Contains(fileName);
        }

        private void RebuildMenu()
        {
            if (m_ParentMenu == null)
            {
                return;
            }
            m_ParentMenu.DropDownItems.Clear();
            for (int i = 0; i < m_Files.Count; i++)
            {
                ToolStripMenuItem item = new ToolStripMenuItem(string.Format("{0} {1}", i + 1, m_Files[i]));
                item.Tag = m_Files[i];
                item.Click += new EventHandler(RecentFileItem_Click);
                m_ParentMenu.DropDownItems.Add(item);
            }
        }

        private void RecentFileItem_Click(object sender, EventArgs e)
        {
            string fileName = ((ToolStripItem)sender).Tag as string;
            if (m_OpenFile != null && !string.IsNullOrEmpty(fileName))
            {
                m_OpenFile(fileName);
            }
        }
    }
}
