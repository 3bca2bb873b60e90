/*
 * A DataSet with one table, Data, whose rows are created as the nested typed DataRow through
 * GetRowType and NewRowFromBuilder, so code can cast Rows to ImportedData.DataRow. The file's
 * columns come first, with the months named "1" to "12", followed by the four columns that
 * matching fills. The typed getters throw StrongTypingException on DBNull, so callers test the
 * IsXNull methods first, as the budget control does with Region_id and Product_Id.
 */
using System;
using System.Data;

namespace SyraRix.Reports.BudgetManagement.DataAccess.DataSets
{
    /// <summary>
    /// The rows of an imported budget file: columns A..R of the sheet in their order (region, brand, pack size,
    /// pack type, budget, the months 1..12, total), then the region and product that the mapping finds.
    /// </summary>
    public class ImportedData : DataSet
    {
        public ImportedData()
        {
            DataSetName = "ImportedData";
            // Created and added in the constructor, so Data is never null for a constructed
            // instance.
            Data = new DataDataTable();
            Tables.Add(Data);
        }

        public DataDataTable Data { get; private set; }

        public class DataDataTable : DataTable
        {
            public DataDataTable()
                : base("Data")
            {
                Columns.Add("REGNAME", typeof(string));
                Columns.Add("SPECNAME", typeof(string));
                Columns.Add("PACKSIZE", typeof(double));
                Columns.Add("PACKTYPE", typeof(string));
                Columns.Add("BUDGET", typeof(double));
                // The month columns are named "1" to "12"; the row properties _1 to _12 read them
                // by those names.
                for (int month = 1; month <= 12; month++)
                {
                    Columns.Add(month.ToString(), typeof(double));
                }
                Columns.Add("Total", typeof(double));
                // These int columns have no default value, so they stay DBNull until matching sets
                // them; that null is how a row is counted as unmatched.
                Region_idColumn = Columns.Add("Region_id", typeof(int));
                Region_nameColumn = Columns.Add("Region_name", typeof(string));
                Product_IdColumn = Columns.Add("Product_Id", typeof(int));
                ProductNameColumn = Columns.Add("ProductName", typeof(string));
            }

            public DataColumn Region_idColumn { get; private set; }

            public DataColumn Region_nameColumn { get; private set; }

            public DataColumn Product_IdColumn { get; private set; }

            public DataColumn ProductNameColumn { get; private set; }

            /// <summary>
            /// The cast holds because every row of this table is built by NewRowFromBuilder below.
            /// </summary>
            public DataRow this[int index]
            {
                get { return (DataRow)Rows[index]; }
            }

            /// <summary>
            /// GetRowType and NewRowFromBuilder must agree, so that NewRow and loaded rows all
            /// become ImportedData.DataRow.
            /// </summary>
            protected override Type GetRowType()
            {
                return typeof(DataRow);
            }

            protected override global::System.Data.DataRow NewRowFromBuilder(DataRowBuilder builder)
            {
                return new DataRow(builder);
            }
        }

        /// <summary>
        /// The nested DataRow hides System.Data.DataRow inside ImportedData, which is why the base
        /// class and override above are written with global::.
        /// </summary>
        public class DataRow : global::System.Data.DataRow
        {
            internal DataRow(DataRowBuilder builder)
                : base(builder)
            {
            }

            /// <summary>
            /// REGNAME, SPECNAME, PACKSIZE and PACKTYPE have no IsNull test, so reading them from
            /// an empty cell throws.
            /// </summary>
            public string REGNAME
            {
                get { return Field<string>("REGNAME"); }
            }

            public string SPECNAME
            {
                get { return Field<string>("SPECNAME"); }
            }

            public double PACKSIZE
            {
                get { return Field<double>("PACKSIZE"); }
            }

            public string PACKTYPE
            {
                get { return Field<string>("PACKTYPE"); }
            }

            public double BUDGET
            {
                get { return Field<double>("BUDGET"); }
            }

            /// <summary>
            /// Test this before reading BUDGET, since its getter throws on a null value; the month
            /// and Total pairs work the same way.
            /// </summary>
            public bool IsBUDGETNull()
            {
                return IsNull("BUDGET");
            }

            public double _1
            {
                get { return Field<double>("1"); }
            }

            public bool Is_1Null()
            {
                return IsNull("1");
            }

            public double _2
            {
                get { return Field<double>("2"); }
            }

            public bool Is_2Null()
            {
                return IsNull("2");
            }

            public double _3
            {
                get { return Field<double>("3"); }
            }

            public bool Is_3Null()
            {
                return IsNull("3");
            }

            public double _4
            {
                get { return Field<double>("4"); }
            }

            public bool Is_4Null()
            {
                return IsNull("4");
            }

            public double _5
            {
                get { return Field<double>("5"); }
            }

            public bool Is_5Null()
            {
                return IsNull("5");
            }

            public double _6
            {
                get { return Field<double>("6"); }
            }

            public bool Is_6Null()
            {
                return IsNull("6");
            }

            public double _7
            {
                get { return Field<double>("7"); }
            }

            public bool Is_7Null()
            {
                return IsNull("7");
            }

            public double _8
            {
                get { return Field<double>("8"); }
            }

            public bool Is_8Null()
            {
                return IsNull("8");
            }

            public double _9
            {
                get { return Field<double>("9"); }
            }

            public bool Is_9Null()
            {
                return IsNull("9");
            }

            public double _10
            {
                get { return Field<double>("10"); }
            }

            public bool Is_10Null()
            {
                return IsNull("10");
            }

            public double _11
            {
                get { return Field<double>("11"); }
            }

            public bool Is_11Null()
            {
                return IsNull("11");
            }

            public double _12
            {
                get { return Field<double>("12"); }
            }

            public bool Is_12Null()
            {
                return IsNull("12");
            }

            public double Total
            {
                get { return Field<double>("Total"); }
            }

            public bool IsTotalNull()
            {
                return IsNull("Total");
            }

            /// <summary>
            /// Valid only after IsRegion_idNull returns false, that is, once matching has found the
            /// region.
            /// </summary>
            public int Region_id
            {
                get { return Field<int>("Region_id"); }
            }

            public bool IsRegion_idNull()
            {
                return IsNull("Region_id");
            }

            public int Product_Id
            {
                get { return Field<int>("Product_Id"); }
            }

            public bool IsProduct_IdNull()
            {
                return IsNull("Product_Id");
            }

            /// <summary>
            /// The value of a typed column; a null value throws, as in a generated typed row.
            /// </summary>
            private T Field<T>(string columnName)
            {
                // IsNull looks the column up by name, so an unknown name throws ArgumentException
                // before this test.
                if (IsNull(columnName))
                {
                    throw new StrongTypingException(string.Format("The value for column '{0}' in table 'Data' is DBNull.", columnName), null);
                }
                // The cast unboxes, so T must match the column type exactly: Field<int> works on
                // Region_id, but Field<double> on it would throw InvalidCastException.
                return (T)this[columnName];
            }
        }
    }
}
