/*
 * Produces a copy of a DataTable that holds only the rows matching a grid view's active filter.
 * The filter string is first rewritten by NormalizeFilter for DataTable.Select. It splits
 * recursively on top-level " Or " and " And " through SplitTopLevel and unwraps whole
 * parenthesised groups found by IsWrapped. It then rewrites "In" lists and plain conditions by
 * trimming parentheses and trailing 'm'/'L' characters. FindMinMaxDecimal separately widens
 * running minimum and maximum values over a decimal column.
 */
namespace CyvaLia.RPTCAnalysis.Utility
{
    using System;
    using System.Linq;
    using System.Data;
    using DevExpress.XtraBars;
    using DevExpress.XtraGrid.Views.Grid;

    class Functions
    {
        /// <summary>
        /// Returns null if either argument is null. Returns a full copy when there is no filter or
        /// every row matches. Otherwise it returns a schema-only clone filled with the matching
        /// rows' values, so 10 rows with 3 matches give a 3-row table.
        /// </summary>
        internal static DataTable GetFilteredDataTable(DataTable sourceTable, GridView view)
        {
            DataTable retTable = null;
            if (sourceTable != null && view != null)
            {
                if (!String.IsNullOrEmpty(view.ActiveFilterString))
                {
                    string filter = NormalizeFilter(view.ActiveFilterString);
                    var filteredRows = sourceTable.Select(filter);
                    if (sourceTable.Rows.Count == filteredRows.Count())
                    {
                        retTable = sourceTable.Copy();
                    }
                    else
                    {
                        retTable = sourceTable.Clone();
                        foreach (var row in filteredRows)
                        {
                            // Rows can't be shared between tables, so the values are added as a
                            // new row.
                            retTable.Rows.Add(row.ItemArray);
                        }
                    }
                }
                else
                    retTable = sourceTable.Copy();
            }
            return retTable;
        }

        /// <summary>
        /// Splits on top-level " Or " first, then on top-level " And ", and rewrites each part,
        /// treating a part in parentheses as a whole filter, a part with " In " as a value list
        /// and any other part as an Or group.
        /// </summary>
        private static string NormalizeFilter(string sourceFilter)
        {
            string tagetFilter = String.Empty;
            if (IsWrapped(sourceFilter))
                return "(" + NormalizeFilter(sourceFilter.Substring(1, sourceFilter.Length - 2)) + ")";
            var orParts = SplitTopLevel(sourceFilter, " Or ");
            if (orParts.Length > 1)
                return String.Join(" Or ", orParts.Select(NormalizeFilter).ToArray());
            var filterparts = SplitTopLevel(sourceFilter, " And ");
            bool isFirst = true;
            string filterpart;
            foreach (var filterppart in filterparts)
            {
                filterpart = String.Empty;
                if (IsWrapped(filterppart))
                {
                    filterpart = NormalizeFilter(filterppart);
                }
                else if (filterppart.Contains(" In "))
                {
                    filterpart = NormalizeFilterPart_IN(filterppart);
                }
                else
                {
                    filterpart = NormalizeFilterPart_OR(filterppart);
                }
                if (isFirst)
                {
                    isFirst = false;
                }
                else
                {
                    tagetFilter += " And ";
                }
                tagetFilter += filterpart;
            }
            return tagetFilter;
        }

        /// <summary>
        /// Scans character by character, tracking quote state and parenthesis depth. The separator
        /// counts only outside quotes at depth 0. For example, "[A] = 'x Or y' Or [B] = 1" yields
        /// two parts, not three. Empty parts are dropped.
        /// </summary>
        private static string[] SplitTopLevel(string text, string separator)
        {
            var parts = new System.Collections.Generic.List<string>();
            int depth = 0, start = 0;
            bool inQuote = false;
            for (int i = 0; i < text.Length; i++)
            {
                char c = text[i];
                if (c == '\'') inQuote = !inQuote;
                else if (!inQuote && c == '(') depth++;
                else if (!inQuote && c == ')') depth--;
                else if (!inQuote && depth == 0 && String.CompareOrdinal(text, i, separator, 0, separator.Length) == 0)
                {
                    parts.Add(text.Substring(start, i - start));
                    start = i + separator.Length;
                    // Makes the loop resume just past the separator, because the loop's own
                    // increment adds one.
                    i = start - 1;
                }
            }
            parts.Add(text.Substring(start));
            return parts.Where(p => p.Length > 0).ToArray();
        }

