// Stands in for DevExpress.XtraGrid.Columns.GridColumn: one column of a grid view, bound to a field of the data source.
using System;
using DevExpress.Data;
using DevExpress.Utils;
using DevExpress.Utils.Serializing;
using DevExpress.XtraEditors.Repository;
using DevExpress.XtraGrid.Views.Base;

namespace DevExpress.XtraGrid.Columns
{
    public partial class GridColumn
    {
        private bool visible;
        private int visibleIndex = -1;
        private int groupIndex = -1;
        private GridColumnSummaryItem summaryItem;

        public GridColumn()
        {
            Width = 75;
            OptionsColumn = new OptionsColumn();
            OptionsFilter = new OptionsColumnFilter();
            DisplayFormat = new FormatInfo();
            AppearanceCell = new AppearanceObject();
            AppearanceHeader = new AppearanceObject();
        }

        [XtraSerializableProperty] public string Name { get; set; } = string.Empty;
        [XtraSerializableProperty] public string FieldName { get; set; } = string.Empty;
        [XtraSerializableProperty] public string Caption { get; set; } = string.Empty;
        [XtraSerializableProperty] public string CustomizationCaption { get; set; } = string.Empty;
        [XtraSerializableProperty] public string ToolTip { get; set; } = string.Empty;
        [XtraSerializableProperty] public int Width { get; set; }
        [XtraSerializableProperty] public int MinWidth { get; set; }
        [XtraSerializableProperty] public int MaxWidth { get; set; }
        [XtraSerializableProperty] public UnboundColumnType UnboundType { get; set; }
        [XtraSerializableProperty] public string UnboundExpression { get; set; } = string.Empty;
        [XtraSerializableProperty] public ColumnSortOrder SortOrder { get; set; }
        [XtraSerializableProperty] public FormatInfo DisplayFormat { get; set; }
        [XtraSerializableProperty] public OptionsColumn OptionsColumn { get; private set; }
        public OptionsColumnFilter OptionsFilter { get; private set; }
        public AppearanceObject AppearanceCell { get; private set; }
        public AppearanceObject AppearanceHeader { get; private set; }
        public RepositoryItem ColumnEdit { get; set; }
        public object Tag { get; set; }
        public ColumnView View { get; internal set; }

        [XtraSerializableProperty]
        public GridColumnSummaryItem SummaryItem
        {
            get { return summaryItem ?? (summaryItem = new GridColumnSummaryItem(this)); }
        }

        [XtraSerializableProperty]
        public virtual bool Visible
        {
            get { return visible; }
            set
            {
                if (visible == value) return;
                visible = value;
                visibleIndex = value ? (View != null ? View.NextVisibleIndex() : 0) : -1;
                View?.LayoutChanged();
            }
        }

        [XtraSerializableProperty]
        public int VisibleIndex
        {
            get { return visible ? visibleIndex : -1; }
            set
            {
                // Only this column changes here; DevExpress also shifts the other visible columns
                // so that visible indexes stay consecutive.
                visible = value >= 0;
                visibleIndex = value;
                View?.LayoutChanged();
            }
        }

        [XtraSerializableProperty]
        public int GroupIndex
        {
            get { return groupIndex; }
            // The index is stored as given here; DevExpress also renumbers the other grouped
            // columns so that group indexes stay consecutive.
            set { groupIndex = value; View?.DataChanged(); }
        }

        public int AbsoluteIndex { get { return View == null ? -1 : View.Columns.IndexOf(this); } }

        public Type ColumnType
        {
            get
            {
                switch (UnboundType)
                {
                    case UnboundColumnType.Integer: return typeof(int);
                    case UnboundColumnType.Decimal: return typeof(decimal);
                    case UnboundColumnType.DateTime: return typeof(DateTime);
                    case UnboundColumnType.String: return typeof(string);
                    case UnboundColumnType.Boolean: return typeof(bool);
                    case UnboundColumnType.Object: return typeof(object);
                }
                return View == null ? typeof(object) : View.GetFieldType(FieldName);
            }
        }

        public string SummaryText
        {
            get { return SummaryItem.SummaryType == SummaryItemType.None ? string.Empty : SummaryItem.GetDisplayText(SummaryItem.SummaryValue); }
        }

        public void Group()
        {
            if (GroupIndex < 0) GroupIndex = View == null ? 0 : View.GroupCount;
        }

        public void UnGroup() { GroupIndex = -1; }

        public virtual string GetTextCaption()
        {
            // When Caption is empty, this stub returns FieldName unchanged, whereas DevExpress
            // splits a name such as "OrderDate" into "Order Date".
            return string.IsNullOrEmpty(Caption) ? FieldName : Caption;
        }

        internal void SetVisibleIndexSilently(int index) { visibleIndex = index; }

        public override string ToString() { return GetTextCaption(); }
    }
}
