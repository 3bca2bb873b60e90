using System;
using System.Data;
using System.Data.SqlClient;
using System.IO;
using Ixvonex.Reports.DataAccess;
using NPOI.SS.UserModel;
using NPOI.XSSF.UserModel;

namespace SyraRix.Reports.EveryVisitInventory.DataAccess
{
    /// <summary>
    /// The report's stored procedures, and the export of the prepared report into its workbook.
    /// </summary>
    public static class DataProvider
    {
        private static DataTable _exportData;

        public static DataTable GetStaffTree()
        {
            return DataAccessLayer.ExecuteStoredProcedure("spDW_StaffTree").Tables[0];
        }

        public static DataTable GetReportData(ReportSettings settings)
        {
            return DataAccessLayer.ExecuteStoredProcedure("spDW_EVI_EveryVisitInventory",
                new SqlParameter("DateFrom", settings.DateFrom),
                new SqlParameter("DateTo", settings.DateTo),
                new SqlParameter("Staff", SyraRix.Reports.EquipmentAccounting.XmlHelper.GetXmlDescription(settings.StaffIds))).Tables[0];
        }

        /// <summary>Loads the report that ExportToFie writes next.</summary>
        public static void PrepareExport(ReportSettings settings)
        {
            _exportData = GetReportData(settings);
        }

        /// <summary>Writes the prepared report below the header row of the workbook's first sheet.</summary>
        public static void ExportToFie(string path)
        {
            IWorkbook workBook;
            using (var file = new FileStream(path, FileMode.Open, FileAccess.Read))
            {
                workBook = new XSSFWorkbook(file);
            }
            ISheet sheet = workBook.GetSheetAt(0);
            for (int i = 0; i < _exportData.Rows.Count; i++)
            {
                IRow row = sheet.CreateRow(i + 1);
                for (int j = 0; j < _exportData.Columns.Count; j++)
                {
                    object value = _exportData.Rows[i][j];
                    ICell cell = row.CreateCell(j);
                    if (value is DateTime)
                        cell.SetCellValue(((DateTime)value).ToString("dd.MM.yyyy"));
                    else if (value is bool)
                        cell.SetCellValue((bool)value);
                    else if (value != DBNull.Value)
                        cell.SetCellValue(value.ToString());
                }
            }
            using (var file = new FileStream(path, FileMode.Create, FileAccess.Write))
            {
                workBook.Write(file);
            }
        }
    }
}
