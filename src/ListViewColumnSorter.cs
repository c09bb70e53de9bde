/*
 * Compares ListView rows for sorting over several columns in priority order, with each column
 * ascending or descending. Compare checks the columns in list order and the first that differs
 * decides the result. ClickColumn updates that list when a column header is clicked.
 */
using System.Collections;
using System.Windows.Forms;

namespace CANcreate
{
  public class ListViewColumnSorter : IComparer
  {
    private System.Collections.Generic.List<ColumnSort> sortList = new System.Collections.Generic.List<ColumnSort>();
    private CaseInsensitiveComparer objectCompare = new CaseInsensitiveComparer();

    public ListViewColumnSorter()
    {
    }

    public ListViewColumnSorter(int columns)
    {
      for (int i = 0; i < columns; i++)
      {
        sortList.Add(new ColumnSort(i, SortOrder.Ascending));
      }
    }

    /// <summary>
    /// A subitem Tag, when present, is unboxed as long on both rows; otherwise text that parses as
    /// int on both rows is compared as numbers, and anything else is compared as text, ignoring
    /// case.
    /// </summary>
    public int Compare(object x, object y)
    {
      int compareResult;
      ListViewItem listviewX, listviewY;

      listviewX = (ListViewItem)x;
      listviewY = (ListViewItem)y;

      foreach(ColumnSort cs in sortList)
      {
        //Use Tag if available, otherwise Text
        if (listviewX.SubItems[cs.Column].Tag != null)
        {
          long tagX = (long)listviewX.SubItems[cs.Column].Tag;
          long tagY = (long)listviewY.SubItems[cs.Column].Tag;

          compareResult = tagX.CompareTo(tagY);
        }
        else
        {
          string stringX = listviewX.SubItems[cs.Column].Text;
          string stringY = listviewY.SubItems[cs.Column].Text;
          int intX, intY;

          if (int.TryParse(stringX, out intX) && int.TryParse(stringY, out intY))
          {
            compareResult = intX - intY;
          }
          else
          {
            compareResult = objectCompare.Compare(stringX, stringY);
          }
        }

        // Ties fall through to the next column, so 0 is returned only when every listed column is
        // equal.
        if (compareResult != 0)
        {
          if (cs.Order == SortOrder.Descending)
          {
            compareResult = -compareResult;
          }

          return compareResult;
        }
      }

      return 0;
    }

    /// <summary>
    /// Clicking the primary column flips its order. Clicking another listed column moves it to the
    /// front and keeps its order: [0,1,2] then clicking 2 gives [2,0,1]. A column not yet listed is
    /// inserted first, descending for column 0 and ascending otherwise.
    /// </summary>
    public void ClickColumn(int column)
    {
      for (int i = 0; i < sortList.Count; i++)
      {
        ColumnSort cs = sortList[i];

        if (cs.Column == column)
        {
          if (i == 0)
          {
            if (cs.Order == SortOrder.Ascending)
            {
              cs.Order = SortOrder.Descending;
            }
            else
            {
              cs.Order = SortOrder.Ascending;
            }
          }
          else
          {
            sortList.RemoveAt(i);
            sortList.Insert(0, cs);
          }

          return;
        }
      }

      sortList.Insert(0, new ColumnSort(column, (column == 0) ? SortOrder.Descending : SortOrder.Ascending));
    }
  }

  class ColumnSort
  {
    public int Column;
    public SortOrder Order;

    public ColumnSort(int Column, SortOrder Order)
    {
      this.Column = Column;
      this.Order = Order;
    }
  }
}
