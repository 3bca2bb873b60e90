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
            if (exportType == ExportToType.Xlsx)
                MainControl.Grid.ExportToXlsx(path);
            else if (exportType == ExportToType.Xls)
                MainControl.Grid.ExportToXls(path);
            else
                ExportThroughLink(path, exportType);
        }

        // The other formats go through a link of the grid, whose printing system writes each of them.
        private void ExportThroughLink(string path, ExportToType exportType)
        {
            var link = new PrintableComponentLink(new PrintingSystem()) { Component = MainControl.Grid };
            link.CreateDocument();
            switch (exportType)
            {
                case ExportToType.Rtf: link.PrintingSystem.ExportToRtf(path); break;
                case ExportToType.Html: link.PrintingSystem.ExportToHtml(path); break;
                case ExportToType.Mht: link.PrintingSystem.ExportToMht(path); break;
                case ExportToType.Csv: link.PrintingSystem.ExportToCsv(path); break;
                case ExportToType.Pdf: link.PrintingSystem.ExportToPdf(path); break;
                case ExportToType.Bmp: link.PrintingSystem.ExportToImage(path); break;
                default: link.PrintingSystem.ExportToText(path); break;
            }
        }
    }
}
