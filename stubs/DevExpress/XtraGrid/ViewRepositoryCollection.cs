// Stands in for DevExpress.XtraGrid.ViewRepositoryCollection: the views a grid holds.
using System.Collections.Generic;
using DevExpress.XtraGrid.Views.Base;

namespace DevExpress.XtraGrid
{
    public partial class ViewRepositoryCollection : List<BaseView>
    {
        public void AddRange(BaseView[] views)
        {
            foreach (var view in views) if (!Contains(view)) Add(view);
        }
    }
}
