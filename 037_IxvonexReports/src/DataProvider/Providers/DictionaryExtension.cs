/*
 * Returns the stored string equal to val, adding val on first sight, so equal values from many
 * rows share one instance.
 */
using System;
using System.Collections.Generic;
using System.Linq;

namespace Ixvonex.Reports.DataProvider.Providers
{
    internal static class DictionaryExtension
    {
        public static string AddStringValue(this Dictionary<string, string> d, string val)
        {
            if (!d.Keys.Contains(val))
                d.Add(val, val);

            return d[val];
        }
    }
}
