/*
 * Gives the contract-client screens static access to their stored procedures. Each member names
 * one procedure and its parameters and goes through the private ExecuteStoredProcedure. That
 * method shows a wait indicator, keeps only the first result table, and routes exceptions to
 * ExceptionHandler, returning null instead of throwing. ExecuteScalarStoredProcedure builds on it
 * by reading the first cell. Nothing is cached, so every property read queries the database again.
 * DeleteClientCommon calls DataAccessLayer directly and skips this wrapper, and AddressStatusList
 * is built in memory without any call.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Data.SqlClient;
using System.Linq;
using Ixvonex.Reports.BaseReportControl;
using Ixvonex.Reports.BaseReportControl.Utility;
using Ixvonex.Reports.Common;
using Ixvonex.Reports.Common.WaitWindow;
using Ixvonex.Reports.DataAccess;
using SyraRix.Reports.Common.ValidationBusinessRules;

namespace SyraRix.Reports.ContractMgmtClients
{
    internal static class DataProvider
    {
        internal static int AccessLevel
        {
            get
            {
                // Reads the first cell of the procedure's first row and converts it to int on
                // every access.
                return ConvertEx.ToInt( ExecuteScalarStoredProcedure( "spDW_CCM_GetAccessLevel" ) );
            }
        }

        /// <summary> Уровень полномочий </summary>
        internal static UserLevelType UserLevel
        {
            // The int is cast to the enum without a range check, so a number with no matching
            // member still yields an enum value.
            get { return (UserLevelType)ConvertEx.ToInt( ExecuteScalarStoredProcedure( "spDW_GetUserLevel" ) ); }
        }

        public static DataTable ContractClientList
        {
            get
            {
                return ExecuteStoredProcedure( "spDW_CCM_ContractClientsList" );
            }
        }

        internal static DataTable ContractStatusList
        {
            get
            {
                return ExecuteStoredProcedure( "spDW_CM_GetContractStatusesList" );
            }
        }

        /// <summary>
        /// Ids of zero or less are sent as DBNull, so either key can be left unset. For example,
        /// clientId 0 with addressId 57 sends ID as NULL and OUTLET_ID as 57.
        /// </summary>
        public static DataTable GetClientDetails( int clientId, long addressId )
        {
            object clId = DBNull.Value;
            object ocId = DBNull.Value;

            if ( clientId > 0 ) { clId = clientId; }
            if ( addressId > 0 ) { ocId = addressId; }

            return ExecuteStoredProcedure( "spDW_CCM_ContractClientDetails", new SqlParameter[] {
                new SqlParameter("ID", clId),
                new SqlParameter("OUTLET_ID", ocId),                    
            } );
        }

        public static DataTable GetClientAverageMonthlySales( int clientId )
        {
            // The one-argument overloads of this and the POC and distributor lookups pass a null
            // outlet list to their full versions.
            return GetClientAverageMonthlySales( clientId, null );
        }

        public static DataTable GetClientAverageMonthlySales( int clientId, string pocList )
        {
            // SqlClient accepts parameter names with or without the leading @, so the mixed naming
            // here addresses the procedure's parameters either way.
            return ExecuteStoredProcedure( "spDW_CCM_ContractClientBeerMonthlyAverageSales",
                new SqlParameter[] {
                    new SqlParameter("ClientID", clientId),
                    new SqlParameter("@ClientOutletsList", pocList)}
            );
        }

        public static DataTable GetClientPOCList( int clientId )
        {
            return GetClientPOCList( clientId, null );
        }

        public static DataTable GetClientPOCList( int clientId, string pocList )
        {
            return ExecuteStoredProcedure( "spDW_CCM_ContractClientOutletTypesCountList",
                new SqlParameter[] {
                    new SqlParameter("CLIENT_ID", clientId),
                    new SqlParameter("@ClientOutletsList", pocList)}
            );
        }

        public static DataTable GetClientDistributorList( int clientId, int distributorListNumber )
        {
            return GetClientDistributorList( clientId, distributorListNumber, null );
        }

        public static DataTable GetClientDistributorList( int clientId, int distributorListNumber, string pocList )
        {
            // The distributor list number is sent as the CHANNEL_ID parameter.
            return ExecuteStoredProcedure( "spDW_CCM_ContractClientDistributors",
                new SqlParameter[] {
                    new SqlParameter("CLIENT_ID", clientId),
                    new SqlParameter("CHANNEL_ID", distributorListNumber),
                    new SqlParameter("@ClientOutletsList", pocList)
                }
            );
        }

        public static DataTable RegionList
        {
            get
            {
                DataTable dataTable = ExecuteStoredProcedure( "spDW_CCM_GetRegions" );

                if ( dataTable != null )
                {
                    // Only the DefaultView is sorted. Rows in the table itself keep the order the
                    // procedure returned, so only controls bound through the view see them sorted
                    // by region name.
                    dataTable.DefaultView.Sort = "Region_name";
                }

                return dataTable;
            }
        }

        public static DataTable GetDistrictList( int regionId )
        {
            return ExecuteStoredProcedure( "spDW_CCM_GetRegionDistricts",
                new SqlParameter[] { new SqlParameter( "Region_ID", regionId ) }
            );
        }

        public static DataTable CityTypeList
        {
            get
            {
                return ExecuteStoredProcedure( "spDW_CCM_GetSettlementType" );
            }
        }

        public static DataTable GetCityList( int districtId, int cityTypeId )
        {
            return ExecuteStoredProcedure( "spDW_CCM_GetDistrictSettlements",
                new SqlParameter[] { 
                    new SqlParameter( "District_ID", districtId ),
                    new SqlParameter( "Settlement_Type", cityTypeId )
                }
            );
        }

        public static DataTable TaxesList
        {
            get
            {
                return ExecuteStoredProcedure( "spDW_CCM_FiscalTypesList" );
            }
        }

        public static DataTable ChannelsList
        {
            get
            {
                return ExecuteStoredProcedure( "spDW_ChannelList" );
            }
        }

        public static DataTable AddressStatusList
        {
            get
            {
                // Each read creates a new table. Rows keep the listed order, so ID 2 comes before
                // 1 and 9.
                return new DataTable()
                {
                    Columns = { { "ID" , typeof( byte ) } , { "Name", typeof( string ) }},
                    Rows = 
                    { 
                        { (byte)2, "Нет изменений" }, 
                        { (byte)1, "Добавлена"},
                        {(byte)9, "Удалена"}
                    }
                };
            }
        }

        public static DataTable GetAddressesList( int clientId )
        {
            return ExecuteStoredProcedure( "spDW_CCM_ContractClientOutletList",
                new SqlParameter[] {
                    new SqlParameter("CLIENT_ID", clientId) }
            );
        }

        /// <summary>
        /// Chooses the update procedure when edit is true and the insert procedure otherwise. It
        /// returns the int from the first result cell, or -1. The catch here mainly covers
        /// exceptions raised while reading client, because database errors are already handled
        /// inside ExecuteStoredProcedure.
        /// </summary>
        public static int InsertClientCommon( ClientDetailsDTO client, bool edit )
        {
            try
            {
                List<SqlParameter> sqlParameters = new List<SqlParameter>
                {
                    new SqlParameter( "ID", client.Id ),
                    new SqlParameter( "LEGAL_NAME", client.Name ),
                    new SqlParameter( "LEGAL_ADDRESS", client.Address ),
                    new SqlParameter( "EDRPOU", client.Edrpou ),
                    new SqlParameter( "IIN", client.Iin ),
                    new SqlParameter( "FISCALTYPE_ID", client.TaxId),
                    new SqlParameter( "CITY_ID", client.CityId ),
                    new SqlParameter( "ACCOUNTANT", client.Bookkeeper ),
                    new SqlParameter( "ACCOUNTANT_PHONE", client.BookkeeperPhone),
                    new SqlParameter( "NOTES", client.Notes ),
                    new SqlParameter( "ASSIGNEE", client.ContactName ),
                    new SqlParameter( "ASSIGNEE_APPOINTMENT", client.ContactPosition ),
                    new SqlParameter( "ASSIGNEE_PHONE", client.ContactPhone ),
                    new SqlParameter( "ASSIGNEE_MOBILE", client.ContactMobile ),
                    new SqlParameter( "ASSIGNEE_EMAIL", client.ContactEmail ),
                };

                // ID must stay first in the list for this to drop it. An insert sends the
                // remaining 14 parameters.
                if ( !edit ) { sqlParameters.RemoveAt( 0 ); }

                object retValue = ExecuteScalarStoredProcedure( edit ? "spDW_CCM_UpdateContractClient" : "spDW_CCM_InsertContractClient", sqlParameters.ToArray() );

                // Only a boxed int is accepted. A long, decimal or DBNull first cell, or no rows
                // at all, falls through to -1.
                if ( retValue != null && retValue is int )
                {
                    return (int)retValue;
                }
            }
            catch ( Exception e )
            {
                // The error message is shown to the user and the method still returns -1.
                ErrorManager.ShowErrorBox( e.Message );
            }

            return -1;
        }

        public static void DeleteClientCommon( ClientDetailsDTO client )
        {
            // Bypasses the wrapper, so no wait indicator is shown and exceptions from the call
            // reach the caller.
            DataAccessLayer.ExecuteStoredProcedure( "spDW_CCM_DeleteContractClient", new SqlParameter[] { new SqlParameter("ID", client.Id) } );
        }

        public static void SetOutletDependentData( int clientId )
        {
            // The returned table is discarded; the call is made only for its effect in the
            // database.
            ExecuteStoredProcedure( "spDW_CCM_SetOutletDependentData", new SqlParameter[] {
                new SqlParameter( "ID", clientId) }
            );
        }

        public static DataTable SaveAddresses( int clientId, string addressesToAdd, string addressesToDelete )
        {
            // Deletions run before insertions. If the delete fails, the error is handled inside
            // ExecuteStoredProcedure, the insert still runs, and only the insert's table is
            // returned.
            ExecuteStoredProcedure( "spDW_CCM_ADDR_DeleteOutlets",
                new SqlParameter[] {
                    new SqlParameter("CLIENT_ID", clientId ),
                    new SqlParameter("OUTLETS_LIST", addressesToDelete) }
            );

            return ExecuteStoredProcedure( "spDW_CCM_ADDR_InsertOutlets",
                new SqlParameter[] {
                    new SqlParameter("CLIENT_ID", clientId),
                    new SqlParameter("OUTLETS_LIST", addressesToAdd) }
            );
        }

        public static DataTable GetContractEfficiency( int contractId )
        {
            return ExecuteStoredProcedure( "spDW_CCM_ContractEfficiencyInvestments", new SqlParameter[] { new SqlParameter( "@ContractId", contractId ) } );
        }

        public static DataTable GetContractSales( int contractId )
        {
            return ExecuteStoredProcedure( "spDW_CCM_ContractSales", new SqlParameter[] { new SqlParameter( "@ContractId", contractId ) } );
        }

        public static DataTable GetContractExpenses( int contractId )
        {
            return ExecuteStoredProcedure( "spDW_CCM_ContractExpenses", new SqlParameter[] { new SqlParameter( "@ContractId", contractId ) } );
        }

        public static DataTable GetAddressesListByOLIDs( string strIdList )
        {
            // The id list string is passed through unchanged; its format is whatever the procedure
            // expects.
            return ExecuteStoredProcedure( "spDW_CCM_GetOutletData",
                new SqlParameter[] { new SqlParameter( "OUTLET_LIST", strIdList ) }
            );
        }

        public static DataTable GetActiveContracts( int clientId )
        {
            return ExecuteStoredProcedure( "spDW_CCM_GetActiveContractsList", new SqlParameter[] { new SqlParameter( "@ClientId", clientId ) } );
        }

        internal static DataTable GetInvestmentDetails( int contractId )
        {
            return ExecuteStoredProcedure( "spDW_CM_GetContractBaseInvestmentIndicators",
                new SqlParameter[] {
                new SqlParameter("CONTRACT_ID", contractId)
            } );
        }

        internal static DataTable PaymentSchemaList
        {
            get { return ExecuteStoredProcedure( "spDW_CM_PaymentSchema" ); }
        }

        internal static DataTable PaymentTypeList
        {
            get { return ExecuteStoredProcedure( "spDW_CM_PaymentKind" ); }
        }

        internal static DataTable GetIndicatorsTable( int contractId )
        {
            return ExecuteStoredProcedure( "spDW_CM_GetContractInvestments", new SqlParameter[] { new SqlParameter( "CONTRACT_ID", contractId ) } );
        }

        internal static DataTable GetClientHistory( int clientId )
        {
            return ExecuteStoredProcedure( "spDW_CCM_GetContractHistory", new SqlParameter[] { new SqlParameter( "@ClientId", clientId ) } );
        }

        internal static bool GetHasAccessToAddresses( int clientId )
        {
            // A single parameter is passed through params as a one-element array. The first result
            // cell is converted to bool.
            return ConvertEx.ToBool( ExecuteScalarStoredProcedure( "spDW_CCM_UserHasAccessToAllClientOutlets", new SqlParameter( "CLIENT_ID", clientId ) ) );
        }

        private static DataTable ExecuteStoredProcedure( string spName )
        {
            // The null list makes the next overload call DataAccessLayer without parameters.
            return ExecuteStoredProcedure( spName, null );
        }

        private static DataTable ExecuteStoredProcedure( string spName, params SqlParameter[] paramList )
        {
            // StopWait is placed after the catch, so the indicator is closed both after success
            // and after a handled failure.
            WaitManager.StartWait();
            DataTable retTable = null;
            try
            {
                // Only an explicit null reaches the parameterless call. Any params call, even with
                // one parameter, arrives here as an array.
                DataSet ds = paramList != null ?
                    DataAccessLayer.ExecuteStoredProcedure( spName, paramList ) :
                    DataAccessLayer.ExecuteStoredProcedure( spName );

                // Extra result tables are dropped, and a result with no tables leaves retTable
                // null.
                if ( ds != null && ds.Tables.Count > 0 ) { retTable = ds.Tables[0]; }
            }
            catch ( Exception e )
            {
                ExceptionHandler.HandleException( e );
            }

            WaitManager.StopWait();
            return retTable;
        }

        /// <summary>
        /// Returns the first column of the first row, or null when the query failed or returned no
        /// rows. A database NULL in that cell comes back as DBNull.Value, not null.
        /// </summary>
        private static object ExecuteScalarStoredProcedure( string spName, params SqlParameter[] paramList )
        {
            DataTable tbl = ExecuteStoredProcedure( spName, paramList );
            if ( tbl != null && tbl.Rows.Count > 0 )
            {
                return tbl.Rows[0][0];
            }

            return null;
        }
    }
}
