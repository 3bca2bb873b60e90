/*
 * Two tab kinds numbered implicitly, where Common is 0 and therefore the default.
 */
namespace SyraRix.Reports.MPTemplates
{
    public enum TemplateDetailsTabType
    {
        Common,
        Goals
    }
}
