/*
 * Joins a sequence's items into one string with a delimiter between them.
 */
using System.Collections.Generic;
using System.Linq;
using System.Text;

namespace Ixvonex.Reports.BaseReportControl.Helpers
{
    public static class EnumerableHelpers
    {
        public static string ToString<TSource>(this IEnumerable<TSource> source, string delimeter)
        {
            if (source.Count() == 0)
                return string.Empty;

            var res = new StringBuilder();

            foreach (var item in source)
            {
                res.AppendFormat("{0}{1}", item, delimeter);
            }

            // Each item is followed by the delimiter, so the trailing one is cut off. For example,
            // items a and b with ", " give "a, b".
            return res.ToString(0, res.Length - delimeter.Length);
        }
    }
}
