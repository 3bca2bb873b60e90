// Stands in for DevExpress.XtraEditors.Controls.BorderStyles: the border kinds of an editor or bar item.
namespace DevExpress.XtraEditors.Controls
{
    public enum BorderStyles
    {
        Default,
        NoBorder
    }
}
