// Stands in for DevExpress.XtraGrid.Views.Grid.GridOptionsPrint: what a printed or exported grid holds.
namespace DevExpress.XtraGrid.Views.Grid
{
    public partial class GridOptionsPrint
    {
        public bool AutoWidth { get; set; } = true;
        public bool PrintHeader { get; set; } = true;
        public bool PrintBandHeader { get; set; } = true;
        public bool PrintFooter { get; set; } = true;
        public bool PrintGroupFooter { get; set; } = true;
        public bool UsePrintStyles { get; set; }
    }
}
