/*
 * Runs the report administration operations as static calls that each run one stored procedure
 * through DataAccessLayer, always on its default connection string, so whatever
 * SetConnectionString last chose applies here. Every per-report call sends the report id as
 * @Object_ID. List and lookup calls return the filled DataSet. Single-value reads go through the
 * scalar path and cast or convert its result. Changes go through the non-query path, whose
 * returned parameters are dropped. No state is kept between calls, so they can be made in any
 * order.
 */
using System;
using System.Data;
using System.Data.SqlClient;
using Ixvonex.Reports.DataAccess;

namespace Ixvonex.Reports.DataAccess
{
    /// <summary>
    /// AdminReportProvider class
    /// </summary>
    public class AdminReportProvider
    {
        #region Methods
        /// <summary>
        /// Delete report
        /// </summary>
        /// <param name="reportId"></param>
        public static void DeleteReport(int reportId) 
        {
            string sStoredProc = "[dbo].[spDW_URM_AdminTool_AssemblyDel]";
            // Any database error arrives here already wrapped by DataAccessLayer as a plain
            // Exception whose message starts with "Unable to perform DataAccess operation", and
            // nothing here catches it.
            DataAccessLayer.ExecuteNonQueryStoredProcedure(sStoredProc,
                new[] { new SqlParameter("@Object_ID", reportId)});
        }
        #endregion

        #region Methods
        /// <summary>
        /// Get report config
        /// </summary>
        /// <param name="reportId"></param>
        /// <returns></returns>
        public static string ReportConfig(int reportId)
        {
            string sStoredProc = "[dbo].[spDW_URM_AdminTool_ReportConfigGet]";
            // The scalar path yields the first column of the first row, or null when the procedure
            // returns no rows, and null casts to a null string. A SQL NULL in that cell comes back
            // as DBNull, which this cast does not accept.
            return (string)DataAccessLayer.ExecuteScalarStoredProcedure(sStoredProc,
                new[] { new SqlParameter("@Object_ID", reportId)});
        }
        #endregion

        #region Methods
        /// <summary>
        /// Get URM permission for current user for report
        /// </summary>
        /// <param name="reportId"></param>
        /// <returns></returns>
        public static bool GetUserReportWriteAccess(int reportId)
        {
            string sStoredProc = "[dbo].[spDW_URM_Report_Write_Access]";
            // Convert.ToBoolean turns a null result (no rows) into false and a bit 1 or any
            // non-zero number into true, so a missing row reads as no write access.
            return Convert.ToBoolean(DataAccessLayer.ExecuteScalarStoredProcedure(sStoredProc,
                new[] { new SqlParameter("@Object_ID", reportId) }));
        }
        #endregion

        #region Methods
        /// <summary>
        /// Set report is active
        /// </summary>
        /// <param name="reportId"></param>
        /// <returns></returns>
        public static string SetReportActive(int reportId)
        {
            string sStoredProc = "[dbo].[spDW_URM_AdminTool_SetReportIsActive]";
            // Only the report id is sent, so no active or inactive flag is passed. The returned
            // string is taken as-is from the first cell of the result.
            return (string)DataAccessLayer.ExecuteScalarStoredProcedure(sStoredProc, 
                new[] { new SqlParameter("@Object_ID", reportId)});
        }
        #endregion

        #region Methods
        /// <summary>
        /// Update assembly-report
        /// </summary>
        /// <param name="reportId"></param>
        /// <param name="config"></param>
        public static void UpdateReportConfig(int reportId, string config)
        {
            string sStoredProc = "[dbo].[spDW_URM_AdminTool_ReportConfigUpdate]";
            // The config text is sent exactly as given, with its parameter type inferred from the
            // string value.
            DataAccessLayer.ExecuteNonQueryStoredProcedure(sStoredProc,
                new[] { new SqlParameter("@Object_ID", reportId),
                        new SqlParameter("@ObjectConfig", config)});
        }
        #endregion

        #region Methods
        /// <summary>
        /// Update report assembly
        /// </summary>
        /// <param name="reportId"></param>
        /// <param name="assembly"></param>
        public static void UpdateReportAssembly(int reportId, byte[] assembly, string objectVersion, string assemblyName)
        {
            string sStoredProc = "[dbo].[spDW_URM_AdminTool_ReportAssemblyUpdate]";
            // Parameters bind by name, so their order in the array need not follow the procedure's
            // declaration. The raw assembly bytes travel as @ObjectData together with the library
            // name and version text.
            DataAccessLayer.ExecuteNonQueryStoredProcedure(sStoredProc,
                new[] { new SqlParameter("@Object_ID", reportId), 
                        new SqlParameter("@ObjectData", assembly),
                        new SqlParameter("@ObjectLibrary", assemblyName), 
                        new SqlParameter("@ObjectVersion", objectVersion) });
        }
        #endregion

        #region Methods
        /// <summary>
        /// Get list of reports
        /// </summary>
        public static DataSet GetReportsList()
        {
            DataSet resultDataSet = new DataSet();
            // The procedure takes no parameters, so the empty params array leaves the command with
            // none. The DataSet holds one table per result set the procedure produces.
            resultDataSet = DataAccessLayer.ExecuteStoredProcedure("[dbo].[spDW_URM_AdminTool_ReportGetList]");
            return resultDataSet;
        }
        #endregion

