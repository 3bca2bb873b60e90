/*
 * Fact calculation kinds start at 1, so a default of zero matches no name.
 */
namespace SyraRix.Reports.MPTemplates
{
    public enum FactCalcType
    {
        FactSales = 1,
        FactRemainder = 2
    }
}
