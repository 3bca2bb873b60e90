// Stands in for DevExpress.Data.PivotGrid.PivotSummaryType: how a pivot data field sums its cell's rows.
namespace DevExpress.Data.PivotGrid
{
    public enum PivotSummaryType { Count, Sum, Min, Max, Average, StdDev, StdDevp, Var, Varp, Custom }
}
