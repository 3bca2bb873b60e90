/*
 * Adds a ToBool extension on object that passes cell values straight to ConvertEx.ToBool.
 */
using Ixvonex.Reports.BaseReportControl.Utility;

namespace SyraRix.Reports.SmashTargetReport.Utility
{
    /// <summary>
    /// Conversions of cell values.
    /// </summary>
    internal static class ObjectExtensions
    {
        internal static bool ToBool(this object value)
        {
            return ConvertEx.ToBool(value);
        }
    }
}
