// Stands in for DevExpress.XtraGrid.GridSummaryItem: a summary (sum, count, ...) over a field.
using System;
using DevExpress.Data;
using DevExpress.Utils.Serializing;

namespace DevExpress.XtraGrid
{
    public partial class GridSummaryItem
    {
        [XtraSerializableProperty] public SummaryItemType SummaryType { get; set; } = SummaryItemType.None;
        [XtraSerializableProperty] public virtual string FieldName { get; set; } = string.Empty;
        [XtraSerializableProperty] public string DisplayFormat { get; set; } = string.Empty;
        public IFormatProvider Format { get; set; }
        public object SummaryValue { get; internal set; }
        public object Tag { get; set; }

        public string GetDisplayText(object value)
        {
            if (value == null) return string.Empty;
            return string.IsNullOrEmpty(DisplayFormat) ? Convert.ToString(value, Format) : string.Format(Format, DisplayFormat, value);
        }

        public void Assign(GridSummaryItem source)
        {
            SummaryType = source.SummaryType; FieldName = source.FieldName; DisplayFormat = source.DisplayFormat; Format = source.Format;
        }
    }
}
