namespace Ixvonex.Reports.Common.Enums
{
    /// <summary>
    /// Access level of the current user to a report's data; the values are stored and compared as
    /// numbers.
    /// </summary>
    public enum AccessLevelType
    {
        Unknown = -1,
        ReadOnly = 0,
        ReadWrite = 2,
        Approve = 4
    }
}
