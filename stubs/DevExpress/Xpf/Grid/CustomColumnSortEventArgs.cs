// Stands in for DevExpress (DevExpress.Xpf.Grid.CustomColumnSortEventArgs): compares two rows for sorting.
using System;

namespace DevExpress.Xpf.Grid
{
    public delegate void CustomColumnSortEventHandler(object sender, CustomColumnSortEventArgs e);

    public class CustomColumnSortEventArgs : EventArgs
    {
        public CustomColumnSortEventArgs(ColumnBase column, int listSourceRowIndex1, int listSourceRowIndex2)
        {
            Column = column;
            ListSourceRowIndex1 = listSourceRowIndex1;
            ListSourceRowIndex2 = listSourceRowIndex2;
        }

        public ColumnBase Column { get; }

        public int ListSourceRowIndex1 { get; }

        public int ListSourceRowIndex2 { get; }

        /// <summary>Negative, zero or positive as row 1 sorts before, with or after row 2.</summary>
        public int Result { get; set; }

        public bool Handled { get; set; }
    }
}
