// Stands in for DevExpress.XtraGrid.GridControl: shows its main view's rows in a DataGridView.
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using DevExpress.XtraEditors.Repository;
using DevExpress.XtraGrid.Columns;
using DevExpress.XtraGrid.Views.Base;
using DevExpress.XtraGrid.Views.Grid;
using DevExpress.XtraPrinting;

namespace DevExpress.XtraGrid
{
    public partial class GridControl : UserControl, ISupportInitialize, IPrintable
    {
        public const int InvalidRowHandle = int.MinValue;

        private readonly DataGridView grid;
        // The view's footer (OptionsView.ShowFooter): one row of the columns' total summaries.
        private readonly Panel footer;
        private object dataSource;
        private BaseView mainView;
        private List<GridColumn> shownColumns = new List<GridColumn>();
        private bool refreshing;

        public GridControl()
        {
            grid = new DataGridView
            {
                Dock = DockStyle.Fill,
                VirtualMode = true,
                AllowUserToAddRows = false,
                AllowUserToDeleteRows = false,
                AutoGenerateColumns = false,
                RowHeadersVisible = false,
                SelectionMode = DataGridViewSelectionMode.CellSelect
            };
            grid.CellValueNeeded += Grid_CellValueNeeded;
            grid.CellValuePushed += Grid_CellValuePushed;
            grid.CellBeginEdit += Grid_CellBeginEdit;
            grid.CellValidating += Grid_CellValidating;
            grid.CurrentCellChanged += Grid_CurrentCellChanged;
            grid.KeyDown += (s, e) => ProcessGridKey?.Invoke(this, e);
            Controls.Add(grid);
            footer = new Panel { Dock = DockStyle.Bottom, Height = 22, Visible = false };
            footer.Paint += Footer_Paint;
            grid.Scroll += (s, e) => footer.Invalidate();
            Controls.Add(footer);
            ViewCollection = new ViewRepositoryCollection();
            RepositoryItems = new RepositoryItemCollection();
        }

        public event KeyEventHandler ProcessGridKey;

        public ViewRepositoryCollection ViewCollection { get; private set; }
        public RepositoryItemCollection RepositoryItems { get; private set; }
        public string DataMember { get; set; }

        public object DataSource
        {
            get { return dataSource; }
            set
            {
                dataSource = value;
                var view = MainView as ColumnView;
                var gridView = view as GridView;
                if (view != null && view.Columns.Count == 0 && (gridView == null || gridView.OptionsBehavior.AutoPopulateColumns)) view.PopulateColumns();
                MainView?.RefreshData();
                RefreshDisplay();
            }
        }

        public BaseView MainView
        {
            get { return mainView ?? (mainView = CreateDefaultView()); }
            set
            {
                mainView = value;
                if (value != null)
                {
                    if (!ViewCollection.Contains(value)) ViewCollection.Add(value);
                    if (value.GridControl != this) value.GridControl = this;
                }
                RefreshDisplay();
            }
        }

        public BaseView DefaultView { get { return MainView; } }
        internal bool HasMainView { get { return mainView != null; } }

        protected virtual BaseView CreateDefaultView() { return new GridView(this); }

        /// <summary>
        /// Does nothing in this stub; in DevExpress, BeginInit holds back updates until EndInit.
        /// </summary>
        public void BeginInit() { }
        public void EndInit() { RefreshDisplay(); }

