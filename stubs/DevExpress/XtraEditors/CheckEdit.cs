// Stands in for DevExpress.XtraEditors.CheckEdit, built on CheckBox; Text is its caption.
using System.Windows.Forms;

namespace DevExpress.XtraEditors
{
    public partial class CheckEdit : CheckBox
    {
    }
}
