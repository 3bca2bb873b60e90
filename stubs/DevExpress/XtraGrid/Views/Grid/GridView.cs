// Stands in for DevExpress.XtraGrid.Views.Grid.GridView: the tabular view, with group rows and summaries.
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;
using DevExpress.Data;
using DevExpress.XtraGrid.Columns;
using DevExpress.XtraGrid.Views.Base;

namespace DevExpress.XtraGrid.Views.Grid
{
    public partial class GridView : ColumnView
    {
        private GridViewPrintAppearances appearancePrint;

        public GridView() : this(null) { }

        public GridView(GridControl grid)
        {
            GroupSummary = new GridGroupSummaryItemCollection(this);
            if (grid != null) GridControl = grid;
        }

        public GridOptionsView OptionsView { get; } = new GridOptionsView();
        public GridOptionsBehavior OptionsBehavior { get; } = new GridOptionsBehavior();
        public GridOptionsSelection OptionsSelection { get; } = new GridOptionsSelection();
        public GridOptionsPrint OptionsPrint { get; } = new GridOptionsPrint();
        public GridOptionsCustomization OptionsCustomization { get; } = new GridOptionsCustomization();
        public GridViewAppearances Appearance { get; } = new GridViewAppearances();
        public GridViewAppearances PaintAppearance { get; } = new GridViewAppearances();
        public GridViewPrintAppearances AppearancePrint { get { return appearancePrint ?? (appearancePrint = CreatePrintAppearance()); } }
        protected virtual GridViewPrintAppearances CreatePrintAppearance() { return new GridViewPrintAppearances(); }

        public GridGroupSummaryItemCollection GroupSummary { get; private set; }
        public GroupFooterShowMode GroupFooterShowMode { get; set; }
        public int GroupRowHeight { get; set; } = -1;
        public string GroupFormat { get; set; } = "{0}: [#image]{1} {2}";
        public DrawFocusRectStyle FocusRectStyle { get; set; }
        public ScrollVisibility HorzScrollVisibility { get; set; } = ScrollVisibility.Auto;
        public ScrollVisibility VertScrollVisibility { get; set; } = ScrollVisibility.Auto;
        public ScrollStyleFlags ScrollStyle { get; set; } = ScrollStyleFlags.Default;
        public int LevelIndent { get; set; } = -1;
        public int LeftCoord { get; set; }

        public event ColumnHeaderCustomDrawEventHandler CustomDrawColumnHeader;
        public event RowCellCustomDrawEventHandler CustomDrawCell;
        public event FooterCellCustomDrawEventHandler CustomDrawFooterCell;
        public event CustomSummaryEventHandler CustomSummaryCalculate;
        public event RowAllowEventHandler GroupRowCollapsing;

        protected internal virtual void RaiseCustomDrawColumnHeader(ColumnHeaderCustomDrawEventArgs e) { CustomDrawColumnHeader?.Invoke(this, e); }
        protected internal virtual void RaiseCustomDrawFooterCell(FooterCellCustomDrawEventArgs e) { CustomDrawFooterCell?.Invoke(this, e); }
        protected internal virtual void RaiseCustomDrawCell(RowCellCustomDrawEventArgs e) { CustomDrawCell?.Invoke(this, e); }

        /// <summary>
        /// This stub only raises GroupRowCollapsing and returns whether the handlers left Allow
        /// set. No group row changes state, unlike DevExpress, which collapses the row when the
        /// event allows it.
        /// </summary>
        public bool CollapseGroupRow(int rowHandle)
        {
            var e = new RowAllowEventArgs(rowHandle, true);
            GroupRowCollapsing?.Invoke(this, e);
            return e.Allow;
        }

        /// <summary>Sizes each visible column to its widest caption or cell text.</summary>
        public void BestFitColumns()
        {
            foreach (var column in VisibleColumns)
            {
                var font = column.AppearanceCell.Font;
                int width = TextRenderer.MeasureText(column.GetTextCaption() ?? string.Empty, font).Width;
                for (int i = 0; i < RowCount; i++)
                    width = Math.Max(width, TextRenderer.MeasureText(GetRowCellDisplayText(i, column) ?? string.Empty, font).Width);
                width += 10;
                if (column.MinWidth > 0) width = Math.Max(width, column.MinWidth);
                if (column.MaxWidth > 0) width = Math.Min(width, column.MaxWidth);
                column.Width = width;
            }
            LayoutChanged();
        }