        internal void RefreshDisplay()
        {
            var view = mainView as ColumnView;
            if (view == null || refreshing) return;
            refreshing = true;
            try
            {
                var columns = view.VisibleColumns;
                if (!columns.SequenceEqual(shownColumns) || grid.ColumnCount != columns.Count)
                {
                    grid.RowCount = 0;
                    grid.Columns.Clear();
                    // Column headers here never sort when clicked, because SortMode is
                    // NotSortable; DevExpress grids sort by a column when its header is clicked.
                    foreach (var column in columns)
                        grid.Columns.Add(new DataGridViewTextBoxColumn { HeaderText = column.GetTextCaption(), Width = Math.Max(column.Width, 5), SortMode = DataGridViewColumnSortMode.NotSortable });
                    shownColumns = columns;
                }
                for (int i = 0; i < columns.Count; i++)
                {
                    grid.Columns[i].HeaderText = columns[i].GetTextCaption();
                    grid.Columns[i].Width = Math.Max(columns[i].Width, 5);
                }
                var gridView = view as GridView;
                if (gridView != null) grid.ColumnHeadersVisible = gridView.OptionsView.ShowColumnHeaders;
                grid.ReadOnly = gridView != null && !gridView.OptionsBehavior.Editable;
                grid.RowCount = columns.Count == 0 ? 0 : view.RowCount;
                grid.Invalidate();
                footer.Visible = gridView != null && gridView.OptionsView.ShowFooter;
                footer.Invalidate();
            }
            finally { refreshing = false; }
            // A focused row past the end of the new rows moves to the one the grid highlights (none when there are no rows).
            if (view.FocusedRowHandle >= view.RowCount) view.FocusedRowHandle = grid.CurrentCell != null ? grid.CurrentCell.RowIndex : InvalidRowHandle;
        }

        /// <summary>Draws each shown column's summary text in bold under the column.</summary>
        private void Footer_Paint(object sender, PaintEventArgs e)
        {
            int x = -grid.HorizontalScrollingOffset;
            using (var font = new System.Drawing.Font(Font, System.Drawing.FontStyle.Bold))
            {
                for (int i = 0; i < shownColumns.Count && i < grid.ColumnCount; i++)
                {
                    var cell = new System.Drawing.Rectangle(x, 0, grid.Columns[i].Width, footer.Height - 1);
                    e.Graphics.DrawRectangle(System.Drawing.SystemPens.ControlDark, cell);
                    TextRenderer.DrawText(e.Graphics, shownColumns[i].SummaryText, font, cell, ForeColor, TextFormatFlags.VerticalCenter | TextFormatFlags.EndEllipsis);
                    x += cell.Width;
                }
            }
        }

        private void Grid_CellValueNeeded(object sender, DataGridViewCellValueEventArgs e)
        {
            var view = mainView as ColumnView;
            if (view == null || e.ColumnIndex >= shownColumns.Count) return;
            e.Value = view.GetRowCellDisplayText(e.RowIndex, shownColumns[e.ColumnIndex]);
        }

        private void Grid_CellValuePushed(object sender, DataGridViewCellValueEventArgs e)
        {
            var view = mainView as ColumnView;
            if (view == null || e.ColumnIndex >= shownColumns.Count) return;
            var column = shownColumns[e.ColumnIndex];
            object value = e.Value;
            var lookUp = column.ColumnEdit as RepositoryItemLookUpEdit;
            if (lookUp != null && value is string) value = lookUp.GetKeyValueByDisplayText((string)value);
            var type = column.ColumnType;
            if (value is string && type != typeof(string) && type != typeof(object))
                value = string.IsNullOrEmpty((string)value) ? null : TypeDescriptor.GetConverter(type).ConvertFromString((string)value);
            if (column.ColumnEdit != null && !column.ColumnEdit.RaiseEditValueChanging(view.GetRowCellValue(e.RowIndex, column), e.Value)) return;
            view.SetRowCellValue(e.RowIndex, column, value);
        }

        private void Grid_CellBeginEdit(object sender, DataGridViewCellCancelEventArgs e)
        {
            var view = mainView as ColumnView;
            if (view == null || e.ColumnIndex >= shownColumns.Count) return;
            var column = shownColumns[e.ColumnIndex];
            if (!column.OptionsColumn.AllowEdit || column.OptionsColumn.ReadOnly || !view.RaiseShowingEditor()) e.Cancel = true;
        }

