using System;
using System.Data;
using DevExpress.XtraPrinting;
using DevExpress.XtraTab;
using Ixvonex.Reports.BaseReportControl;
using Ixvonex.Reports.BaseReportControl.CommonTabs;

namespace SyraRix.Reports.EquipmentAccounting.Tabs
{
    /// <summary>
    /// The tab of the equipment report: the rows for the chosen settings in one grid.
    /// </summary>
    class MainTab : XtraTabPage
    {
        public MainTab(ReportInfo info, DataTable data)
        {
            Text = info.ReportDates.From == DateTime.MinValue
                ? String.Format("Учет оборудования на {0:d}", info.ReportDates.To)
                : String.Format("Учет оборудования {0:d} - {1:d}", info.ReportDates.From, info.ReportDates.To);
            MainControl = new MainControl(data);
            Controls.Add(MainControl);
        }

        public MainControl MainControl { get; private set; }

        public void ExportToXls(string path, ExportToType exportType)
        {
            MainControl.Export(path, exportType);
        }
    }
}
