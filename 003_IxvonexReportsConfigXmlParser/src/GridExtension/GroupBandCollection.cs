/*
 * Band collection whose CreateBand returns GroupBand, so bands it creates carry the grouping
 * properties.
 */
using DevExpress.XtraGrid.Views.BandedGrid;

namespace Ixvonex.Reports.ConfigXmlParser.GridExtension
{
    public class GroupBandCollection : GridBandCollection
    {
        public GroupBandCollection( BandedGridView view )
            : base( view, null )
        {
        }
        public override GridBand CreateBand()
        {
            return new GroupBand();
        }
    }
}
