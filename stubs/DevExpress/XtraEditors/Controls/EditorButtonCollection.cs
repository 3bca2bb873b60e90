// Stands in for DevExpress.XtraEditors.Controls.EditorButtonCollection.
using System.Collections.Generic;

namespace DevExpress.XtraEditors.Controls
{
    public partial class EditorButtonCollection : List<EditorButton>
    {
        public void AddRange(EditorButton[] buttons) { base.AddRange(buttons); }
    }
}
