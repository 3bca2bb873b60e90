// Stands in for DevExpress.XtraEditors.Repository.RepositoryItemCollection.
using System.Collections.Generic;

namespace DevExpress.XtraEditors.Repository
{
    public partial class RepositoryItemCollection : List<RepositoryItem>
    {
        public void AddRange(RepositoryItem[] items) { base.AddRange(items); }
    }
}
