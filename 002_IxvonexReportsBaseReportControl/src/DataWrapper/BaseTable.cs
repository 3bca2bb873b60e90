using System;
using System.Data;
using System.Data.SqlClient;
using System.Linq;
using Ixvonex.Reports.BaseReportControl;
using Ixvonex.Reports.Common;
using Ixvonex.Reports.ConfigXmlParser.Model;

namespace Ixvonex.Reports.DataAccess.DataWrapper
{
    /// <summary>
    /// Fetches the data of a configured table: each Select query runs as a stored procedure with
    /// the sheet settings as its parameters.
    /// </summary>
    public static class BaseTable
    {
        /// <summary>
        /// Collects the result tables of the table's Select queries in query order. A parameter
        /// takes the value of the setting with its name, else its default value. A Code query
        /// makes no database call: its data is the DataTable or DataSet that the code put in the
        /// setting named after the query. NonQuery queries are the table's save queries and are
        /// not run here.
        /// </summary>
        public static DataSet GetDataSource(Table table, SheetParamCollection settings)
        {
            if (table == null || table.Queries == null)
            {
                return null;
            }

            var result = new DataSet();
            foreach (Query query in table.Queries)
            {
                DataSet data = null;
                if (query.SqlQueryType == SQLQueryType.Code)
                {
                    SheetParam supplied = settings.Find(s => s.SqlParamName == query.Name);
                    data = supplied == null ? null : supplied.Value as DataSet;
                    if (supplied != null && supplied.Value is DataTable)
                    {
                        data = new DataSet();
                        data.Tables.Add(((DataTable)supplied.Value).Copy());
                    }
                }
                else if (query.SqlQueryType == SQLQueryType.Select)
                {
                    data = DataAccessLayer.ExecuteStoredProcedure(query.Name, GetParameters(query, settings));
                }

                if (data == null)
                {
                    continue;
                }

                foreach (DataTable dataTable in data.Tables.Cast<DataTable>().ToList())
                {
                    data.Tables.Remove(dataTable);
                    dataTable.TableName = "Table" + result.Tables.Count;
                    result.Tables.Add(dataTable);
                }
            }

            return result;
        }

        internal static SqlParameter[] GetParameters(Query query, SheetParamCollection settings)
        {
            if (query.Parameters == null)
            {
                return new SqlParameter[0];
            }

            return query.Parameters.Select(p =>
            {
                SqlParameter parameter = p.ConvertToSqlParameter();
                SheetParam setting = settings == null ? null : settings.Find(s => s.SqlParamName == p.Name);
                if (setting != null)
                {
                    parameter.Value = setting.Value ?? DBNull.Value;
                }
                return parameter;
            }).ToArray();
        }
    }
}
