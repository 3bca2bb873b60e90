// Stands in for DevExpress.XtraGrid.Views.Base.ColumnView: rows and cells of the data source, filtered, sorted and grouped.
using System;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;
using System.Data;
using System.IO;
using System.Linq;
using DevExpress.Data;
using DevExpress.Data.Filtering;
using DevExpress.Data.Filtering.Helpers;
using DevExpress.Utils;
using DevExpress.XtraEditors.Controls;
using DevExpress.XtraEditors.Repository;
using DevExpress.XtraGrid.Columns;

namespace DevExpress.XtraGrid.Views.Base
{
    public partial class ColumnView : BaseView
    {
        protected class GroupRowInfo
        {
            public GridColumn Column;
            public object Value;
            public List<int> RowHandles = new List<int>();
        }

        private readonly GridColumnCollection columns;
        private List<int> rows;
        protected List<GroupRowInfo> groups = new List<GroupRowInfo>();
        private IBindingList boundList;
        private int focusedRowHandle = GridControl.InvalidRowHandle;
        private GridColumn focusedColumn;
        private string activeFilterString = string.Empty;
        private readonly DataControllerBase dataController = new DataControllerBase();

        public ColumnView() { columns = CreateColumnCollection(); }

        public GridColumnCollection Columns { get { return columns; } }
        public DataControllerBase DataController { get { return dataController; } }

        protected virtual GridColumnCollection CreateColumnCollection() { return new GridColumnCollection(this); }

        public event CustomColumnDisplayTextEventHandler CustomColumnDisplayText;
        public event CellValueChangedEventHandler CellValueChanged;
        public event BaseContainerValidateEditorEventHandler ValidatingEditor;
        public event CancelEventHandler ShowingEditor;
        public event FocusedRowChangedEventHandler FocusedRowChanged;

        public string ActiveFilterString
        {
            get { return activeFilterString; }
            set { activeFilterString = value ?? string.Empty; DataChanged(); }
        }

        internal protected override void DataChanged()
        {
            rows = null;
            base.DataChanged();
        }

        internal void LayoutChanged() { if (updateLock == 0) GridControl?.RefreshDisplay(); }

        internal int NextVisibleIndex()
        {
            int max = -1;
            foreach (GridColumn c in Columns) if (c.Visible && c.VisibleIndex > max) max = c.VisibleIndex;
            return max + 1;
        }

        internal protected virtual void OnColumnRemoved(GridColumn column)
        {
            if (focusedColumn == column) focusedColumn = null;
        }

        public int GroupCount { get { return GroupedColumns.Count; } }

        protected List<GridColumn> GroupedColumns
        {
            get { return Columns.Cast<GridColumn>().Where(c => c.GroupIndex >= 0).OrderBy(c => c.GroupIndex).ToList(); }
        }

        public virtual List<GridColumn> VisibleColumns
        {
            get { return Columns.Cast<GridColumn>().Where(c => c.Visible).OrderBy(c => c.VisibleIndex).ThenBy(c => c.AbsoluteIndex).ToList(); }
        }

        protected IList List { get { return DataSource as IList; } }

        protected List<int> Rows
        {
            get
            {
                if (rows == null) BuildRows();
                return rows;
            }
        }

