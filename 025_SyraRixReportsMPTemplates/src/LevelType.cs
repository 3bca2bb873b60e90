/*
 * Level values skip 1 and 2, and zero, the default, is Unknown.
 */
namespace SyraRix.Reports.MPTemplates
{
    public enum LevelType
    {
        Unknown = 0, 
        M3 = 3, 
        Region = 4, 
        Country = 5
    }
}
