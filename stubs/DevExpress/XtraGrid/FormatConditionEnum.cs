// Stands in for DevExpress.XtraGrid.FormatConditionEnum: the kind of test of a style format condition.
namespace DevExpress.XtraGrid
{
    public enum FormatConditionEnum
    {
        None,
        Expression
    }
}
