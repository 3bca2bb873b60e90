/*
 * Holds access levels as fixed integers, where 1 and 3 have no name.
 */
namespace SyraRix.Reports.MPTemplates
{
    public enum AccessLevelType
    {
        Unknown = -1,
        ReadOnly = 0,
        ReadWrite = 2,
        Approve = 4
    }
}
