// Stands in for DevExpress.XtraEditors.Controls.LookUpColumnInfoCollection.
using System.Collections.Generic;

namespace DevExpress.XtraEditors.Controls
{
    public partial class LookUpColumnInfoCollection : List<LookUpColumnInfo>
    {
        public void AddRange(LookUpColumnInfo[] columns) { base.AddRange(columns); }
    }
}
