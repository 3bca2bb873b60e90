namespace Ixvonex.Reports.IPTRA
{
    /// <summary>
    /// What the user may change in the action plan of a period
    /// </summary>
    public enum AccessLevel
    {
        /// <summary>Read only: the period is closed or the user has no rights</summary>
        None = 0,
        /// <summary>Sets actions, reallocation outlets and responsible M2</summary>
        Supervisor = 1,
        /// <summary>Also sets the statuses of actions</summary>
        Manager = 2
    }
}
