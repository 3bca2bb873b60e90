// Stands in for DevExpress.XtraGrid.Views.BandedGrid.BandedGridColumnCollection: the columns of a banded view.
using DevExpress.XtraGrid.Columns;

namespace DevExpress.XtraGrid.Views.BandedGrid
{
    public partial class BandedGridColumnCollection : GridColumnCollection
    {
        public BandedGridColumnCollection(BandedGridView view) : base(view) { }

        public new BandedGridColumn this[int index] { get { return (BandedGridColumn)base[index]; } }
        public new BandedGridColumn this[string fieldName] { get { return (BandedGridColumn)base[fieldName]; } }

        protected internal override GridColumn CreateColumn() { return new BandedGridColumn(); }

        public void AddRange(BandedGridColumn[] columns)
        {
            foreach (var column in columns) Add(column);
        }
    }
}
