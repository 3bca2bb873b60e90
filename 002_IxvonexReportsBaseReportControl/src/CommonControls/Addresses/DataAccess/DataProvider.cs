/*
 * Wraps seven stored-procedure calls made through DataAccessLayer. Each method builds SqlParameter
 * objects, runs one procedure and returns the first table of the resulting DataSet, or null when
 * there is no DataSet or it has no tables. The three methods that take FilterPreviewChangingArgs
 * append its AsParametersList after their own parameters. Five methods catch every exception, show
 * its message through ErrorManager.ShowErrorBox and return null. GetAddressesListByOLIDs and
 * GetThomasResearchOutlets let exceptions reach the caller. Only GetChanels opens and closes the
 * connection itself.
 */
namespace Ixvonex.Reports.BaseReportControl.CommonControls.Addresses.DataAccess
{
    using System;
    using System.Data;
    using System.Data.SqlClient;
    using System.Linq;

    using Ixvonex.Reports.BaseReportControl.CommonControls.AddressesFilters;
    using Ixvonex.Reports.BaseReportControl.Utility;
    using Ixvonex.Reports.Common;
    using Ixvonex.Reports.DataAccess;

    /// <summary>
    ///     The stored procedures wrapper.
    /// </summary>
    internal class DataProvider
    {
        #region Public Methods and Operators

        /// <summary>
        ///     Database call to get address list by OLIDs
        /// </summary>
        /// <param name="strIdList">
        ///     OLID List
        /// </param>
        /// <param name="chanel">
        /// </param>
        /// <param name="eventArgs">
        /// </param>
        /// <returns>
        ///     Address list table
        /// </returns>
        public static DataTable GetAddressesListByOLIDs(
            string strIdList, object chanel, FilterPreviewChangingArgs eventArgs)
        {
            DataTable addressesInfoTable = null;
            // The chanel value is passed as given, with no null-to-DBNull mapping. The extra
            // filter parameters are concatenated after the two fixed ones and turned into an array
            // for the call. eventArgs must not be null, because its AsParametersList is read.
            DataSet dsAddressesInfo = DataAccessLayer.ExecuteStoredProcedure(
                "spDW_OUTLETROUTINES_GetOutletData", 
                new[]
                    {
                        new SqlParameter("@OUTLET_LIST", strIdList), new SqlParameter("@STAFFCHANNEL_ID", chanel)
                    }.Concat(eventArgs.AsParametersList).ToArray());

            // Only the first table is used and any further tables are ignored. A null DataSet or
            // one with no tables leaves the result null.
            if (dsAddressesInfo != null && dsAddressesInfo.Tables.Count > 0)
            {
                addressesInfoTable = dsAddressesInfo.Tables[0];
            }

            // This method has no try/catch, so a failing procedure call throws to the caller
            // instead of showing the error box.
            return addressesInfoTable;
        }

        /// <summary>
        ///     Database call to get territories as tree list
        /// </summary>
        /// <returns>
        ///     Single table data set
        /// </returns>
        public static DataTable GetTerritoryData()
        {
            // Any failure is reported to the user and turns into a null return. Callers therefore
            // get the same null for an error as for a DataSet without tables.
            try
            {
                DataTable addressesInfoTable = null;
                // The procedure is called with no parameters.
                DataSet dsAddressesInfo = DataAccessLayer.ExecuteStoredProcedure(
                    "spDW_OUTLETROUTINES_GetTerritoryData");

                if (dsAddressesInfo != null && dsAddressesInfo.Tables.Count > 0)
                {
                    addressesInfoTable = dsAddressesInfo.Tables[0];
                }

                return addressesInfoTable;
            }
            catch (Exception e)
            {
                ErrorManager.ShowErrorBox(e.Message);
            }

            return null;
        }

        /// <summary>
        ///     Get staff data by territory
        /// </summary>
        /// <param name="cities">
        ///     The cities.
        /// </param>
        /// <param name="chanel">
        ///     The chanel.
        /// </param>
        /// <returns>
        ///     Staff data table
        /// </returns>
        public static DataTable GetTerritoryStaff(string cities, object chanel)
        {
            try
            {
                DataTable addressesInfoTable = null;
                // A null chanel is replaced by DBNull.Value, so the procedure receives SQL NULL
                // for the channel. Any other value is sent as it is.
                DataSet dsAddressesInfo = DataAccessLayer.ExecuteStoredProcedure(
                    "spDW_OUTLETROUTINES_GetTerritoryStaff", 
                    new SqlParameter("@sCities", cities), 
                    new SqlParameter("@STAFFCHANNEL_ID", chanel == null ? (object)DBNull.Value : chanel));

                if (dsAddressesInfo != null && dsAddressesInfo.Tables.Count > 0)
                {
                    addressesInfoTable = dsAddressesInfo.Tables[0];
                }

                return addressesInfoTable;
            }
            catch (Exception e)
            {
                ErrorManager.ShowErrorBox(e.Message);
            }

            return null;
        }

