// Stands in for DevExpress.XtraGrid.Views.BandedGrid.BandedGridView: a grid view whose columns sit in (nested) bands.
using System.Collections.Generic;
using System.Linq;
using DevExpress.XtraGrid.Columns;
using DevExpress.XtraGrid.Views.Grid;

namespace DevExpress.XtraGrid.Views.BandedGrid
{
    public partial class BandedGridView : GridView
    {
        private GridBandCollection bands;

        public BandedGridView() : this(null) { }

        public BandedGridView(GridControl grid) : base(grid) { }

        public new BandedGridColumnCollection Columns { get { return (BandedGridColumnCollection)base.Columns; } }
        public GridBandCollection Bands { get { return bands ?? (bands = CreateBands()); } }
        public int BandPanelRowHeight { get; set; } = -1;
        public new BandedGridViewPrintAppearances AppearancePrint { get { return (BandedGridViewPrintAppearances)base.AppearancePrint; } }
        public event BandHeaderCustomDrawEventHandler CustomDrawBandHeader;

        protected virtual GridBandCollection CreateBands() { return new GridBandCollection(this, null); }
        protected override GridColumnCollection CreateColumnCollection() { return new BandedGridColumnCollection(this); }
        protected override GridViewPrintAppearances CreatePrintAppearance() { return new BandedGridViewPrintAppearances(); }

        /// <summary>The visible columns of the visible bands, band by band, in their order in the band.</summary>
        public override List<GridColumn> VisibleColumns
        {
            // The list is built anew on each get, so adding to or removing from it changes no band
            // or column. In DevExpress this property is a GridColumnReadOnlyCollection, not a
            // List.
            get
            {
                var result = new List<GridColumn>();
                CollectColumns(Bands, result);
                return result;
            }
        }

        private static void CollectColumns(GridBandCollection collection, List<GridColumn> result)
        {
            foreach (GridBand band in collection)
            {
                if (!band.Visible) continue;
                if (band.HasChildren) CollectColumns(band.Children, result);
                result.AddRange(band.Columns.Cast<GridColumn>().Where(c => c.Visible));
            }
        }

        public override void PopulateColumns()
        {
            base.PopulateColumns();
            if (Bands.Count == 0) Bands.AddBand(string.Empty);
            var band = Bands[0];
            foreach (BandedGridColumn column in Columns) band.Columns.Add(column);
        }

        internal protected override void OnColumnRemoved(GridColumn column)
        {
            base.OnColumnRemoved(column);
            var banded = column as BandedGridColumn;
            if (banded != null && banded.OwnerBand != null) banded.OwnerBand.Columns.Remove(banded);
        }

        protected internal virtual void RaiseCustomDrawBandHeader(BandHeaderCustomDrawEventArgs e) { CustomDrawBandHeader?.Invoke(this, e); }
    }
}
