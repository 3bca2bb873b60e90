// Stands in for DevExpress.XtraGrid.Views.BandedGrid.OptionsBand.
namespace DevExpress.XtraGrid.Views.BandedGrid
{
    public partial class OptionsBand
    {
        public bool AllowMove { get; set; } = true;
        public bool AllowSize { get; set; } = true;
        public bool ShowCaption { get; set; } = true;

        public void Assign(OptionsBand source)
        {
            AllowMove = source.AllowMove; AllowSize = source.AllowSize; ShowCaption = source.ShowCaption;
        }
    }
}
