using System.Collections.Generic;
using System.Data;
using System.Windows.Forms;
using DevExpress.XtraEditors;
using DevExpress.XtraGrid;
using DevExpress.XtraGrid.Views.Grid;
using DevExpress.XtraTab;
using SyraRix.Reports.SmashTargetReport.DataProvider;
using SyraRix.Reports.SmashTargetReport.Properties;

namespace SyraRix.Reports.SmashTargetReport
{
    /// <summary>
    /// The SMASH target report of the chosen periods and M3s in a grid.
    /// </summary>
    public class SmashReportControl : XtraUserControl
    {
        public SmashReportControl(int periodStart, int periodEnd, IEnumerable<int> m3List)
        {
            Grid = new GridControl { Dock = DockStyle.Fill };
            var view = new GridView(Grid);
            Grid.MainView = view;
            Grid.DataSource = DataAccessProvider.GetReport(periodStart, periodEnd, m3List);
            view.PopulateColumns();

            var tabs = new XtraTabControl { Dock = DockStyle.Fill };
            var page = new XtraTabPage { Text = Resources.TabCaption_Tab1 };
            page.Controls.Add(Grid);
            tabs.TabPages.Add(page);
            Controls.Add(tabs);
        }

        public GridControl Grid { get; private set; }

        public DataTable Report
        {
            get { return (DataTable)Grid.DataSource; }
        }
    }
}
