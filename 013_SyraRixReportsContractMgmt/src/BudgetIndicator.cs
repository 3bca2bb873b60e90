/*
 * Enumerates budget indicators, with Unknown as the zero default value.
 */
namespace SyraRix.Reports.ContractMgmt
{
    public enum BudgetIndicator
    {
        Unknown = 0,

        TotalInvestments,

        TargetV
    }
}