        /// <summary>
        /// True only when the opening parenthesis at index 0 closes at the last character. "(a) And
        /// (b)" starts and ends with parentheses, but its depth returns to 0 at index 2, so it
        /// gives false.
        /// </summary>
        private static bool IsWrapped(string text)
        {
            if (!text.StartsWith("(") || !text.EndsWith(")"))
                return false;
            int depth = 0;
            bool inQuote = false;
            for (int i = 0; i < text.Length; i++)
            {
                char c = text[i];
                if (c == '\'') inQuote = !inQuote;
                else if (!inQuote && c == '(') depth++;
                else if (!inQuote && c == ')' && --depth == 0 && i < text.Length - 1) return false;
            }
            return true;
        }

        /// <summary>
        /// Splits on " In " into column and list, then splits the list on commas and cleans each
        /// value. "(1m" becomes "1" and " 2m)" becomes " 2". Any text without exactly two " In "
        /// pieces is returned unchanged.
        /// </summary>
        private static string NormalizeFilterPart_IN(string filterLogicalPart)
        {
            string tagetFilter = String.Empty;
            var filterppartparts = filterLogicalPart.Split(new string[] { " In " }, System.StringSplitOptions.RemoveEmptyEntries);
            if (filterppartparts.Length != 2)
            {
                tagetFilter = filterLogicalPart;
            }
            else
            {
                tagetFilter += filterppartparts[0];
                string val = filterppartparts[1];
                var vals = val.Split(new string[] { "," }, System.StringSplitOptions.RemoveEmptyEntries);
                bool isFirst = true;
                string vallist = string.Empty;
                string newval;
                foreach (var vall in vals)
                {
                    newval = vall;
                    newval = newval.TrimEnd(" ".ToCharArray());
                    // Only the first value carries "(" and only the last carries ")", so the list
                    // parentheses are removed here and added back once in the final format.
                    newval = newval.TrimStart("(".ToCharArray());
                    newval = newval.TrimEnd(")".ToCharArray());
                    // TrimEnd removes every trailing 'm' and then every trailing 'L' on the value.
                    newval = newval.TrimEnd("m".ToCharArray());
                    newval = newval.TrimEnd("L".ToCharArray());
                    if (isFirst)
                    {
                        isFirst = false;
                    }
                    else
                    {
                        vallist += ",";
                    }
                    vallist += newval;
                }
                tagetFilter = string.Format("{0}{1}({2})", tagetFilter, " In ", vallist);
            }
            return tagetFilter;
        }

        /// <summary>
        /// Applies the same per-value trimming to each " Or " piece and wraps the joined result in
        /// one pair of parentheses. "[A] = 1m" thus becomes "([A] = 1)".
        /// </summary>
        private static string NormalizeFilterPart_OR(string filterLogicalPart)
        {
            string tagetFilter = String.Empty;
            var filterppartparts = filterLogicalPart.Split(new string[] { " Or " }, System.StringSplitOptions.RemoveEmptyEntries);
            bool isFirst = true;
            string vall;
            foreach (var filterpart in filterppartparts)
            {
                vall = filterpart;
                vall = vall.TrimEnd(" ".ToCharArray());
                vall = vall.TrimStart("(".ToCharArray());
                vall = vall.TrimEnd(")".ToCharArray());
                vall = vall.TrimEnd("m".ToCharArray());
                vall = vall.TrimEnd("L".ToCharArray());
                if (isFirst)
                {
                    isFirst = false;
                }
                else
                {
                    tagetFilter += " Or ";
                }
                tagetFilter += vall;
            }
            return String.Format("({0})", tagetFilter);
        }

        /// <summary>
        /// Only widens the bounds passed in. maxVal is replaced only by a larger table maximum, and
        /// minVal only by a smaller table minimum, or when the bound is still null. Null cells are
        /// ignored. A table with no values leaves both bounds unchanged, because Max and Min of an
        /// empty nullable sequence return null. A null table resets both to null.
        /// </summary>
        internal static void FindMinMaxDecimal(DataTable newSource, ref decimal? maxVal, ref decimal? minVal, string fieldName)
        {
            if (newSource == null)
            {
                maxVal = minVal = minVal = null;
                return;
            }
            System.Data.EnumerableRowCollection<decimal?> diapozon = newSource.AsEnumerable().Select(row => row.Field<decimal?>(fieldName));
            decimal? t = diapozon.Where(c => c.HasValue).Max();
            if (t.HasValue && (!maxVal.HasValue || t > maxVal))
                maxVal = t;
            t = diapozon.Where(c => c.HasValue).Min();
            if (t.HasValue && (!minVal.HasValue || t < minVal))
                minVal = t;
        }
    }
}
