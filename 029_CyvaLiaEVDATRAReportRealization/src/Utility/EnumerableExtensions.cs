using System.Collections.Generic;

namespace CyvaLia.EVDATRAReportRealization.Utility
{
    /// <summary>
    /// Turns value lists into the comma separated strings that the procedures take.
    /// </summary>
    internal static class EnumerableExtensions
    {
        internal static string ToString(this IEnumerable<int> values, string separator)
        {
            return string.Join(separator, values);
        }
    }
}
