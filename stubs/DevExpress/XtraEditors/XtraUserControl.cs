// Stands in for DevExpress.XtraEditors.XtraUserControl, built on UserControl.
using System.Windows.Forms;

namespace DevExpress.XtraEditors
{
    public partial class XtraUserControl : UserControl
    {
    }
}
