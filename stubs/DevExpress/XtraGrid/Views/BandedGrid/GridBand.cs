// Stands in for DevExpress.XtraGrid.Views.BandedGrid.GridBand: a band holding columns and child bands.
using DevExpress.Utils;
using DevExpress.Utils.Serializing;
using DevExpress.XtraGrid.Columns;

namespace DevExpress.XtraGrid.Views.BandedGrid
{
    public partial class GridBand
    {
        private GridBandCollection children;
        private bool visible = true;

        public GridBand()
        {
            Columns = new GridBandColumnCollection(this);
            Width = 75;
        }

        [XtraSerializableProperty] public string Name { get; set; } = string.Empty;
        [XtraSerializableProperty] public string Caption { get; set; } = string.Empty;
        [XtraSerializableProperty] public string CustomizationCaption { get; set; } = string.Empty;
        [XtraSerializableProperty] public string ToolTip { get; set; } = string.Empty;
        [XtraSerializableProperty] public int Width { get; set; }
        [XtraSerializableProperty] public int MinWidth { get; set; }
        [XtraSerializableProperty] public int RowCount { get; set; } = 1;
        [XtraSerializableProperty] public bool AutoFillDown { get; set; }
        [XtraSerializableProperty] public FixedStyle Fixed { get; set; }
        [XtraSerializableProperty] public bool Visible { get { return visible; } set { visible = value; View?.LayoutChanged(); } }
        public virtual object Tag { get; set; }
        public AppearanceObject AppearanceHeader { get; } = new AppearanceObject();
        public OptionsBand OptionsBand { get; } = new OptionsBand();
        public GridBandColumnCollection Columns { get; private set; }

        public GridBandCollection Collection { get; internal set; }
        public GridBand ParentBand { get { return Collection == null ? null : Collection.OwnerBand; } }
        public BandedGridView View { get { return Collection == null ? null : Collection.View; } }
        public int Index { get { return Collection == null ? -1 : Collection.IndexOf(this); } }
        public bool ReallyVisible { get { return Visible && (ParentBand == null || ParentBand.ReallyVisible); } }
        public bool HasChildren { get { return children != null && children.Count > 0; } }

        public GridBandCollection Children
        {
            get
            {
                if (children == null)
                {
                    children = CreateBandCollection();
                    children.OwnerBand = this;
                }
                return children;
            }
        }

        protected virtual GridBandCollection CreateBandCollection() { return new GridBandCollection(View, this); }

        public virtual string GetTextCaption() { return Caption; }

        public override string ToString() { return Caption; }
    }
}
