using System.Collections;
using System.Windows.Forms;

namespace Zalviria.Win.Core.Controls
{
    public class ListViewItemComparer : IComparer
    {
        private int column;
        private SortOrder sortOrder;

        public ListViewItemComparer()
        {
            SortColumn = 0;
            SortOrder = SortOrder.None;
        }

        /// <summary>
        /// Stores that column to be sorted.
        /// </summary>
        public int SortColumn
        {
            set { column = value; }
            get { return column; }
        }

        /// <summary>
        /// Stores the sort order.
        /// </summary>
        public SortOrder SortOrder
        {
            set { sortOrder = value; }
            get { return sortOrder; }
        }

        /// <summary>
        /// Compares the two items.
        /// </summary>
        public int Compare(object x, object y)
        {
            // Both arguments must be ListViewItem; anything else throws InvalidCastException.
            ListViewItem item1 = (ListViewItem)x, item2 = (ListViewItem)y;
            // An item with fewer sub-items than the column compares as empty text.
            int compareResult = string.Compare(item1.SubItems.Count > SortColumn ? item1.SubItems[SortColumn].Text : string.Empty,
                item2.SubItems.Count > SortColumn ? item2.SubItems[SortColumn].Text : string.Empty);

            // The text comparison is culture-sensitive and case-sensitive. With SortOrder.None
            // every pair compares equal.
            if (SortOrder == SortOrder.Ascending)
                return compareResult;
            if (SortOrder == SortOrder.Descending)
                return -compareResult;
            return 0;
        }
    }
}
