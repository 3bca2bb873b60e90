/*
 * User levels skip 1, so zero, the default value, maps to Unknown.
 */
namespace SyraRix.Reports.MPTemplates
{
    public enum UserLevelType
    {
        Unknown = 0, 
        M2 = 2, 
        M3 = 3, 
        M4 = 4, 
        M5 = 5
    }
}
