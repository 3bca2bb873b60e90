// Stands in for DevExpress.XtraGrid.Views.BandedGrid.BandedGridColumn: a column placed in a band.
using DevExpress.Utils.Serializing;
using DevExpress.XtraGrid.Columns;

namespace DevExpress.XtraGrid.Views.BandedGrid
{
    public partial class BandedGridColumn : GridColumn
    {
        private GridBand ownerBand;

        public GridBand OwnerBand
        {
            get { return ownerBand; }
            set
            {
                if (ownerBand == value) return;
                if (value == null) ownerBand.Columns.Remove(this);
                else value.Columns.Add(this);
            }
        }

        internal void SetOwnerBand(GridBand band) { ownerBand = band; }

        public int ColIndex { get { return ownerBand == null ? -1 : ownerBand.Columns.IndexOf(this); } }
        [XtraSerializableProperty] public int RowIndex { get; set; }
        [XtraSerializableProperty] public bool AutoFillDown { get; set; }
    }
}
