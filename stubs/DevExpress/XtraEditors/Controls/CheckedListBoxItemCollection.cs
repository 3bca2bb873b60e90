// Stands in for DevExpress.XtraEditors.Controls.CheckedListBoxItemCollection: the items of a checked list.
using System.Collections.ObjectModel;

namespace DevExpress.XtraEditors.Controls
{
    public partial class CheckedListBoxItemCollection : Collection<CheckedListBoxItem>
    {
    }
}
