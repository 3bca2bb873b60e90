/*
 * Plain enumerations naming tab kinds, activity kinds, user levels and row edit states.
 */
namespace SyraRix.Reports.BudgetManagement.Utility
{
    public enum TabType
    {
        PlanOrFact,
        BudgetCreation,
        MACO
    }

    public enum ActivityType
    {
        Contract,
        Pricing,
        Activity,
        M3,
        M4
    }

    /// <summary>
    /// Each value equals the digit in its level name, and 1 has no name.
    /// </summary>
    public enum UserLevelType
    {
        Unknown = 0,
        M2 = 2,
        M3 = 3,
        M4 = 4,
        M5 = 5
    }

    public enum RowStatus
    {
        New,
        Unchanged,
        Updated,
        Deleted
    }
}
