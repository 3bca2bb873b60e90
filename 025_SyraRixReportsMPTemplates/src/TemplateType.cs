/*
 * Template kinds are numbered 1 to 4, and Unknown is the zero default.
 */
namespace SyraRix.Reports.MPTemplates
{
    public enum TemplateType
    {
        Unknown = 0,
        PriceActivities = 1,
        TMActivities = 2,
        ThrM3Activities = 3,
        ThrM4Activities = 4
    }
}
