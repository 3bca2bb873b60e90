/*
 * Loads the stockturn analysis report through a data adapter instead of a hand-written reader
 * loop. GetReportData puts the date range, the merchandiser count and IDs, and a NULL supervisor
 * into a name-to-value dictionary. It then gets an adapter for ScriptProvider.StockturnAnalysis
 * from ExecuteAdapterCommand, registers GetMapping on it and fills the typed dataset's table named
 * by ReportName. Out-of-memory failures dispose the dataset and rethrow, and other system errors
 * are wrapped in a report message.
 */
namespace Ixvonex.Reports.DataProvider.Providers
{
  using System;
  using System.Collections.Generic;
  using System.Data.Common;
  using System.Data.SqlClient;
  using System.Linq;
  using Entities;
  using Ixvonex.Reports.Common;
  using Localization;
  using Ixvonex.Reports.ModelDataProvider.Entities;

    /// <summary>
    /// Represents the Stockturn Analysis report data provider class.
    /// </summary>
    public class StockturnAnalysisDataProvider : DataProviderBase
    {
        public override string ReportName
        {
            get
            {
                return "StockturnAnalysis";
            }
        }

        /// <summary>
        /// Gets the Stockturn Analysis report data.
        /// </summary>
        /// <param name="startDate">The lower date limit.</param>
        /// <param name="endDate">The upper date limit.</param>
        /// <param name="merchList">The merchandisers list.</param>
        /// <returns>The Stockturn Analysis report data table.</returns>
        public StockturnAnalysisDataSet.StockturnAnalysisDataTable GetReportData(DateTime startDate, DateTime endDate, List<Merchandiser> merchList)
        {
            var dt = new StockturnAnalysisDataSet();
            try
            {
              var paramCollection = new Dictionary<string, object>();
              paramCollection.Add("@lowerDate", startDate);
              paramCollection.Add("@upperDate", endDate);
              // Dictionary.Add rejects a repeated key, so each parameter name appears once. A null
              // merchList throws here and is wrapped as a report error.
              paramCollection.Add("@merchandisersCnt", merchList.Count);
              paramCollection.Add("@merchandisersIDs", GetMerchandiserIDs(merchList));
              // DBNull.Value stands for SQL NULL, so no supervisor narrows the result.
              paramCollection.Add("@supervisorId", DBNull.Value);
              SqlDataAdapter adapter = ExecuteAdapterCommand(ScriptProvider.StockturnAnalysis, paramCollection);
              // The mapping must be registered before Fill. Its SourceTable equals the table name
              // passed to Fill, which is what makes the adapter apply it and rename source columns
              // to the dataset's column names.
              adapter.TableMappings.Add(GetMapping());
              adapter.Fill(dt, this.ReportName);

            }
            catch (OutOfMemoryException)
            {
                dt.Dispose();
                throw;
            }
            catch (SystemException ex)
            {
                throw new SystemException(string.Format(Resource.ReportBuildingError, this.ReportName, ex.Message));
            }

            return dt.StockturnAnalysis;
        }

        /// <summary>
        /// Maps the predefined members plus the date, route, sales and debt columns from source
        /// names to dataset names; both table names are ReportName so the adapter pairs the mapping
        /// with Fill(dt, ReportName).
        /// </summary>
        protected override DataTableMapping GetMapping()
        {
            DataTableMapping mapping = new DataTableMapping();
            mapping.SourceTable = this.ReportName;
            mapping.DataSetTable = this.ReportName;
            mapping.ColumnMappings.AddRange(
                new DataColumnMapping[]
                    {
                        OL_id, OL_Code, OLtype_name, OLSubTypeName, OLName, OLDeliveryAddress,
                        OLTradingName, OLAddress, OutletsSatus, Supervisor_name, MerchName
                    });
            mapping.ColumnMappings.Add("Date", "DateColumn");
            mapping.ColumnMappings.Add("RouteName", "RouteNameColumn");
            mapping.ColumnMappings.Add("SalesInCount", "SalesInCountColumn");
            mapping.ColumnMappings.Add("SalesInMoney", "SalesInMoneyColumn");
            mapping.ColumnMappings.Add("DebtInCount", "DebtInCountColumn");
            mapping.ColumnMappings.Add("DebtInMoney", "DebtInMoneyColumn");
            mapping.ColumnMappings.Add("SaleAmount", "SaleAmountColumn");
            mapping.ColumnMappings.Add("DebtAmount", "DebtAmountColumn");
            mapping.ColumnMappings.Add("DebtType_Name", "DebtTypeNameColumn");
            return mapping;
        }
    }
}
