  using System;
  using System.Collections.Generic;
  using System.Data;
  using System.Data.Common;
  using System.Data.SqlClient;
  
  using Ixvonex.Reports.RPI.Common;
  using Ixvonex.Reports.RPI.DataProvider.Entities;
  using Ixvonex.Reports.RPI.Localization;
  
  namespace Ixvonex.Reports.RPI.DataProvider.Providers
  {
    /// <summary>
    /// Provides communication methods to operate with KPI report entities from application.
    /// </summary>
    internal class KPIDataProvider : DataProviderBase
    {
      /// <summary>
      /// Gets the name of the module.
      /// </summary>
      /// <value>The name of the module.</value>
      public override string ModuleName
      {
        // Used in error messages to name the module whose load or conversion failed.
        get { return "KPI"; }
      }
  
      /// <summary>
      /// Source table name passed to Fill and the dataset table name used as the key into
      /// TableMapping.
      /// </summary>
      protected DataTableMapping KPI = new DataTableMapping("DW_RPI_KPI", "KPI");
      protected DataColumnMapping KPITypeId = new DataColumnMapping("RPI_KPI_ID", "TypeIdColumn");
      protected DataColumnMapping KPITypeName = new DataColumnMapping("KPIName", "TypeNameColumn");
      /// <summary>
      /// Gets the data set object with KPI report data from database.
      /// </summary>
      /// <returns>Initialized Ixvonex.Reports.RPI.DataProvider.Entities.KPIDataSet with KPI data.</returns>
      /// <exception cref="SystemException">when any processing exception occured.</exception>
      public KPIDataSet GetData()
      {
        KPIDataSet dataSet = new KPIDataSet();
  
        try
        {
          SqlDataAdapter dataAdapter = new SqlDataAdapter();
          SqlCommand selectCommand = new SqlCommand(ScriptProvider.KPI, DatabaseConnection);
          // Thirty seconds for the stored procedure before the command fails.
          selectCommand.CommandTimeout = 30;
          selectCommand.CommandType = CommandType.StoredProcedure;
          dataAdapter.SelectCommand = selectCommand;
          // The mapping must be added before Fill so RPI_KPI_ID and KPIName land in TypeIdColumn
          // and TypeNameColumn.
          dataAdapter.TableMappings.Add(CopyOfTableMapping(KPI.DataSetTable));
          dataAdapter.Fill(dataSet, KPI.SourceTable);
        }
        catch (SystemException systemException)
        {
          // Only SystemException types are rewrapped; the new exception keeps the message text and
          // drops the inner exception and stack.
          throw new SystemException(String.Format(Resource.ReportBuildingError, ModuleName, systemException.Message));
        }
        finally
        {
          // Closes the shared connection whether the fill succeeded or failed.
          DatabaseConnection.Close();
        }
  
        return dataSet;
      }
      
      /// <summary>
      /// Gets the List of KPI data.
      /// </summary>
      /// <returns>List of Ixvonex.Reports.RPI.DataProvider.Entities.KPIEntity if the KPI table has rows.
      /// Null if the KPI table has no rows.</returns>
      public List<KPIEntity> GetList()
      {
        return GetFilledList(GetData().KPI.DefaultView);
      }
  
      /// <summary>
      /// Gets the list of KPI data.
      /// </summary>
      /// <param name="filterExpression">The filter expression.</param>
      /// <returns>List of Ixvonex.Reports.RPI.DataProvider.Entities.KPIEntity if the filtered KPI table has rows.
      /// Null if the filtered KPI table has no rows.</returns>
      public List<KPIEntity> GetList(string filterExpression)
      {
        KPIDataSet dataSet = GetData();
        // The filter is applied to the fresh dataset's DefaultView, so it never carries over
        // between calls.
        dataSet.KPI.DefaultView.RowFilter = filterExpression;
        return GetFilledList(dataSet.KPI.DefaultView);
      }
  
      /// <summary>
      /// Gets the table mapping dictionary for current report.
      /// </summary>
      /// <value>The report table mapping.</value>
      protected override IDictionary<string, DataTableMapping> TableMapping
      {
        get
        {
          // Built once per provider instance and reused by every later GetData call.
          if (_tableMapping == null)
          {
            _tableMapping = new Dictionary<string, DataTableMapping>();
  
            DataTableMapping kpi = new DataTableMapping(KPI.SourceTable, KPI.DataSetTable);
            kpi.ColumnMappings.AddRange(new DataColumnMapping[] 
              {                                              
                KPITypeId,
                KPITypeName
              }
            );
            _tableMapping.Add(KPI.DataSetTable, kpi);
          }
  
          return _tableMapping;
        }
      }
  
      /// <summary>
      /// Gets the filled KPI List
      /// </summary>
      /// <param name="kpi">KPI view.</param>
      /// <returns>if the view has rows – filled List of Ixvonex.Reports.RPI.DataProvider.Entities.KPIEntity else - null.</returns>
      /// <exception cref="Exception"> when any processing exception.</exception>
      private List<KPIEntity> GetFilledList(DataView kpi)
      {
        // Stays null when the view has no rows, so callers must check for null rather than an
        // empty list.
        List<KPIEntity> kpiList = null;
        
        foreach (DataRowView drv in kpi)
        {
          if (kpiList == null)
          {
            kpiList = new List<KPIEntity>();
          }
  
          // No wrapping here: a DBNull or non-numeric type id makes long.Parse throw its own
          // FormatException.
          kpiList.Add(new KPIEntity(long.Parse(drv[KPITypeId.DataSetColumn].ToString()),
                                   drv[KPITypeName.DataSetColumn].ToString()));
        }
  
        return kpiList;
      }
    }
  }
