/*
 * Orders ListView rows for a column sort. Columns 3 and 2 compare the modified time and size held
 * in each row's FileItem tag. Any other column compares the sub-item text, and the sign is flipped
 * for a descending sort.
 */
using System;
using System.Collections;
using System.Windows.Forms;

namespace CANcreate
{
    class ColumnSorter : IComparer
    {
        private int column;
        private bool reverseSort;

        public ColumnSorter(int column, bool reverseSort)
        {
            this.column = column;
            this.reverseSort = reverseSort;
        }

        public int Compare(Object obj0, Object obj1)
        {

            ListViewItem item0 = obj0 as ListViewItem;
            ListViewItem item1 = obj1 as ListViewItem;

            FileItem file0 = item0.Tag as FileItem;
            FileItem file1 = item1.Tag as FileItem;

            int result;
            // Both rows must carry a FileItem in Tag. For columns 2 and 3 the raw values give
            // numeric and time order rather than the order of their displayed text.
            if (column == 3)
            {
                result = file0.modified.CompareTo(file1.modified);
            }
            else if (column == 2)
            {
                result = file0.size.CompareTo(file1.size);
            }
            else
            {
                string text0 = item0.SubItems[column].Text;
                string text1 = item1.SubItems[column].Text;
                result = text0.CompareTo(text1);
            }

            if (reverseSort) result = -result;
            return result;
        } // end method Compare
    } // end class ColumnSorter
} // end namespace CANcreate