        private void BuildRows()
        {
            var list = List;
            var bindingList = list as IBindingList;
            if (bindingList != boundList)
            {
                if (boundList != null) boundList.ListChanged -= OnListChanged;
                boundList = bindingList;
                if (boundList != null) boundList.ListChanged += OnListChanged;
            }
            rows = new List<int>();
            groups = new List<GroupRowInfo>();
            if (list == null) return;
            IEnumerable<int> indexes = Enumerable.Range(0, list.Count);
            var view = list as DataView;
            // A filter applies only when the list is a DataView and is read in DataTable.Select
            // syntax, while DevExpress filters any data source and reads ActiveFilterString in its
            // own criteria language.
            if (!string.IsNullOrEmpty(activeFilterString) && view != null)
            {
                var allowed = new HashSet<DataRow>(view.Table.Select(activeFilterString));
                indexes = indexes.Where(i => allowed.Contains(((DataRowView)list[i]).Row));
            }
            var order = GroupedColumns.Select(c => new { Column = c, Desc = c.SortOrder == ColumnSortOrder.Descending })
                .Concat(Columns.Cast<GridColumn>().Where(c => c.GroupIndex < 0 && c.SortOrder != ColumnSortOrder.None)
                    .Select(c => new { Column = c, Desc = c.SortOrder == ColumnSortOrder.Descending })).ToList();
            var result = indexes.ToList();
            if (order.Count > 0)
            {
                IOrderedEnumerable<int> sorted = null;
                foreach (var o in order)
                {
                    var column = o.Column;
                    Func<int, object> key = i => NormalizeKey(GetListSourceRowCellValue(i, column));
                    sorted = sorted == null
                        ? (o.Desc ? result.OrderByDescending(key, KeyComparer.Instance) : result.OrderBy(key, KeyComparer.Instance))
                        : (o.Desc ? sorted.ThenByDescending(key, KeyComparer.Instance) : sorted.ThenBy(key, KeyComparer.Instance));
                }
                result = sorted.ToList();
            }
            rows = result;
            // Only the first grouped column forms group rows: one level, with handles -1, -2 and
            // so on mapping to groups[0], groups[1]. DevExpress nests a group level for every
            // grouped column.
            var groupColumn = GroupedColumns.FirstOrDefault();
            if (groupColumn == null) return;
            GroupRowInfo current = null;
            for (int handle = 0; handle < rows.Count; handle++)
            {
                object value = GetListSourceRowCellValue(rows[handle], groupColumn);
                if (current == null || !Equals(NormalizeKey(current.Value), NormalizeKey(value)))
                {
                    current = new GroupRowInfo { Column = groupColumn, Value = value };
                    groups.Add(current);
                }
                current.RowHandles.Add(handle);
            }
        }

        private static object NormalizeKey(object value) { return value == DBNull.Value ? null : value; }

        private class KeyComparer : IComparer<object>
        {
            public static readonly KeyComparer Instance = new KeyComparer();
            public int Compare(object x, object y)
            {
                if (x == null) return y == null ? 0 : -1;
                if (y == null) return 1;
                if (x.GetType() != y.GetType() && x is IConvertible && y is IConvertible)
                {
                    try { return Convert.ToDecimal(x).CompareTo(Convert.ToDecimal(y)); } catch (Exception) { }
                    return string.CompareOrdinal(x.ToString(), y.ToString());
                }
                return Comparer.Default.Compare(x, y);
            }
        }

        private void OnListChanged(object sender, ListChangedEventArgs e)
        {
            if (e.ListChangedType != ListChangedType.ItemChanged) DataChanged();
        }

        public int RowCount { get { return Rows.Count; } }

        public bool IsValidRowHandle(int rowHandle)
        {
            return rowHandle >= 0 ? rowHandle < Rows.Count : rowHandle != GridControl.InvalidRowHandle && -rowHandle <= GroupRowsCount;
        }

        protected int GroupRowsCount { get { var r = Rows; return groups.Count; } }

        public bool IsGroupRow(int rowHandle) { return rowHandle < 0 && IsValidRowHandle(rowHandle); }

        public int GetRowHandle(int listSourceRowIndex)
        {
            int handle = Rows.IndexOf(listSourceRowIndex);
            return handle < 0 ? GridControl.InvalidRowHandle : handle;
        }

        public int GetDataSourceRowIndex(int rowHandle)
        {
            return rowHandle >= 0 && rowHandle < Rows.Count ? Rows[rowHandle] : GridControl.InvalidRowHandle;
        }

        public object GetRow(int rowHandle)
        {
            int index = GetDataSourceRowIndex(rowHandle);
            return index < 0 ? null : List[index];
        }

