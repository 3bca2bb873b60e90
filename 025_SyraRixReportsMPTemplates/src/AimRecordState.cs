/*
 * Record states are numbered 0 to 4 in order, so Normal is the default.
 */
namespace SyraRix.Reports.MPTemplates
{
    public enum AimRecordState
    {
        Normal,
        Updated,
        Deleted,
        New,
        Unknown
    }
}
