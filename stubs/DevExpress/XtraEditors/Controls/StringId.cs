// Stands in for DevExpress.XtraEditors.Controls.StringId: ids of the editors' built-in captions.
namespace DevExpress.XtraEditors.Controls
{
    public enum StringId { None, OK, Cancel, Yes, No, CaptionError, DateEditToday, DateEditClear }
}