        public DataRow GetDataRow(int rowHandle)
        {
            var view = GetRow(rowHandle) as DataRowView;
            return view == null ? null : view.Row;
        }

        public int[] GetSelectedRows()
        {
            return GridControl == null ? new int[0] : GridControl.SelectedRowHandles();
        }

        public object GetRowCellValue(int rowHandle, GridColumn column)
        {
            if (column == null) return null;
            if (rowHandle < 0)
            {
                if (!IsValidRowHandle(rowHandle)) return null;
                var group = groups[-rowHandle - 1];
                return group.Column == column ? group.Value : null;
            }
            int index = GetDataSourceRowIndex(rowHandle);
            return index < 0 ? null : GetListSourceRowCellValue(index, column);
        }

        public object GetRowCellValue(int rowHandle, string fieldName)
        {
            var column = Columns.ColumnByFieldName(fieldName);
            if (column != null) return GetRowCellValue(rowHandle, column);
            int index = GetDataSourceRowIndex(rowHandle);
            return index < 0 ? null : GetListValue(index, fieldName);
        }

        public object GetListSourceRowCellValue(int listSourceRowIndex, GridColumn column)
        {
            // An unbound column without an expression falls through to reading the list field
            // named by FieldName, while DevExpress asks the CustomUnboundColumnData event for such
            // values.
            if (column.UnboundType != UnboundColumnType.Bound && !string.IsNullOrEmpty(column.UnboundExpression))
            {
                try { return new ExpressionEvaluator(CriteriaOperator.Parse(column.UnboundExpression)).Evaluate(List[listSourceRowIndex]); }
                catch (Exception) { return null; }
            }
            return GetListValue(listSourceRowIndex, column.FieldName);
        }

        public object GetListSourceRowCellValue(int listSourceRowIndex, string fieldName)
        {
            var column = Columns.ColumnByFieldName(fieldName);
            return column != null ? GetListSourceRowCellValue(listSourceRowIndex, column) : GetListValue(listSourceRowIndex, fieldName);
        }

        private object GetListValue(int index, string fieldName)
        {
            var list = List;
            if (list == null || index < 0 || index >= list.Count || string.IsNullOrEmpty(fieldName)) return null;
            var item = list[index];
            var rowView = item as DataRowView;
            if (rowView != null) return rowView.Row.Table.Columns.Contains(fieldName) ? rowView[fieldName] : null;
            var property = TypeDescriptor.GetProperties(item)[fieldName];
            return property == null ? null : property.GetValue(item);
        }

        internal Type GetFieldType(string fieldName)
        {
            var view = List as DataView;
            if (view != null) return view.Table.Columns.Contains(fieldName) ? view.Table.Columns[fieldName].DataType : typeof(object);
            var property = FieldProperties()[fieldName];
            return property == null ? typeof(object) : property.PropertyType;
        }

        private PropertyDescriptorCollection FieldProperties()
        {
            var list = List;
            if (list is ITypedList) return ((ITypedList)list).GetItemProperties(null);
            if (list != null && list.Count > 0) return TypeDescriptor.GetProperties(list[0]);
            // An empty typed list (BindingList<T>, List<T>) still names its item type by its indexer.
            var indexer = list == null ? null : list.GetType().GetProperty("Item", new[] { typeof(int) });
            if (indexer != null && indexer.PropertyType != typeof(object)) return TypeDescriptor.GetProperties(indexer.PropertyType);
            return PropertyDescriptorCollection.Empty;
        }

        public void SetRowCellValue(int rowHandle, GridColumn column, object value)
        {
            int index = GetDataSourceRowIndex(rowHandle);
            if (index < 0 || column == null) return;
            var item = List[index];
            var rowView = item as DataRowView;
            if (rowView != null)
            {
                var table = rowView.Row.Table;
                if (!table.Columns.Contains(column.FieldName)) return;
                var type = table.Columns[column.FieldName].DataType;
                rowView.Row[column.FieldName] = value == null || value == DBNull.Value ? DBNull.Value : (type.IsInstanceOfType(value) ? value : Convert.ChangeType(value, type));
            }
            else
            {
                var property = TypeDescriptor.GetProperties(item)[column.FieldName];
                if (property == null) return;
                property.SetValue(item, value);
            }
            CellValueChanged?.Invoke(this, new CellValueChangedEventArgs(rowHandle, column, value));
            LayoutChanged();
        }

