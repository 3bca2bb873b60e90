using System;
using System.Data;

namespace Ixvonex.Reports.RPI.DataProvider.Entities
{
    /// <summary>
    /// Adds the typed tables of the RPI DataSets: pairs of column name and column type
    /// </summary>
    internal static class TypedDataSetBuilder
    {
        public static DataTable AddColumns(DataTable table, params object[] columns)
        {
            for (int i = 0; i < columns.Length; i += 2)
            {
                table.Columns.Add((string)columns[i], (Type)columns[i + 1]);
            }
            return table;
        }

        public static DataTable AddTable(DataSet dataSet, string tableName, params object[] columns)
        {
            return AddColumns(dataSet.Tables.Add(tableName), columns);
        }
    }
}
