// Stands in for DevExpress.XtraTreeList.Columns.TreeListColumn: a field shown by the tree.
namespace DevExpress.XtraTreeList.Columns
{
    public partial class TreeListColumn
    {
        public string FieldName { get; set; } = string.Empty;
        public string Caption { get; set; } = string.Empty;
        public string Name { get; set; } = string.Empty;
        public bool Visible { get; set; }
        /// <summary>
        /// Any visible column gives 0; DevExpress gives its place among visible columns.
        /// </summary>
        public int VisibleIndex { get { return Visible ? 0 : -1; } set { Visible = value >= 0; } }
        public int Width { get; set; } = 75;
        public TreeList TreeList { get; internal set; }
        public int AbsoluteIndex { get { return TreeList == null ? -1 : TreeList.Columns.IndexOf(this); } }
        public string GetCaption() { return string.IsNullOrEmpty(Caption) ? FieldName : Caption; }
    }
}
