namespace SyraRix.Reports.ContractMgmt
{
    /// <summary>
    /// Defines operation row availability constants
    /// </summary>
    public enum AccessLevelType
    {
        Unknown = -1,
        ReadOnly = 0,
        ReadWrite = 2
    }
}
