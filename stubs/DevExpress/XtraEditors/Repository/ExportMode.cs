// Stands in for DevExpress.XtraEditors.Repository.ExportMode: whether an editor's cells export their value or display text.
namespace DevExpress.XtraEditors.Repository
{
    public enum ExportMode
    {
        Default,
        Value,
        DisplayText
    }
}
