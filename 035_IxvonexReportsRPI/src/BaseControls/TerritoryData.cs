using System.Data;

namespace Ixvonex.Reports.RPI.BaseControls
{
    /// <summary>
    /// Typed DataSet of the territory hierarchy (country, region, district, city) shown as one tree:
    /// each row's Id points to its parent through ParentId
    /// </summary>
    public class TerritoryData : DataSet
    {
        public TerritoryData()
        {
            DataSetName = "TerritoryData";
            Tables.Add(new TerritoryTableDataTable());
        }

        public TerritoryTableDataTable TerritoryTable
        {
            get { return (TerritoryTableDataTable)Tables["TerritoryTable"]; }
        }

        public class TerritoryTableDataTable : DataTable
        {
            public TerritoryTableDataTable() : base("TerritoryTable")
            {
                Columns.Add("Id", typeof(int));
                Columns.Add("ParentId", typeof(int));
                Columns.Add("Name", typeof(string));
                Columns.Add("Level", typeof(int));
                Columns.Add("SourceId", typeof(int));
            }

            /// <summary>
            /// Adds a territory row: tree key, parent key, name, level (1 - country .. 4 - city) and the database id
            /// </summary>
            public DataRow AddTerritoryTableRow(int id, int parentId, string name, int level, int sourceId)
            {
                return Rows.Add(id, parentId, name, level, sourceId);
            }
        }
    }
}
