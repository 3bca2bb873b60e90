// Stands in for DevExpress.XtraGrid.StyleFormatCondition: an appearance given to the rows that fit a criteria expression.
using System;
using System.Data;
using System.Globalization;
using System.Text.RegularExpressions;
using DevExpress.Utils;

namespace DevExpress.XtraGrid
{
    public partial class StyleFormatCondition
    {
        public FormatConditionEnum Condition { get; set; }
        public string Expression { get; set; }
        public bool ApplyToRow { get; set; }
        public AppearanceObject Appearance { get; } = new AppearanceObject();

        /// <summary> Whether the row fits the expression, read as a System.Data filter ("[F] != ?" is "IS NOT NULL", #dates# in the invariant culture) </summary>
        public bool Fits(DataRow row)
        {
            if (Condition != FormatConditionEnum.Expression || string.IsNullOrEmpty(Expression) || row == null) return false;
            string filter = Regex.Replace(Expression, @"(\[[^\]]+\])\s*!=\s*\?", "$1 IS NOT NULL");
            filter = Regex.Replace(filter, "#([^#]+)#", m => "#" + DateTime.Parse(m.Groups[1].Value, CultureInfo.InvariantCulture).ToString("MM/dd/yyyy HH:mm:ss", CultureInfo.InvariantCulture) + "#");
            filter = filter.Replace("!=", "<>");
            DataTable copy = row.Table.Clone();
            copy.ImportRow(row);
            return copy.Select(filter).Length > 0;
        }
    }
}
