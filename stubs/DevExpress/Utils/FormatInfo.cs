// Stands in for DevExpress.Utils.FormatInfo: turns a value into display text by its format string.
using System;

namespace DevExpress.Utils
{
    public partial class FormatInfo
    {
        [DevExpress.Utils.Serializing.XtraSerializableProperty] public FormatType FormatType { get; set; }
        [DevExpress.Utils.Serializing.XtraSerializableProperty] public string FormatString { get; set; } = string.Empty;

        public string GetDisplayText(object value)
        {
            if (value == null || value == DBNull.Value) return string.Empty;
            if (FormatType == FormatType.None || string.IsNullOrEmpty(FormatString)) return Convert.ToString(value);
            return FormatString.Contains("{") ? string.Format(FormatString, value) : string.Format("{0:" + FormatString + "}", value);
        }

        public void Assign(FormatInfo source)
        {
            FormatType = source.FormatType; FormatString = source.FormatString;
        }
    }
}
