// Stands in for DevExpress.XtraEditors.LabelControl, built on Label.
using System.Windows.Forms;

namespace DevExpress.XtraEditors
{
    public partial class LabelControl : Label
    {
        public LabelControl() { AutoSize = true; }
    }
}
