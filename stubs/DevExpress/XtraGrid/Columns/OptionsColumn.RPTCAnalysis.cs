// Stands in for DevExpress.XtraGrid.Columns.OptionsColumn: grouping, moving and hiding of one column (kept, not enforced).
using DevExpress.Utils;

namespace DevExpress.XtraGrid.Columns
{
    public partial class OptionsColumn
    {
        public DefaultBoolean AllowGroup { get; set; } = DefaultBoolean.Default;
        public bool AllowMove { get; set; } = true;
        public bool AllowShowHide { get; set; } = true;
    }
}