        #region Methods
        /// <summary>
        /// Get list of groups
        /// </summary>
        public static DataSet GetURMGroupList()
        {
            DataSet resultDataSet = new DataSet();
            resultDataSet = DataAccessLayer.ExecuteStoredProcedure("[dbo].[spDW_URM_AdminTool_ObjectGroup_GetAll]");
            return resultDataSet;
        }
        #endregion

        #region Methods
        /// <summary>
        /// Get list of types
        /// </summary>
        public static DataSet GetURMTypeList()
        {
            DataSet resultDataSet = new DataSet();
            resultDataSet = DataAccessLayer.ExecuteStoredProcedure("[dbo].[spDW_URM_AdminTool_ObjectType_GetAll]");
            return resultDataSet;
        }
        #endregion

        #region Methods
        /// <summary>
        /// Get common assemblies list
        /// </summary>
        /// <returns></returns>
        public static DataSet GetCommonAssembliesList()
        {
            DataSet resultDataSet = new DataSet();
            resultDataSet = DataAccessLayer.ExecuteStoredProcedure("[dbo].[spDW_URM_AdminTool_CommonAssembliesList]");
            return resultDataSet;
        }
        #endregion

        #region Methods
        /// <summary>
        /// Get report's group and type
        /// </summary>
        /// <param name="reportId"></param>
        /// <returns></returns>
        public static DataSet GetReportGroupAndType(int reportId)
        {
            DataSet resultDataSet = new DataSet();
            string sStoredProc = "[dbo].[spDW_URM_AdminTool_GetGroupAndType]";
            // The adapter names the result tables Table, Table1 and so on, so callers read the
            // group and type rows by table index or by those default names.
            resultDataSet = DataAccessLayer.ExecuteStoredProcedure(sStoredProc,
                new[] { new SqlParameter("@Object_ID", reportId) });
            return resultDataSet;
        }
        #endregion

        #region Methods
        /// <summary>
        /// Change group and type for report
        /// </summary>
        /// <param name="reportId"></param>
        /// <param name="groupId"></param>
        /// <param name="typeId"></param>
        public static void ChangeReportGroupAndType(int reportId, short groupId, byte typeId)
        {
            string sStoredProc = "[dbo].[spDW_URM_AdminTool_ChangeGroupAndType]";
            // Parameter types follow the CLR values: the short group id goes as SmallInt and the
            // byte type id as TinyInt, so this call can only pass type ids from 0 to 255.
            DataAccessLayer.ExecuteNonQueryStoredProcedure(sStoredProc,
                new[] { new SqlParameter("@Object_ID", reportId), 
                        new SqlParameter("@ObjectGroup_ID", groupId),
                        new SqlParameter("@ObjectType_ID", typeId)});
        }
        #endregion

        #region Methods
        /// <summary>
        /// Upload assembly
        /// </summary>
        /// <param name="assemblyName"></param>
        /// <param name="assemblyData"></param>
        /// <returns></returns>
        public static bool UploadAssembly(string assemblyName, string assemblyHeader, byte[] assemblyData, string config,
            int objectGroupId, int objectTypeId, int isActive, string assemblyVersion, bool isAdminToolReport)
        {
            string sStoredProc = "[dbo].[spDW_URM_AdminTool_AssemblyUpload]";

            // The header text supplies both @ObjectName and @ObjectShortName, and
            // @ObjectTypeLibrary is always the fixed value NETDLLMODULE. A null or empty library
            // name, config or version is replaced by DBNull.Value, so the procedure receives SQL
            // NULL for it; an assemblyVersion of "" is stored as NULL, not as an empty string. The
            // casts to object are there because string and DBNull have no common type for the
            // conditional.
            var retVal = DataAccessLayer.ExecuteScalarStoredProcedure(sStoredProc,
                new[] { new SqlParameter("@ObjectLibrary", String.IsNullOrEmpty(assemblyName)
                        ? (object)DBNull.Value : assemblyName ),
                        new SqlParameter("@ObjectName", assemblyHeader),
                        new SqlParameter("@ObjectShortName", assemblyHeader),
                        new SqlParameter("@ObjectData", assemblyData),
                        new SqlParameter("@ObjectConfig", String.IsNullOrEmpty(config)
                            ? (object)DBNull.Value : config),
                        new SqlParameter("@ObjectGroup_ID", objectGroupId),
                        new SqlParameter("@ObjectType_ID", objectTypeId),
                        new SqlParameter("@IsActive", isActive),
                        new SqlParameter("@ObjectVersion", String.IsNullOrEmpty(assemblyVersion)
                            ? (object)DBNull.Value : assemblyVersion),
                        new SqlParameter("@ObjectTypeLibrary", "NETDLLMODULE"),
                        new SqlParameter("@IsAdminToolReport", isAdminToolReport)});
  
            // The upload counts as done when the procedure returns at least one row. Even a SQL
            // NULL in that cell arrives as DBNull.Value, which is not null, so only an empty
            // result gives false.
            return retVal != null;
        }
        #endregion
    }
}
