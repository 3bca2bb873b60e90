/*
 * Hand-built DataSet holding one table named Aim, with its columns declared in code. The
 * constructor names the set and adds an AimDataTable, and the Aim property later finds that table
 * by name. The name passed to the table's base constructor and the name looked up in Aim must
 * therefore stay the same.
 */
using System;
using System.Data;

namespace Ixvonex.Reports.RPI.DataProvider.Entities
{
    /// <summary>
    /// Typed DataSet of cascaded aims; its Aim table is filled and saved by CascadedAimsDataProvider
    /// </summary>
    public class AimsDataSet : DataSet
    {
        public AimsDataSet()
        {
            DataSetName = "AimsDataSet";
            // The table takes its name "Aim" from AimDataTable's base constructor call, which is
            // the key the Aim property uses.
            Tables.Add(new AimDataTable());
        }

        public AimDataTable Aim
        {
            // If the table has been removed from Tables, the name lookup yields null and the
            // property returns null instead of throwing.
            get { return (AimDataTable)Tables["Aim"]; }
        }

        /// <summary>
        /// The Aim table; the column names are the ones the save commands read their values from
        /// </summary>
        public class AimDataTable : DataTable
        {
            public AimDataTable() : base("Aim")
            {
                // Arguments alternate column name and column type, 43 pairs in all. Adding or
                // removing a column means adding or removing both entries together, or every later
                // name is paired with the wrong type. KPIValueColumn and ULMColumn hold strings,
                // DeviationColumn and DeviationPercentColumn hold decimals, and StatusColumn holds
                // an int.
                TypedDataSetBuilder.AddColumns(this,
                    "AimIdColumn", typeof(int),
                    "DateAddedColumn", typeof(DateTime),
                    "DateStartPeriodColumn", typeof(DateTime),
                    "DateApproveStartPeriodColumn", typeof(DateTime),
                    "IsStartDateApprovedColumn", typeof(bool),
                    "DateEndPeriodColumn", typeof(DateTime),
                    "DateApproveEndPeriodColumn", typeof(DateTime),
                    "IsEndDateApprovedColumn", typeof(bool),
                    "CreatedUserIdColumn", typeof(int),
                    "ApprovedUserIdColumn", typeof(int),
                    "RegionIdColumn", typeof(int),
                    "DistrictIdColumn", typeof(int),
                    "CityIdColumn", typeof(int),
                    "KPITypeNameColumn", typeof(string),
                    "DSMIdColumn", typeof(int),
                    "SupervisorIdColumn", typeof(int),
                    "SettlementIdColumn", typeof(int),
                    "SettlementNameColumn", typeof(string),
                    "ProximityIdColumn", typeof(int),
                    "ProductCnIdColumn", typeof(int),
                    "IsFocusedColumn", typeof(bool),
                    "OLTypeIdColumn", typeof(int),
                    "OLSubTypeIdColumn", typeof(int),
                    "OLGroupIdColumn", typeof(int),
                    "KPITypeIdColumn", typeof(int),
                    "KPIValueColumn", typeof(string),
                    "DeviationPercentColumn", typeof(decimal),
                    "ProductCombineNameColumn", typeof(string),
                    "ProductCombineShortNameColumn", typeof(string),
                    "StatusColumn", typeof(int),
                    "DLMColumn", typeof(DateTime),
                    "ULMColumn", typeof(string),
                    "OLGroupNameColumn", typeof(string),
                    "OLTypeNameColumn", typeof(string),
                    "OLSubTypeNameColumn", typeof(string),
                    "DSMNameColumn", typeof(string),
                    "SupervisorNameColumn", typeof(string),
                    "ProximityNameColumn", typeof(string),
                    "DeviationColumn", typeof(decimal),
                    "IsBaseSKUColumn", typeof(bool),
                    "ComposedRegionNameColumn", typeof(string),
                    "ComposedDistrictNameColumn", typeof(string),
                    "ComposedCityNameColumn", typeof(string));
            }
        }
    }
}
