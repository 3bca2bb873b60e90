// Stands in for DevExpress.XtraEditors.PanelControl, built on Panel.
using System.Windows.Forms;

namespace DevExpress.XtraEditors
{
    public partial class PanelControl : Panel
    {
    }
}
