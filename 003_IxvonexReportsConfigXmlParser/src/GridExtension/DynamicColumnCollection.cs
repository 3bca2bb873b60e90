using DevExpress.XtraGrid.Columns;
using DevExpress.XtraGrid.Views.BandedGrid;

namespace Ixvonex.Reports.ConfigXmlParser.GridExtension
{
    /// <summary>
    /// Column collection whose columns are always created as DynamicColumn, so columns restored from
    /// a layout carry the template properties.
    /// </summary>
    public class DynamicColumnCollection : BandedGridColumnCollection
    {
        public DynamicColumnCollection(BandedGridView view)
            : base(view)
        {
        }

        protected override GridColumn CreateColumn()
        {
            return new DynamicColumn();
        }
    }
}