        public int GetParentRowHandle(int rowHandle)
        {
            if (rowHandle < 0) return GridControl.InvalidRowHandle;
            var r = RowCount;
            for (int g = 0; g < groups.Count; g++)
                if (groups[g].RowHandles.Contains(rowHandle)) return -g - 1;
            return GridControl.InvalidRowHandle;
        }

        public object GetGroupRowValue(int rowHandle)
        {
            var r = RowCount;
            return rowHandle < 0 && -rowHandle <= groups.Count ? groups[-rowHandle - 1].Value : null;
        }

        public object GetGroupRowValue(int rowHandle, GridColumn column)
        {
            return GetRowCellValue(rowHandle, column);
        }

        public int GetChildRowCount(int rowHandle)
        {
            var r = RowCount;
            return rowHandle < 0 && -rowHandle <= groups.Count ? groups[-rowHandle - 1].RowHandles.Count : 0;
        }

        public int GetChildRowHandle(int rowHandle, int childIndex)
        {
            var r = RowCount;
            return rowHandle < 0 && -rowHandle <= groups.Count ? groups[-rowHandle - 1].RowHandles[childIndex] : GridControl.InvalidRowHandle;
        }

        public object GetGroupSummaryValue(int rowHandle, GridGroupSummaryItem item)
        {
            var r = RowCount;
            if (item == null || rowHandle >= 0 || -rowHandle > groups.Count) return null;
            return CalcSummary(item, groups[-rowHandle - 1].RowHandles, false, rowHandle);
        }

        /// <summary>Computes every column's total summary over the rows that pass the filter.</summary>
        public void UpdateTotalSummary()
        {
            var handles = Enumerable.Range(0, RowCount).ToList();
            foreach (GridColumn column in Columns)
            {
                if (column.SummaryItem.SummaryType == SummaryItemType.None) continue;
                column.SummaryItem.SummaryValue = CalcSummary(column.SummaryItem, handles, true, GridControl.InvalidRowHandle);
            }
            GridControl?.RefreshDisplay();
        }

        private object CalcSummary(GridSummaryItem item, List<int> handles, bool total, int groupRowHandle)
        {
            if (item.SummaryType == SummaryItemType.Custom)
            {
                var e = new CustomSummaryEventArgs { Item = item, IsTotalSummary = total, GroupRowHandle = groupRowHandle, SummaryProcess = CustomSummaryProcess.Start };
                CustomSummaryCalculate?.Invoke(this, e);
                foreach (int handle in handles)
                {
                    e.SummaryProcess = CustomSummaryProcess.Calculate;
                    e.RowHandle = handle;
                    e.FieldValue = GetRowCellValue(handle, item.FieldName);
                    CustomSummaryCalculate?.Invoke(this, e);
                }
                e.SummaryProcess = CustomSummaryProcess.Finalize;
                CustomSummaryCalculate?.Invoke(this, e);
                return e.TotalValue;
            }
            if (item.SummaryType == SummaryItemType.Count) return handles.Count;
            var values = new List<decimal>();
            foreach (int handle in handles)
            {
                object value = GetRowCellValue(handle, item.FieldName);
                if (value == null || value == DBNull.Value) continue;
                try { values.Add(Convert.ToDecimal(value)); } catch (Exception) { }
            }
            switch (item.SummaryType)
            {
                case SummaryItemType.Sum: return values.Sum();
                case SummaryItemType.Min: return values.Count == 0 ? (object)null : values.Min();
                case SummaryItemType.Max: return values.Count == 0 ? (object)null : values.Max();
                case SummaryItemType.Average: return values.Count == 0 ? (object)null : values.Average();
            }
            return null;
        }
    }
}
