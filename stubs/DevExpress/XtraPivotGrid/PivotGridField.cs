// Stands in for DevExpress.XtraPivotGrid.PivotGridField: a bound column placed in a pivot area, with its summary type.
using DevExpress.Data.PivotGrid;

namespace DevExpress.XtraPivotGrid
{
    public partial class PivotGridField
    {
        private PivotArea area;

        public PivotGridField() { }
        public PivotGridField(string fieldName, PivotArea area) { FieldName = fieldName; this.area = area; }

        public string FieldName { get; set; }
        public string Caption { get; set; }
        public PivotSummaryType SummaryType { get; set; } = PivotSummaryType.Sum;
        internal PivotGridControl PivotGrid { get; set; }

        /// <summary>Moving a field of a grid raises the grid's FieldAreaChanging and FieldAreaChanged.</summary>
        public PivotArea Area
        {
            get { return area; }
            set
            {
                if (area == value) return;
                if (PivotGrid != null && !PivotGrid.RaiseFieldAreaChanging(this, value)) return;
                area = value;
                PivotGrid?.RaiseFieldAreaChanged(this);
            }
        }

        internal void RestoreArea(PivotArea value) { area = value; }

        public override string ToString() { return string.IsNullOrEmpty(Caption) ? FieldName : Caption; }
    }
}
