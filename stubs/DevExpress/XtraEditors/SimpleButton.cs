// Stands in for DevExpress.XtraEditors.SimpleButton, built on Button.
using System.Windows.Forms;

namespace DevExpress.XtraEditors
{
    public partial class SimpleButton : Button
    {
    }
}
