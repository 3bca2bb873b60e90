/*
 * Split choices are numbered 0 to 4 in order, with ByRegion as zero and the default.
 */
namespace SyraRix.Reports.MPTemplates
{
    public enum SplitPOCByType
    {
        ByRegion = 0,
        ByDistrict = 1,
        ByM3 = 2,
        ByM2 = 3,
        ByPOC = 4
    }
}
