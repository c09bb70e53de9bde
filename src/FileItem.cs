using System;

namespace CANcreate
{
    /// <summary>
    /// File list entry; ColumnSorter reads it from each ListViewItem's Tag.
    /// </summary>
    public class FileItem
    {
        public long size = 0;
        public string text = "";
        public string notes = "";
        public DateTime modified = new DateTime();
    } // end class FileItem
} // end namespace CANcreate