        private void Grid_CellValidating(object sender, DataGridViewCellValidatingEventArgs e)
        {
            var view = mainView as ColumnView;
            if (view == null || !grid.IsCurrentCellInEditMode) return;
            string error;
            if (!view.RaiseValidatingEditor(e.FormattedValue, out error))
            {
                e.Cancel = true;
                grid.Rows[e.RowIndex].ErrorText = error;
            }
        }

        private void Grid_CurrentCellChanged(object sender, EventArgs e)
        {
            var view = mainView as ColumnView;
            if (view == null || refreshing || grid.CurrentCell == null) return;
            refreshing = true;
            try
            {
                view.FocusedRowHandle = grid.CurrentCell.RowIndex;
                if (grid.CurrentCell.ColumnIndex < shownColumns.Count) view.FocusedColumn = shownColumns[grid.CurrentCell.ColumnIndex];
            }
            finally { refreshing = false; }
        }

        internal void ShowFocused()
        {
            var view = mainView as ColumnView;
            if (view == null || refreshing) return;
            int row = view.FocusedRowHandle, col = shownColumns.IndexOf(view.FocusedColumn);
            if (row < 0 || row >= grid.RowCount || col < 0) return;
            refreshing = true;
            try { grid.CurrentCell = grid[col, row]; }
            catch (InvalidOperationException) { }
            finally { refreshing = false; }
        }

        internal void CommitEdit() { if (grid.IsCurrentCellInEditMode) grid.EndEdit(); }
        internal void BeginEdit() { if (grid.CurrentCell != null) grid.BeginEdit(true); }
        internal object EditingValue() { return grid.IsCurrentCellInEditMode ? grid.CurrentCell.EditedFormattedValue : null; }

        internal int[] SelectedRowHandles()
        {
            return grid.SelectedCells.Cast<DataGridViewCell>().Select(c => c.RowIndex).Distinct().OrderBy(i => i).ToArray();
        }

        /// <summary>The header and data rows the grid would print: its main view's visible columns and rows.</summary>
        IEnumerable<string[]> IPrintable.GetPrintRows()
        {
            var view = MainView as ColumnView;
            if (view == null) yield break;
            var columns = view.VisibleColumns;
            var gridView = view as GridView;
            if (gridView == null || (gridView.OptionsPrint.PrintHeader && gridView.OptionsView.ShowColumnHeaders))
                yield return columns.Select(c => c.GetTextCaption()).ToArray();
            if (gridView != null && gridView.GroupCount > 0)
            {
                for (int group = -1; view.IsValidRowHandle(group); group--)
                {
                    yield return new[] { Convert.ToString(gridView.GetGroupRowValue(group)) };
                    for (int i = 0; i < gridView.GetChildRowCount(group); i++)
                    {
                        int handle = gridView.GetChildRowHandle(group, i);
                        yield return columns.Select(c => view.GetRowCellDisplayText(handle, c)).ToArray();
                    }
                }
                yield break;
            }
            for (int i = 0; i < view.RowCount; i++)
                yield return columns.Select(c => view.GetRowCellDisplayText(i, c)).ToArray();
            if (gridView != null && gridView.OptionsView.ShowFooter)
                yield return columns.Select(c => c.SummaryText).ToArray();
        }

        public void ExportToXls(string filePath) { PrintingSystem.ExportComponent(this, filePath, ExportFormat.Xls); }
        public void ExportToXlsx(string filePath) { PrintingSystem.ExportComponent(this, filePath, ExportFormat.Xlsx); }
        /// <summary>
        /// Both ExportToPdf overloads pass ExportFormat.Text rather than a PDF format; DevExpress
        /// writes a PDF document.
        /// </summary>
        public void ExportToPdf(string filePath) { PrintingSystem.ExportComponent(this, filePath, ExportFormat.Text); }
        public void ExportToPdf(Stream stream) { PrintingSystem.ExportComponent(this, stream, ExportFormat.Text); }
    }
}
