// Stands in for DevExpress.XtraGrid.GridControl's Views (the views in use: the main view), UseEmbeddedNavigator (no navigator is shown) and DoubleClick on the rows.
using System.Collections.Generic;
using System.Windows.Forms;
using DevExpress.XtraGrid.Views.Base;

namespace DevExpress.XtraGrid
{
    public partial class GridControl
    {
        public bool UseEmbeddedNavigator { get; set; }

        public List<BaseView> Views
        {
            get { return MainView == null ? new List<BaseView>() : new List<BaseView> { MainView }; }
        }

        protected override void OnControlAdded(ControlEventArgs e)
        {
            base.OnControlAdded(e);
            if (e.Control is DataGridView)
                e.Control.DoubleClick += (s, a) => OnDoubleClick(a);
        }
    }
}
