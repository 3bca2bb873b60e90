/*
 * Two visit-check modes, where ByLastVisit is 0 and therefore the default value.
 */
namespace SyraRix.Reports.MPTemplates
{
    public enum CheckByVisitsType
    {
        ByLastVisit,
        ByMonth
    }
}
