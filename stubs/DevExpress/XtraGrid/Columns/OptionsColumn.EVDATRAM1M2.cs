// Stands in for DevExpress.XtraGrid.Columns.OptionsColumn: cell merging of one column.
using DevExpress.Utils;
using DevExpress.Utils.Serializing;

namespace DevExpress.XtraGrid.Columns
{
    public partial class OptionsColumn
    {
        [XtraSerializableProperty] public DefaultBoolean AllowMerge { get; set; } = DefaultBoolean.Default;
    }
}
