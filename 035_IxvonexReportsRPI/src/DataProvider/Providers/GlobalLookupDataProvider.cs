  using System;
  using System.Collections.Generic;
  using System.Data;
  using System.Data.Common;
  using System.Data.SqlClient;
  
  using Ixvonex.Reports.RPI.Common;
  using Ixvonex.Reports.RPI.DataProvider.Entities;
  using Ixvonex.Reports.RPI.DataProvider.Helpers;
  using Ixvonex.Reports.RPI.Localization;
  
  namespace Ixvonex.Reports.RPI.DataProvider.Providers
  {
    /// <summary>
    /// Provides communication methods to operate with Global Lookup entities from application.
    /// </summary>
    internal class GlobalLookupDataProvider : DataProviderBase
    {
      /// <summary>
      /// Gets the name of the module.
      /// </summary>
      /// <value>The name of the module.</value>
      public override string ModuleName
      {
        // Used in error messages to name the module whose load or conversion failed.
        get { return "GlobalLookup"; }
      }
  
      /// <summary>
      /// Source table name passed to Fill and the dataset table name used as the key into
      /// TableMapping.
      /// </summary>
      protected DataTableMapping GlobalLookup = new DataTableMapping("tblGlobalLookup", "GlobalLookup");
      protected DataColumnMapping TableName = new DataColumnMapping("TableName", "TableNameColumn");
      protected DataColumnMapping FieldName = new DataColumnMapping("FieldName", "FieldNameColumn");
      protected DataColumnMapping LKey = new DataColumnMapping("LKey", "LKeyColumn");
      protected DataColumnMapping LValue = new DataColumnMapping("LValue", "LValueColumn");
      protected DataColumnMapping Notes = new DataColumnMapping("Notes", "NotesColumn");
      protected DataColumnMapping Status = new DataColumnMapping("Status", "StatusColumn");
      protected DataColumnMapping DLM = new DataColumnMapping("DLM", "DLMColumn");
      /// <summary>
      /// Gets the data set object with Global Lookup report data from database.
      /// </summary>
      /// <returns>Initialized Ixvonex.Reports.RPI.DataProvider.Entities.GlobalLookupDataSet with Global Lookup data.</returns>
      /// <exception cref="SystemException">when any processing exception occured.</exception>
      public GlobalLookupDataSet GetData()
      {
        GlobalLookupDataSet dataSet = new GlobalLookupDataSet();
  
        try
        {
          SqlDataAdapter dataAdapter = new SqlDataAdapter();
          SqlCommand selectCommand = new SqlCommand(ScriptProvider.GlobalLookup, DatabaseConnection);
          // Thirty seconds for the stored procedure before the command fails.
          selectCommand.CommandTimeout = 30;
          selectCommand.CommandType = CommandType.StoredProcedure;
          dataAdapter.SelectCommand = selectCommand;
          // The mapping must be added before Fill so source columns land in the typed GlobalLookup
          // table's columns.
          dataAdapter.TableMappings.Add(CopyOfTableMapping(GlobalLookup.DataSetTable));
          dataAdapter.Fill(dataSet, GlobalLookup.SourceTable);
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
      /// Gets the List of Global Lookup data.
      /// </summary>
      /// <returns>List of Ixvonex.Reports.RPI.DataProvider.Entities.GlobalLookupEntity if the GlobalLookup table has rows. Null if the GlobalLookup table has no rows.</returns>
      public List<GlobalLookupEntity> GetList()
      {
        return GetFilledList(GetData().GlobalLookup.DefaultView);
      }
  
      /// <summary>
      /// Gets the list of Global Lookup data.
      /// </summary>
      /// <param name="filterExpression">The filter expression.</param>
      /// <returns>List of Ixvonex.Reports.RPI.DataProvider.Entities.GlobalLookupEntity if the filtered GlobalLookup table has rows. Null if the filtered GlobalLookup table has no rows.</returns>
      public List<GlobalLookupEntity> GetList(string filterExpression)
      {
        GlobalLookupDataSet dataSet = GetData();
        // The filter is applied to the fresh dataset's DefaultView, so it never carries over
        // between calls.
        dataSet.GlobalLookup.DefaultView.RowFilter = filterExpression;
        return GetFilledList(dataSet.GlobalLookup.DefaultView);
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
  
            DataTableMapping globalLookup = new DataTableMapping(GlobalLookup.SourceTable, GlobalLookup.DataSetTable);
            // Notes and DLM are not mapped; the entity gets an empty string and DateTime.MinValue
            // for them.
            globalLookup.ColumnMappings.AddRange(new DataColumnMapping[] 
              {                                              
                TableName,
                FieldName,
                LKey,
                LValue,                
                Status
              }
            );
            _tableMapping.Add(GlobalLookup.DataSetTable, globalLookup);
          }
  
          return _tableMapping;
        }
      }
  
      /// <summary>
      /// Gets the filled Global Lookup list
      /// </summary>
      /// <param name="outletType">Global Lookup view.</param>
      /// <returns>if the view has rows –  filled List of Ixvonex.Reports.RPI.DataProvider.Entities.GlobalLookupEntity else - null.</returns>
      /// <exception cref="Exception"> when any processing exception.</exception>
      private List<GlobalLookupEntity> GetFilledList(DataView outletType)
      {
        // Stays null when the view has no rows, so callers must check for null rather than an
        // empty list.
        List<GlobalLookupEntity> outletTypeList = null;
        
        // The try wraps the whole loop, so the first bad row aborts the list and no partial result
        // is returned.
        try 
        {
          foreach (DataRowView drv in outletType)
          {
            if (outletTypeList == null)
            {
              outletTypeList = new List<GlobalLookupEntity>();
            }
            // A DBNull LKey becomes -1; any other non-numeric key makes long.Parse throw.
            outletTypeList.Add(new GlobalLookupEntity(drv[TableName.DataSetColumn].ToString(),
                                                      drv[FieldName.DataSetColumn].ToString(),
                                                      long.Parse(drv[LKey.DataSetColumn] == DBNull.Value ? "-1" : drv[LKey.DataSetColumn].ToString()),
                                                      drv[LValue.DataSetColumn].ToString(),
                                                      string.Empty,
                                                      DateTime.MinValue,
                                                      DataConvertorHelper.GetDBNullInt32Checked(drv[Status.DataSetColumn])));
          }
        }
        catch (Exception entityException)
        {
          // The original conversion error is kept as the inner exception; the message names the
          // provider type and module.
          throw new Exception(String.Format(Resource.EntityProcessingException, GetType(), ModuleName), entityException);
        }
  
        return outletTypeList;
      }
    }
  }