        public void SetRowCellValue(int rowHandle, string fieldName, object value)
        {
            SetRowCellValue(rowHandle, Columns.ColumnByFieldName(fieldName), value);
        }

        public string GetRowCellDisplayText(int rowHandle, GridColumn column)
        {
            object value = GetRowCellValue(rowHandle, column);
            var lookUp = column.ColumnEdit as RepositoryItemLookUpEdit;
            var e = new CustomColumnDisplayTextEventArgs(column, rowHandle < 0 ? int.MinValue : GetDataSourceRowIndex(rowHandle), value, lookUp != null ? lookUp.GetDisplayText(value) : column.DisplayFormat.GetDisplayText(value));
            CustomColumnDisplayText?.Invoke(this, e);
            return e.DisplayText;
        }

        public int FocusedRowHandle
        {
            get { return focusedRowHandle == GridControl.InvalidRowHandle && RowCount > 0 ? 0 : focusedRowHandle; }
            set
            {
                int old = FocusedRowHandle;
                focusedRowHandle = value;
                GridControl?.ShowFocused();
                if (old != value) FocusedRowChanged?.Invoke(this, new FocusedRowChangedEventArgs(old, value));
            }
        }

        public GridColumn FocusedColumn
        {
            get { return focusedColumn ?? VisibleColumns.FirstOrDefault(); }
            set { focusedColumn = value; GridControl?.ShowFocused(); }
        }

        public object FocusedValue { get { return GetRowCellValue(FocusedRowHandle, FocusedColumn); } }

        public object EditingValue { get { return GridControl == null ? null : GridControl.EditingValue(); } }

        public void ShowEditor()
        {
            var e = new CancelEventArgs();
            ShowingEditor?.Invoke(this, e);
            if (!e.Cancel) GridControl?.BeginEdit();
        }

        internal bool RaiseShowingEditor()
        {
            var e = new CancelEventArgs();
            ShowingEditor?.Invoke(this, e);
            return !e.Cancel;
        }

        internal bool RaiseValidatingEditor(object value, out string errorText)
        {
            var e = new BaseContainerValidateEditorEventArgs(value);
            ValidatingEditor?.Invoke(this, e);
            errorText = e.ErrorText;
            return e.Valid;
        }

        /// <summary>
        /// This stub always reports success after posting the editor and ending the row edit, while
        /// in DevExpress the result is false when the row fails validation.
        /// </summary>
        public bool UpdateCurrentRow()
        {
            PostEditor();
            var view = GetRow(FocusedRowHandle) as DataRowView;
            if (view != null && view.IsEdit) view.EndEdit();
            return true;
        }

        public virtual void PopulateColumns()
        {
            Columns.Clear();
            foreach (PropertyDescriptor property in FieldProperties())
            {
                var column = Columns.CreateColumn();
                column.FieldName = property.Name;
                column.Caption = property.Name;
                column.Name = "col" + property.Name;
                Columns.Add(column);
                column.Visible = true;
            }
        }

        public override void SaveLayoutToStream(Stream stream) { LayoutSerializer.Save(this, stream); }
        public override void RestoreLayoutFromStream(Stream stream) { LayoutSerializer.Restore(this, stream); }
        /// <summary>
        /// The options argument is ignored in this stub, while DevExpress uses it to choose which
        /// parts of the layout to restore.
        /// </summary>
        public void RestoreLayoutFromStream(Stream stream, OptionsLayoutBase options) { LayoutSerializer.Restore(this, stream); }
    }
}
