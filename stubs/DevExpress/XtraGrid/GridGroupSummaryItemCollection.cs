// Stands in for DevExpress.XtraGrid.GridGroupSummaryItemCollection: the group summaries of a grid view.
using System;
using System.Collections;
using System.Collections.Generic;
using DevExpress.Data;
using DevExpress.XtraGrid.Columns;
using DevExpress.XtraGrid.Views.Grid;

namespace DevExpress.XtraGrid
{
    public partial class GridGroupSummaryItemCollection : IEnumerable
    {
        private readonly List<GridGroupSummaryItem> items = new List<GridGroupSummaryItem>();

        public GridGroupSummaryItemCollection(GridView view) { View = view; }

        public GridView View { get; private set; }
        public int Count { get { return items.Count; } }
        public GridGroupSummaryItem this[int index] { get { return items[index]; } }

        public GridGroupSummaryItem Add(SummaryItemType summaryType, string fieldName, GridColumn showInColumn, string displayFormat, IFormatProvider format)
        {
            var item = new GridGroupSummaryItem { SummaryType = summaryType, FieldName = fieldName, ShowInGroupColumnFooter = showInColumn, DisplayFormat = displayFormat, Format = format };
            items.Add(item);
            return item;
        }

        public GridGroupSummaryItem Add(SummaryItemType summaryType, string fieldName, GridColumn showInColumn, string displayFormat)
        {
            return Add(summaryType, fieldName, showInColumn, displayFormat, null);
        }

        public void Add(GridGroupSummaryItem item) { items.Add(item); }

        public void Assign(GridGroupSummaryItemCollection source)
        {
            items.Clear();
            foreach (GridGroupSummaryItem item in source)
            {
                var copy = new GridGroupSummaryItem { ShowInGroupColumnFooter = item.ShowInGroupColumnFooter };
                copy.Assign(item);
                items.Add(copy);
            }
        }

        public void Clear() { items.Clear(); }

        public IEnumerator GetEnumerator() { return items.GetEnumerator(); }
    }
}
