/*
 * Enumerates user levels; Unknown is the zero default value.
 */
namespace SyraRix.Reports.ContractMgmt
{
    public enum UserLevelType
    {
        Unknown = 0,
        /// <summary>
        /// Explicitly 2, so M3, M4 and M5 become 3, 4 and 5.
        /// </summary>
        M2 = 2,
        M3,
        M4,
        M5
    }
}
