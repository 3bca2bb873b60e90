using System.Data;
using System.IO;
using System.Windows.Forms;
using DevExpress.XtraEditors;
using DevExpress.XtraGrid;
using DevExpress.XtraGrid.Views.Grid;

namespace Ixvonex.Reports.BaseReportControl.CommonTabs
{
    /// <summary>
    /// A report tab's grid. Its layout is kept between loads, so a reloaded report keeps the user's
    /// arrangement.
    /// </summary>
    class MainControl : XtraUserControl
    {
        private static byte[] _savedLayout;

        private GridControl gridControl;
        private GridView gridView;

        public MainControl(DataTable data)
        {
            InitializeComponent();
            gridControl.DataSource = data;
        }

        public GridControl Grid
        {
            get { return gridControl; }
        }

        public void SaveLayout()
        {
            using (var stream = new MemoryStream())
            {
                gridView.SaveLayoutToStream(stream);
                _savedLayout = stream.ToArray();
            }
        }

        public void RestoreLayout()
        {
            if (_savedLayout == null)
                return;

            using (var stream = new MemoryStream(_savedLayout))
            {
                gridView.RestoreLayoutFromStream(stream);
            }
        }

        private void InitializeComponent()
        {
            gridControl = new GridControl();
            gridView = new GridView(gridControl);
            gridControl.MainView = gridView;
            gridControl.Dock = DockStyle.Fill;
            Controls.Add(gridControl);
            Dock = DockStyle.Fill;
        }
    }
}
