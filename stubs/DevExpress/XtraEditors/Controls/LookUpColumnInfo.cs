// Stands in for DevExpress.XtraEditors.Controls.LookUpColumnInfo: a column of a LookUpEdit's drop-down.
using DevExpress.Utils;

namespace DevExpress.XtraEditors.Controls
{
    public partial class LookUpColumnInfo
    {
        public LookUpColumnInfo(string fieldName, string caption) : this(fieldName, caption, 20, FormatType.None, "", true, HorzAlignment.Default) { }

        /// <summary>
        /// formatType, formatString and alignment are ignored in this stub; DevExpress keeps them
        /// on the column.
        /// </summary>
        public LookUpColumnInfo(string fieldName, string caption, int width, FormatType formatType, string formatString, bool visible, HorzAlignment alignment)
        {
            FieldName = fieldName;
            Caption = caption;
            Width = width;
            Visible = visible;
        }

        public string FieldName { get; set; }
        public string Caption { get; set; }
        public int Width { get; set; }
        public bool Visible { get; set; }
    }
}
