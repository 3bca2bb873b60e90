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
    /// Provides communication methods to operate with DSM report entities from application.
    /// </summary>
    internal class DSMDataProvider : DataProviderBase
    {
      /// <summary>
      /// Gets the name of the module.
      /// </summary>
      /// <value>The name of the module.</value>
      public override string ModuleName
      {
        // Used in error messages to name the module whose load or conversion failed.
        get { return "DSM"; }
      }
  
      /// <summary>
      /// Source table name passed to Fill and the dataset table name used as the key into
      /// TableMapping.
      /// </summary>
      protected DataTableMapping DSM = new DataTableMapping("tblDSM", "DSM");
      protected DataColumnMapping DSMId = new DataColumnMapping("DSM_Id", "DSMIdColumn");
      protected DataColumnMapping RMId = new DataColumnMapping("RM_Id", "RMIdColumn");      
      protected DataColumnMapping DSMName = new DataColumnMapping("DSM_Name", "DSMNameColumn");      
      protected DataColumnMapping Pass = new DataColumnMapping("Pass", "PassColumn");
      /// <summary>
      /// ULM, Email and ChannelTypeId share PassColumn as their dataset column and are not part of
      /// the adapter mapping, so only DSMId, RMId and DSMName reach the dataset.
      /// </summary>
      protected DataColumnMapping ULM = new DataColumnMapping("ULM", "PassColumn");
      protected DataColumnMapping Email = new DataColumnMapping("Email", "PassColumn");
      protected DataColumnMapping ChannelTypeId = new DataColumnMapping("ChanelType_Id", "PassColumn");
      protected DataColumnMapping Status = new DataColumnMapping("Status", "StatusColumn");
      protected DataColumnMapping DLM = new DataColumnMapping("DLM", "DLMColumn");
      /// <summary>
      /// Gets the data set object with DSM report data from database.
      /// </summary>
      /// <returns>Initialized Ixvonex.Reports.RPI.DataProvider.Entities.DSMDataSet with DSM data.</returns>
      /// <exception cref="SystemException">when any processing exception occured.</exception>
      public DSMDataSet GetData()
      {
        DSMDataSet dataSet = new DSMDataSet();
  
        try
        {
          SqlDataAdapter dataAdapter = new SqlDataAdapter();
          SqlCommand selectCommand = new SqlCommand(ScriptProvider.DSM, DatabaseConnection);
          // Thirty seconds for the stored procedure before the command fails.
          selectCommand.CommandTimeout = 30;
          selectCommand.CommandType = CommandType.StoredProcedure;
          dataAdapter.SelectCommand = selectCommand;
          // The mapping must be added before Fill so source columns land in the typed DSM table's
          // columns.
          dataAdapter.TableMappings.Add(CopyOfTableMapping(DSM.DataSetTable));
          dataAdapter.Fill(dataSet, DSM.SourceTable);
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
      /// Gets the List of DSM data.
      /// </summary>
      /// <returns>List of Ixvonex.Reports.RPI.DataProvider.Entities.DSMEntity if the DSM table has rows.
      /// Null if the DSM table has no rows.</returns>
      public List<DSMEntity> GetList()
      {
        return GetFilledList(GetData().DSM.DefaultView);
      }
  
      /// <summary>
      /// Gets the list of DSM data.
      /// </summary>
      /// <param name="filterExpression">The filter expression.</param>
      /// <returns>List of Ixvonex.Reports.RPI.DataProvider.Entities.DSMEntity if the filtered DSM table has rows.
      /// Null if the filtered DSM table has no rows.</returns>
      public List<DSMEntity> GetList(string filterExpression)
      {
        DSMDataSet dataSet = GetData();
        // The filter is applied to the fresh dataset's DefaultView, so it never carries over
        // between calls.
        dataSet.DSM.DefaultView.RowFilter = filterExpression;
        return GetFilledList(dataSet.DSM.DefaultView);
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
  
            DataTableMapping dsm = new DataTableMapping(DSM.SourceTable, DSM.DataSetTable);
            // Only these three columns are mapped; the entity gets fixed defaults for the rest.
            dsm.ColumnMappings.AddRange(new DataColumnMapping[] 
              {                                              
                DSMId,
                RMId,
                DSMName
              }
            );
            _tableMapping.Add(DSM.DataSetTable, dsm);
          }
  
          return _tableMapping;
        }
      }
  
      /// <summary>
      /// Gets the filled DSM list
      /// </summary>
      /// <param name="dsmView">DSM view.</param>
      /// <returns>if the view has rows – filled List of Ixvonex.Reports.RPI.DataProvider.Entities.DSMEntity else - null.</returns>
      /// <exception cref="Exception"> when any processing exception.</exception>
      private List<DSMEntity> GetFilledList(DataView dsmView)
      {
        // Stays null when the view has no rows, so callers must check for null rather than an
        // empty list.
        List<DSMEntity> dsmList = null;
        DSMEntity dsm;
        foreach (DataRowView drv in dsmView)
        {
          if (dsmList == null)
          {
            dsmList = new List<DSMEntity>();
          }
  
          try
          {
            // DSM id must parse as a long, and a DBNull id throws; the unmapped fields get empty
            // strings, DateTime.MinValue, -1 and false.
            dsm = new DSMEntity(long.Parse(drv[DSMId.DataSetColumn].ToString()),
                                          DataConvertorHelper.GetDBNullInt32Checked(drv[RMId.DataSetColumn]),
                                          drv[DSMName.DataSetColumn].ToString(),
                                          string.Empty,
                                          DateTime.MinValue,
                                          string.Empty,
                                          string.Empty,
                                          -1,
                                          false);
            dsmList.Add(dsm);
          }
          catch (Exception entityException)
          {
            // The original conversion error is kept as the inner exception; the message names the
            // provider type and module.
            throw new Exception(String.Format(Resource.EntityProcessingException, GetType(), ModuleName), entityException);
          }
        }
  
        return dsmList;
      }
    }
  }