        /// <summary>
        ///     Database call to get territory outlets by active routes
        /// </summary>
        /// <param name="routes">
        ///     The routes.
        /// </param>
        /// <param name="chanel">
        /// </param>
        /// <param name="eventArgs">
        /// </param>
        /// <returns>
        ///     The <see cref="DataTable" />.
        /// </returns>
        public static DataTable GetTerritoryOutlets(
            string routes, object chanel, FilterPreviewChangingArgs eventArgs)
        {
            // Errors from building the parameters are caught as well, including the cast of chanel
            // below.
            try
            {
                DataTable addressesInfoTable = null;
                // chanel must hold a boxed int, because it is unboxed for the comparison. For
                // example, 0 is sent as SQL NULL, while 3 is sent as 3.
                DataSet dsAddressesInfo = DataAccessLayer.ExecuteStoredProcedure(
                    "spDW_OUTLETROUTINES_GetTerritoryOutletList", 
                    new[]
                        {
                            new SqlParameter("@sRoutes", routes), 
                            new SqlParameter("@STAFFCHANNEL_ID", (int)chanel == 0 ? (object)DBNull.Value : chanel)
                        }.Concat(eventArgs.AsParametersList).ToArray());

                if (dsAddressesInfo != null && dsAddressesInfo.Tables.Count > 0)
                {
                    addressesInfoTable = dsAddressesInfo.Tables[0];
                }

                return addressesInfoTable;
            }
            catch (Exception e)
            {
                ErrorManager.ShowErrorBox(e.Message);
            }

            return null;
        }

        /// <summary>
        ///     Database call to Thomas research filters
        /// </summary>
        /// <param name="allFilters">
        ///     Flag to select all filters
        /// </param>
        /// <param name="chanel">
        /// </param>
        /// <returns>
        ///     Tabled of filters data
        /// </returns>
        public static DataTable GetThomasResearchFilters(bool allFilters, object chanel)
        {
            try
            {
                DataTable addressesInfoTable = null;
                // allFilters goes into @SelectAll. chanel is passed unchanged, with no DBNull
                // mapping.
                DataSet dsAddressesInfo = DataAccessLayer.ExecuteStoredProcedure(
                    "spDW_OUTLETROUTINES_GetTomasResearchFilterList", 
                    new SqlParameter("@SelectAll", allFilters), 
                    new SqlParameter("@STAFFCHANNEL_ID", chanel));

                if (dsAddressesInfo != null && dsAddressesInfo.Tables.Count > 0)
                {
                    addressesInfoTable = dsAddressesInfo.Tables[0];
                }

                return addressesInfoTable;
            }
            catch (Exception e)
            {
                ErrorManager.ShowErrorBox(e.Message);
            }

            return null;
        }

        /// <summary>
        ///     Database call to Thomas research outlets
        /// </summary>
        /// <param name="filterId"></param>
        /// <param name="chanel"></param>
        /// <param name="eventArgs">
        /// </param>
        /// <returns>
        ///     Table of outlets
        /// </returns>
        public static DataTable GetThomasResearchOutlets(
            long filterId, object chanel, FilterPreviewChangingArgs eventArgs)
        {
            DataTable addressesInfoTable = null;
            // As in GetAddressesListByOLIDs, there is no error handling here, and filterId is sent
            // as a long.
            DataSet dsAddressesInfo = DataAccessLayer.ExecuteStoredProcedure(
                "spDW_OUTLETROUTINES_GetTomasResearchOutlets",
                new[]
                    {
                        new SqlParameter("@TomasResearchFilter_ID", filterId),
                        new SqlParameter("@STAFFCHANNEL_ID", chanel)
                    }.Concat(eventArgs.AsParametersList).ToArray());

            if (dsAddressesInfo != null && dsAddressesInfo.Tables.Count > 0)
            {
                addressesInfoTable = dsAddressesInfo.Tables[0];
            }

            return addressesInfoTable;
        }

        /// <summary>
        /// Returns the first table of spDW_ChanelTypeList. This method opens the connection before
        /// the call and closes it afterwards.
        /// </summary>
        public static DataTable GetChanels()
        {
            // Declared outside both try blocks, so a table assigned before a later failure is
            // still returned.
            DataTable outlets = null;
            try
            {
                DataAccessLayer.OpenConnection();
                // The inner finally runs CloseConnection whether or not the call succeeds. If
                // OpenConnection itself throws, this block is never entered and CloseConnection is
                // not called.
                try
                {
                    DataSet dsAddressesInfo = DataAccessLayer.ExecuteStoredProcedure(
                        "spDW_ChanelTypeList");

                    if (dsAddressesInfo != null && dsAddressesInfo.Tables.Count > 0)
                    {
                        outlets = dsAddressesInfo.Tables[0];
                    }
                }
                finally
                {
                    DataAccessLayer.CloseConnection();
                }
            }
            catch (Exception e)
            {
                // Catches failures from opening, executing and closing. If CloseConnection throws
                // after the table was assigned, the error is shown and the table is still
                // returned.
                ErrorManager.ShowErrorBox(e.Message);
            }

            return outlets;
        }

        #endregion
    }
}
