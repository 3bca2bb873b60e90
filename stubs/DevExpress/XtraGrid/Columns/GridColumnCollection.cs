// Stands in for DevExpress.XtraGrid.Columns.GridColumnCollection: the columns of a view.
using System.Collections;
using System.Collections.Generic;
using DevExpress.XtraGrid.Views.Base;

namespace DevExpress.XtraGrid.Columns
{
    public partial class GridColumnCollection : IEnumerable
    {
        protected readonly List<GridColumn> list = new List<GridColumn>();

        public GridColumnCollection(ColumnView view) { View = view; }

        public ColumnView View { get; private set; }
        public int Count { get { return list.Count; } }
        public GridColumn this[int index] { get { return list[index]; } }
        public GridColumn this[string fieldName] { get { return ColumnByFieldName(fieldName); } }

        protected internal virtual GridColumn CreateColumn() { return new GridColumn(); }

        public GridColumn Add()
        {
            var column = CreateColumn();
            Add(column);
            return column;
        }

        public virtual void Add(GridColumn column)
        {
            if (column == null || list.Contains(column)) return;
            if (column.View != null && column.View != View) column.View.Columns.Remove(column);
            column.View = View;
            list.Add(column);
            if (column.Visible) column.SetVisibleIndexSilently(View.NextVisibleIndex() - 1);
            View.LayoutChanged();
        }

        public GridColumn AddField(string fieldName)
        {
            var column = CreateColumn();
            column.FieldName = fieldName;
            Add(column);
            return column;
        }

        public void AddRange(GridColumn[] columns)
        {
            foreach (var column in columns) Add(column);
        }

        public virtual void Remove(GridColumn column)
        {
            if (!list.Remove(column)) return;
            View.OnColumnRemoved(column);
            column.View = null;
            View.LayoutChanged();
        }

        public virtual void Clear()
        {
            foreach (var column in list.ToArray()) Remove(column);
        }

        public bool Contains(GridColumn column) { return list.Contains(column); }
        public int IndexOf(GridColumn column) { return list.IndexOf(column); }

        public GridColumn ColumnByFieldName(string fieldName)
        {
            return list.Find(c => c.FieldName == fieldName);
        }

        public GridColumn ColumnByName(string name)
        {
            return list.Find(c => c.Name == name);
        }

        public IEnumerator GetEnumerator() { return list.ToArray().GetEnumerator(); }
    }
}
