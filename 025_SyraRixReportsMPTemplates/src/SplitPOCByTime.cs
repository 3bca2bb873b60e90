/*
 * Time split choices, where Monthly is zero and therefore the default.
 */
namespace SyraRix.Reports.MPTemplates
{
    public enum SplitPOCByTime
    {
        Monthly = 0,
        Weekly = 1
    }
}
