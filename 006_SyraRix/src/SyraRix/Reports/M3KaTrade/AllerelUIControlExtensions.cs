/*
 * Exports every tab of an AllerelUIControl for one staff member into one file. Each tab's
 * parameter set is copied with @ExportMode and @Staff_ID replaced, and all tabs are reloaded with
 * those sets through UpdateSheets. Each tab's printable link is then added to one CompositeLink,
 * whose printing system writes a single PDF, XLSX or XLS file. The reload has to come before
 * PrepareCompositeLink so that the links print the per-person data.
 */
using System.Collections.Generic;
using System.Linq;
using CyvaLia;
using DevExpress.XtraPrinting;
using DevExpress.XtraPrintingLinks;
using Ixvonex.Reports.BaseReportControl;
using Ixvonex.Reports.BaseReportControl.CommonFunctionality;

namespace SyraRix.Reports.M3KaTrade
{
    /// <summary>
    /// Export of the report for one person, as ReportExporter runs it.
    /// </summary>
    public static class AllerelUIControlExtensions
    {
        /// <summary>
        /// Reloads every report tab for one M1 (ModeMerch) or M2 (ModeSupervisor) through the @ExportMode and @Staff_ID
        /// parameters and writes all tabs into one file.
        /// </summary>
        public static void ExportReportWithMode(this AllerelUIControl control, string fileName, ExportToType type, ExportModeEnum mode, int staffId)
        {
            var sheets = control.TabControl.TabPages.OfType<BaseTab>().ToList();
            var settings = new List<SheetParamCollection>();
            foreach (BaseTab sheet in sheets)
            {
                var sheetSettings = new SheetParamCollection { TabId = sheet.SheetSettings.TabId, TableDataType = sheet.SheetSettings.TableDataType, MainHeader = sheet.SheetSettings.MainHeader };
                // Any @ExportMode and @Staff_ID entries already present are filtered out, so each
                // name occurs once even when the export runs repeatedly on the same control.
                sheetSettings.AddRange(sheet.SheetSettings.Where(p => p.SqlParamName != "@ExportMode" && p.SqlParamName != "@Staff_ID"));
                sheetSettings.Add(new SheetParam { SqlParamName = "@ExportMode", Value = (int)mode });
                sheetSettings.Add(new SheetParam { SqlParamName = "@Staff_ID", Value = staffId });
                settings.Add(sheetSettings);
            }
            control.UpdateSheets(settings);

            var link = new CompositeLink(new PrintingSystem());
            foreach (BaseTab sheet in sheets)
            {
                link.Links.Add(sheet.PrepareCompositeLink(type));
            }
            link.CreateDocument();
            switch (type)
            {
                case ExportToType.Pdf:
                    link.PrintingSystem.ExportToPdf(fileName);
                    break;
                case ExportToType.Xlsx:
                    link.PrintingSystem.ExportToXlsx(fileName);
                    break;
                // Every type other than Pdf or Xlsx falls back to the XLS format.
                default:
                    link.PrintingSystem.ExportToXls(fileName);
                    break;
            }
        }
    }
}
