// Stands in for DevExpress.XtraPivotGrid.PivotAreaChangingEventArgs: a field about to move; Allow = false keeps it.
namespace DevExpress.XtraPivotGrid
{
    public partial class PivotAreaChangingEventArgs : PivotFieldEventArgs
    {
        public PivotAreaChangingEventArgs(PivotGridField field, PivotArea newArea) : base(field) { NewArea = newArea; Allow = true; }

        public PivotArea NewArea { get; private set; }
        public bool Allow { get; set; }
    }
}
