/*
 * Exposes the contract-management stored procedures as static members. Each member turns typed
 * arguments into SqlParameters and returns one of three things: the procedure's first result
 * table, a scalar converted to int, decimal, byte array or enum, or nothing. Nearly every call
 * goes through the private helper pair near the end. Those helpers show the wait indicator, run
 * the procedure through DataAccessLayer, hand any exception to ExceptionHandler and close the
 * indicator, so a failed call usually reaches its caller as a null table or null scalar rather
 * than as an exception. The one piece of shared state is a status lookup table that is built on
 * first use.
 */
using System;
using System.Collections.ObjectModel;
using System.Data;
using System.Data.SqlClient;
using System.Data.SqlTypes;
using Ixvonex.Reports.BaseReportControl.Utility;
using Ixvonex.Reports.Common;
using Ixvonex.Reports.Common.Enums;
using Ixvonex.Reports.Common.WaitWindow;
using Ixvonex.Reports.DataAccess;

namespace SyraRix.Reports.ContractMgmt
{
    /// <summary>
    /// Stateless apart from the cached status table, so members can be called in any order. Each
    /// call opens its own round trip through DataAccessLayer.
    /// </summary>
    internal static class DataProvider
    {
        /// <summary>
        /// Backing field for AddressStatusTable. It stays null until that property is first read
        /// and is never reset afterwards.
        /// </summary>
        private static DataTable _addressStatusTable;

        /// <summary>
        /// Runs the procedure on every read, with no caching. Reading the property twice means two
        /// database calls, and each read returns a new table, or null if the call failed.
        /// </summary>
        internal static DataTable ContractList
        {
            get { return ExecuteStoredProcedure("spDW_CM_ContractsList"); }
        }

        /// <summary>
        /// Builds a fresh collection on each read from the first column of every row the procedure
        /// returns. Each value is converted to int and cast to AccessLevelType.
        /// </summary>
        internal static Collection<AccessLevelType> AccessLevel
        {
            get
            {
                var _AccessLevelTypeCollection = new Collection<AccessLevelType>();
                var _Table = ExecuteStoredProcedure("spDW_CM_GetAccessLevel");
                // A null table, meaning the helper caught an error, and a table with no rows both
                // fall through to the empty collection. Callers therefore never receive null from
                // this property.
                if (_Table != null && _Table.Rows.Count > 0)
                {
                    foreach (DataRow _Row in _Table.Rows)
                    {
                        // Only column 0 is read, so any extra columns the procedure returns are
                        // ignored. The cast does not check that the integer is a defined
                        // AccessLevelType member.
                        _AccessLevelTypeCollection.Add((AccessLevelType)ConvertEx.ToInt(_Row[0]));
                    }
                }
                return _AccessLevelTypeCollection;
            }
        }

        /// <summary>
        /// Takes the procedure's single scalar, converts it to int and casts it to UserLevelType.
        /// The database is queried again on every read.
        /// </summary>
        internal static UserLevelType UserLevel
        {
            get { return (UserLevelType)ConvertEx.ToInt(ExecuteScalarStoredProcedure("spDW_CM_GetUserLevel")); }
        }

        internal static DataTable ClientList
        {
            get { return ExecuteStoredProcedure("spDW_CM_ContractClientsList"); }
        }

        internal static DataTable ContractStatusList
        {
            get { return ExecuteStoredProcedure("spDW_CM_GetContractStatusesList"); }
        }

        internal static DataTable ChannelList
        {
            get { return ExecuteStoredProcedure("spDW_ChanelTypeList"); }
        }

        internal static DataTable PaymentSchemaList
        {
            get { return ExecuteStoredProcedure("spDW_CM_PaymentSchema"); }
        }

        internal static DataTable CompetitorList
        {
            get { return ExecuteStoredProcedure("spDW_GetConcurrentBrands"); }
        }

        internal static DataTable PaymentTypeList
        {
            get { return ExecuteStoredProcedure("spDW_CM_PaymentKind"); }
        }

        internal static DataTable BudgetTypeList
        {
            get { return ExecuteStoredProcedure("spDW_CM_BudgetTypes"); }
        }

        internal static DataTable BudgetOwnerList
        {
            get { return ExecuteStoredProcedure("spDW_CM_BudgetOwners"); }
        }

        /// <summary>
        /// Lookup table built on the client, not loaded from the database. It has an int ID column
        /// and a string Name column, and is meant for binding address status values to display
        /// names.
        /// </summary>
        internal static DataTable AddressStatusTable
        {
            get
            {
                // After the first read, the same DataTable instance is returned to every caller.
                // Any rows or columns a caller adds or removes are therefore seen by all later
                // readers.
                if (_addressStatusTable != null)
                {
                    return _addressStatusTable;
                }

                // The column names ID and Name are the contract for consumers that look up values
                // by column. Renaming them would break any code that binds to these names.
                _addressStatusTable = new DataTable();
                _addressStatusTable.Columns.Add("ID", typeof(int));
                _addressStatusTable.Columns.Add("Name", typeof(string));

                // The rows are added in display order, not ID order: 2, 1, 9, -1. Callers relying
                // on row position get that sequence.
                _addressStatusTable.Rows.Add(new object[] { 2, "Нет изменений" });       // Without changes
                _addressStatusTable.Rows.Add(new object[] { 1, "Добавлена" });        // Inserted
                _addressStatusTable.Rows.Add(new object[] { 9, "Удалена" });        // Deleted
                _addressStatusTable.Rows.Add(new object[] { -1, "Изменена" });       // Changed

                return _addressStatusTable;
            }
        }

        internal static DataTable AdvertEventList
        {
            get { return ExecuteStoredProcedure("spDW_CM_ADVERTISMENT_GetAvailableAdvertismentActivities"); }
        }

        internal static DataTable AdvertMediumList
        {
            get { return ExecuteStoredProcedure("spDW_CM_ADVERTISMENT_GetAvailableAdvertismentMediums"); }
        }

        /// <summary>
        /// Convenience overload that asks for the promotional outlet list by passing false for the
        /// control-group flag.
        /// </summary>
        internal static DataTable GetAddressesList(int contractId)
        {
            return GetAddressesList(contractId, false);
        }

        /// <summary>
        /// Sends the control-group flag as a bool parameter, so the procedure picks control or
        /// promotional outlets for the given contract.
        /// </summary>
        internal static DataTable GetAddressesList(int contractId, bool isControlGr)
        {
            try
            {
                // Database errors are already caught inside ExecuteStoredProcedure, which returns
                // null. This method then passes that null to its caller as well.
                var result = ExecuteStoredProcedure("spDW_CM_GetContractOutletList", new SqlParameter("CONTRACT_ID", contractId), new SqlParameter("ShowControlOutlets", isControlGr));
                return result;
            }
            catch (Exception ex)
            {
                // Shows only the exception message to the user. The method then returns null, so
                // callers must check for null before binding the result.
                ErrorManager.ShowErrorBox(ex.Message);
            }
            return null;

        }

        /// <summary>
        /// The channel is passed as object, so DBNull or a boxed id can be given as it stands. The
        /// two outlet lists are passed as strings without any change.
        /// </summary>
        public static DataTable GetClientOutlets(int clientId, object chanel, string promoOutlets, string controlOutlets)
        {
            try
            {
                var result = ExecuteStoredProcedure("spDW_CM_ADDR_GetContractClientAccesibleOutlets",
                                                    new SqlParameter("CLIENT_ID", clientId),
                                                    new SqlParameter("TRADE_CHANNEL", chanel),
                                                    new SqlParameter("PROMOTIONAL_OUTLETS", promoOutlets),
                                                    new SqlParameter("CONTROL_OUTLETS", controlOutlets)
                                                    );
                return result;
            }
            catch (Exception ex)
            {
                ErrorManager.ShowErrorBox(ex.Message);
            }
            return null;
        }

        /// <summary>
        /// Loads outlet rows for a list of outlet ids, sized to the planned contract start and
        /// term.
        /// </summary>
        internal static DataTable GetAddressesListByOLIDs(string strIdList, DateTime dateSignPlanned, int contractTerm, object channel)
        {
            try
            {
                var result = ExecuteStoredProcedure("spDW_CM_GetOutletData",
                    new SqlParameter("OUTLET_LIST", strIdList),
                    new SqlParameter("CONTRACT_START", (dateSignPlanned == DateTime.MinValue) ? DBNull.Value : (object)dateSignPlanned),
                    new SqlParameter("CONTRACT_TERM_LENGTH", contractTerm),
                    new SqlParameter("CONTRACT_CHANNEL", channel));
                return result;
            }
            catch (Exception ex)
            {
                ErrorManager.ShowErrorBox(ex.Message);
            }
            return null;
        }

        internal static DataTable GetCommonDetails(int contractId)
        {
            var result = ExecuteStoredProcedure("spDW_CM_ContractBriefDetails",
                                                new SqlParameter("ID", contractId));

            return result;
        }

        /// <summary>
        /// Sends the brief details as one XML parameter. The shape of that XML is defined by the
        /// procedure, not by this code.
        /// </summary>
        internal static DataTable SetCommonDetails(SqlXml sqlXml)
        {
            var result = ExecuteStoredProcedure("spDW_CM_SetContractBriefDetails",
                            new SqlParameter("BRIEF_DETAILS", sqlXml));
            return result;
        }

        internal static DataTable GetDetailsClientBreif(int clientId)
        {
            var result = ExecuteStoredProcedure("spDW_CM_ContractClientBriefDetails",
                                                new SqlParameter("CLIENT_ID", clientId));
            return result;
        }

        /// <summary>
        /// Loads average past monthly sales either for a saved contract or for a list of outlets
        /// not yet tied to a contract. The competitor flag chooses which sales figures the
        /// procedure returns.
        /// </summary>
        internal static DataTable GetDetailsSalesAvg(int contractId, string strAddressList, bool competitor)
        {
            var result = ExecuteStoredProcedure("spDW_CM_PastAverageMonthlyBeerSales",
                new SqlParameter("ID", contractId),
                new SqlParameter("ClientOutletsList", (contractId > 0) ? string.Empty : strAddressList),
                new SqlParameter("CONCURRENT_SALES", competitor));

            return result;
        }

        internal static DataTable SetDetailsSalesAvgCompetitors(int contractId, SqlXml sqlXml)
        {
            var result = ExecuteStoredProcedure("spDW_CM_SetPastAverageMonthlyBeerSalesForConcurrents",
                                                new SqlParameter("CONTRACT_ID", contractId),
                                                new SqlParameter("CONCURRENTSALES_LIST", sqlXml)
                                                );
            return result;
        }

        /// <summary>
        /// Uses the same rule as GetDetailsSalesAvg: a positive contractId blanks the outlet list.
        /// The channel id is always sent, whichever source is used.
        /// </summary>
        internal static DataTable GetDetailsDistributorList(int contractId, string strAddressList, int channelId)
        {
            var result = ExecuteStoredProcedure("spDW_CM_PastDistributors",
                                                new SqlParameter("CONTRACT_ID", contractId),
                                                new SqlParameter("ClientOutletsList", (contractId > 0) ? string.Empty : strAddressList),
                                                new SqlParameter("CHANNEL_ID", channelId)
                                                );

            return result;
        }

        /// <summary>
        /// Same saved-contract versus outlet-list rule as the two methods above, with no extra
        /// filter.
        /// </summary>
        internal static DataTable GetDetailsPOCList(int contractId, string strAddressList)
        {
            var result = ExecuteStoredProcedure("spDW_CM_PastOutletsDepository",
                                                new SqlParameter("CONTRACT_ID", contractId),
                                                new SqlParameter("ClientOutletsList", (contractId > 0) ? string.Empty : strAddressList));

            return result;
        }

        internal static DataTable GetPhotoList(int contractId)
        {
            var result = ExecuteStoredProcedure("spDW_CM_GetPhotoList", new SqlParameter("CONTRACT_ID", contractId));
            return result;
        }

        /// <summary>
        /// Fetches one stored binary by id as a scalar and converts it to a byte array. A failed
        /// call gives a null scalar to the converter.
        /// </summary>
        internal static byte[] GetPhoto(int photoId)
        {
            object photoData = ExecuteScalarStoredProcedure("spDW_CM_GetPhotoByID", new SqlParameter("BINARYDATA_ID", photoId));
            return ConvertEx.ToBytesArray(photoData);
        }

        /// <summary>
        /// Inserts a contract and returns the scalar the procedure produces, converted to int. The
        /// channel enum is sent as its underlying integer.
        /// </summary>
        internal static int CreateNewContract(int clientId, ChannelType channelType, DateTime dateSignPlanned, int contractTerm)
        {
            object result = ExecuteScalarStoredProcedure("spDW_CM_InsertNewContract",
                                                         new SqlParameter("CLIENT_ID", clientId),
                                                         new SqlParameter("CHANNEL_ID", (int)channelType),
                                                         new SqlParameter("PLANNED_SIGN_DATE", dateSignPlanned),
                                                         new SqlParameter("CONTRACT_LENGTH", contractTerm)
                                                        );
            return ConvertEx.ToInt(result);
        }

        /// <summary>
        /// Returns the procedure's scalar as an int. The meaning of each value is set by the
        /// procedure.
        /// </summary>
        internal static int GetHasAccessToAddresses(int contractId)
        {
            object result = ExecuteScalarStoredProcedure("spDW_CM_UserHasAccessToAllContractPromoOutlets", new SqlParameter("CONTRACT_ID", contractId));
            return ConvertEx.ToInt(result);
        }

        /// <summary>
        /// Stores a file's name and bytes against a contract. The int result is the procedure's
        /// scalar converted to int.
        /// </summary>
        internal static int InsertFile(int contractId, string fileName, byte[] fileData)
        {
            object res = ExecuteScalarStoredProcedure("spDW_CM_InsertPhoto",
                                                      new SqlParameter("CONTRACT_ID", contractId),
                                                      new SqlParameter("BINARYDATA_NAME", fileName),
                                                      new SqlParameter("BINARY_DATA", fileData));
            return ConvertEx.ToInt(res);
        }

        /// <summary>
        /// Deletes a stored binary by id. It uses the same id parameter name as GetPhoto.
        /// </summary>
        internal static int DeleteFile(int docId)
        {
            object res = ExecuteScalarStoredProcedure("spDW_CM_DeletePhoto", new SqlParameter("BINARYDATA_ID", docId));
            return ConvertEx.ToInt(res);
        }

        internal static DataTable GetInvestmentDetails(int contractId)
        {
            var result = ExecuteStoredProcedure("spDW_CM_GetContractBaseInvestmentIndicators", new SqlParameter("CONTRACT_ID", contractId));
            return result;
        }

        internal static DataTable SetInvestmentsFields(int contractId, SqlXml sqlXml)
        {
            var result = ExecuteStoredProcedure("spDW_CM_SetContractInvestmentsBaseIndicators",
                                                new SqlParameter("CONTRACT_ID", contractId), new SqlParameter("XML_DATA", sqlXml));
            return result;
        }

        internal static DataTable SetExpensesPlan(int contractId, SqlXml xmlCostList)
        {
            var result = ExecuteStoredProcedure("spDW_CM_SetExpensesPlan",
                                                new SqlParameter("CONTRACT_ID", contractId),
                                                new SqlParameter("EXPENSES_LIST_XML", xmlCostList));

            return result;
        }

        internal static DataTable GetExpensesPlan(int contractId)
        {
            return ExecuteStoredProcedure("spDW_CM_GetExpensesPlan", new SqlParameter("CONTRACT_ID", contractId));
        }

        internal static DataTable GetIndicatorsTable(int contractId)
        {
            var result = ExecuteStoredProcedure("spDW_CM_GetContractInvestments", new SqlParameter("CONTRACT_ID", contractId));
            return result;
        }

        internal static DataTable SetIndicatorsTable(int contractId, SqlXml sqlXml)
        {
            // A null XML argument is sent as SQL NULL rather than as a null SqlXml reference.
            var result = ExecuteStoredProcedure("spDW_CM_SetContractInvestments",
                                                new SqlParameter("CONTRACT_ID", contractId),
                                                new SqlParameter("XML_DATA", (sqlXml != null) ? (object)sqlXml : DBNull.Value));

            return result;
        }

        /// <summary>
        /// Applies the same null-to-DBNull rule as SetIndicatorsTable.
        /// </summary>
        internal static DataTable SetIndicatorsSumTable(int contractId, SqlXml sqlXml)
        {
            var result = ExecuteStoredProcedure("spDW_CM_SetContractBaseInvestmentIndicatorsSummary",
                                                new SqlParameter("CONTRACT_ID", contractId),
                                                new SqlParameter("XML_DATA", (sqlXml != null)? (object)sqlXml: DBNull.Value));

            return result;
        }

        internal static DataTable GetCompetitors(int contractId)
        {
            var result = ExecuteStoredProcedure("spDW_CM_ConcurentContractsList", new SqlParameter("CONTRACT_ID", contractId));
            return result;
        }

        /// <summary>
        /// Sends the client and contract ids to the procedure. The client parameter name keeps its
        /// leading @ as written.
        /// </summary>
        internal static DataTable GePreviousContract(int clientId, int contractId)
        {
            var result = ExecuteStoredProcedure("spDW_CM_PreviouseLorvaTorContract", new SqlParameter("@CLIENT_ID", clientId), new SqlParameter("CONTRACT_ID", contractId));
            return result;
        }

        internal static DataTable SetCompetitors(int contractId, SqlXml xmlCompetitorList)
        {
            var result = ExecuteStoredProcedure("spDW_CM_SetConcurentContracts", new SqlParameter("CONTRACT_ID", contractId), new SqlParameter("XML_DATA", xmlCompetitorList));
            return result;
        }

        internal static DataTable SetBudgetPlan(int contractId, SqlXml xml)
        {
            var result = ExecuteStoredProcedure("spDW_CM_SetContractBudgetPlan",
                                                new SqlParameter("CONTRACT_ID", contractId),
                                                new SqlParameter("XML_DATA", xml)
                                                );
            return result;
        }

        internal static DataTable GetBudgetPlan(int contractId)
        {
            // Zero counts as "no contract". For example, contractId 0 sends SQL NULL, while 17
            // sends 17.
            var result = ExecuteStoredProcedure("spDW_CM_GetContractBudgetPlan",
                                                new SqlParameter("CONTRACT_ID", (contractId == 0) ? (object)DBNull.Value : contractId)
                                                );
            return result;
        }

        /// <summary>
        /// Passes the caller's decimal separator character through to the procedure, together with
        /// a contract id and an outlet list string.
        /// </summary>
        internal static DataTable GetIndicators(int contractId, char decimalDelimiter, string strAddressList)
        {
            var result = ExecuteStoredProcedure("spDW_CM_GetOutletsStateIndicators",
                                                new SqlParameter("CONTRACT_ID", contractId),
                                                new SqlParameter("PREFFERED_DECIMAL_SEPARATOR", decimalDelimiter),
                                                new SqlParameter("OUTLETS_LIST", strAddressList));
            return result;
        }

        internal static DataTable GetAdvertDetails(int contractId)
        {
            var result = ExecuteStoredProcedure("spDW_CM_ADVERTISMENT_GetContractBaseInfo", new SqlParameter("CONTRACT_ID", contractId));
            return result;
        }

        /// <summary>
        /// Both values are taken as object and passed through without conversion, so the caller
        /// decides between a string and DBNull.
        /// </summary>
        internal static DataTable SetAdvertDetails(int contractId, object strIsAdvertisement, object strCompanyPartner)
        {
            var result = ExecuteStoredProcedure("spDW_CM_ADVERTISMENT_SetContractBaseInfo", new SqlParameter("CONTRACT_ID", contractId), new SqlParameter("ADVERTISMENT_DESCRIPTION", strIsAdvertisement),
                                                new SqlParameter("SPONSOR_COMPANY", strCompanyPartner));

            return result;
        }

        internal static DataTable GetAdvertEvents(int contractId)
        {
            var result = ExecuteStoredProcedure("spDW_CM_ADVERTISMENT_GetContractAdvertismentActivities", new SqlParameter("CONTRACT_ID", contractId));
            return result;
        }

        internal static DataTable SetAdvertEvents(int contractId, SqlXml sqlXml)
        {
            var result = ExecuteStoredProcedure("spDW_CM_ADVERTISMENT_SetContractAdvertismentActivities", new SqlParameter("CONTRACT_ID", contractId), new SqlParameter("ADVERTISMENT_ACTIVITIES_LIST", sqlXml));
            return result;
        }

        internal static DataTable SetConditionsBySKU(int contractId, SqlXml sqlXml)
        {
            var result = ExecuteStoredProcedure("spDW_CM_CT_SetContractVolumeTerms", new SqlParameter("CONTRACT_ID", contractId), new SqlParameter("XML_DATA", sqlXml));
            return result;
        }

        internal static DataTable GetConditionsBySKU(int contractId)
        {
            return ExecuteStoredProcedure("spDW_CM_CT_GetContractVolumeTerms", new SqlParameter("CONTRACT_ID", contractId));
        }

        internal static DataTable GetAdvertMediums(int contractId)
        {
            var result = ExecuteStoredProcedure("spDW_CM_ADVERTISMENT_GetContractAdvertismentMediums", new SqlParameter("CONTRACT_ID", contractId));
            return result;
        }

        internal static DataTable SetAdvertMedium(int contractId, SqlXml sqlXml)
        {
            var result = ExecuteStoredProcedure("spDW_CM_ADVERTISMENT_SetContractAdvertismentMediums", new SqlParameter("CONTRACT_ID", contractId), new SqlParameter("ADVERTISMENT_MEDIUMS_LIST", sqlXml));
            return result;
        }

        internal static DataTable GetAdvertPlannedChanges(int contractId)
        {
            var result = ExecuteStoredProcedure("spDW_CM_ADVERTISMENT_GetContractAdvertismentPlannedChanges", new SqlParameter("CONTRACT_ID", contractId));
            return result;
        }

        internal static DataTable SetAdvertPlannedChanges(int contractId, SqlXml sqlXml)
        {
            var result = ExecuteStoredProcedure("spDW_CM_ADVERTISMENT_SetContractAdvertismentPlannedChanges", new SqlParameter("CONTRACT_ID", contractId), new SqlParameter("ADVERTISMENT_CHANGES_LIST", sqlXml));
            return result;
        }

        internal static DataTable GetAdvertPlannedAdvert(int contractId)
        {
            var result = ExecuteStoredProcedure("spDW_CM_ADVERTISMENT_GetContractPlannedPromotionalActivity", new SqlParameter("CONTRACT_ID", contractId));
            return result;
        }

        internal static DataTable SetAdvertPlannedAdvert(int contractId, SqlXml sqlXml)
        {
            var result = ExecuteStoredProcedure("spDW_CM_ADVERTISMENT_SetContractPlannedPromotionalActivity", new SqlParameter("CONTRACT_ID", contractId), new SqlParameter("ADVERTISMENT_PLANNEDACTIVITY", sqlXml));
            return result;
        }

        /// <summary>
        /// Sends the current status as its integer value. The procedure returns the statuses
        /// allowed next for this contract.
        /// </summary>
        internal static DataTable GetNextContractStatuses(int contractId, ContractStatus status)
        {
            var result = ExecuteStoredProcedure("spDW_CM_GetPossibleContractStatuses",
                                                new SqlParameter("CONTRACT_ID", contractId),
                                                new SqlParameter("CURRENT_STATE", (int)status));
            return result;
        }

        /// <summary>
        /// Returns the procedure's scalar converted to int.
        /// </summary>
        internal static int DeleteContract(int contractId)
        {
            var result = ExecuteScalarStoredProcedure("spDW_CM_DeleteContract", new SqlParameter("CONTRACT_ID", contractId));
            return ConvertEx.ToInt(result);
        }

        /// <summary>
        /// Casts the converted scalar to ContractStatus without checking that the value is a
        /// defined member.
        /// </summary>
        internal static ContractStatus GetContractStatus(int contractId)
        {
            var result = ExecuteScalarStoredProcedure("spDW_CM_GetContractStatus", new SqlParameter("CONTRACT_ID", contractId));
            return (ContractStatus)ConvertEx.ToInt(result);
        }

        /// <summary>
        /// Sends the new status as its integer value and returns the procedure's scalar as an int.
        /// </summary>
        internal static int SetContractStatus(int contractId, ContractStatus status)
        {
            var result =
                ExecuteScalarStoredProcedure("spDW_CM_SetContractStatus",
                                             new SqlParameter("CONTRACT_ID", contractId),
                                             new SqlParameter("CONTRACT_STATUS_ID", (int)status));

            return ConvertEx.ToInt(result);
        }

        /// <summary>
        /// Sends two outlet lists in one call, one to add and one to remove, for either the control
        /// or the promotional group of a contract.
        /// </summary>
        internal static int SetPocAddressesList(int contractId, bool isControlGroup, string pocListInsert, string pocListDelete)
        {
            // A null or empty list becomes SQL NULL. For example, passing "" for the delete list
            // with a non-empty insert list makes the call insert only.
            var result =
                ExecuteScalarStoredProcedure("spDW_CM_ADDR_SetContractOutletsList",
                                             new SqlParameter("CONTRACT_ID", contractId),
                                             new SqlParameter("IS_CONTROL", isControlGroup),
                                             new SqlParameter("OUTLETS_TO_INSERT", (string.IsNullOrEmpty(pocListInsert)) ? (object)DBNull.Value : pocListInsert),
                                             new SqlParameter("OUTLETS_TO_DELETE", (string.IsNullOrEmpty(pocListDelete)) ? (object)DBNull.Value : pocListDelete)
                                             );
            return ConvertEx.ToInt(result);
        }

        /// <summary>
        /// Asks the database to recalculate indicators for one cell or a wider scope. It sends the
        /// current base indicators, the investment summary and, optionally, the edited indicators
        /// as XML.
        /// </summary>
        internal static DataTable GetDynamicIndicatorsByField(
            int contractId,
            int indicatorId,
            int periodColumnNum,
            bool isPlanColumn,
            SqlXml xmlBaseIndicators,
            SqlXml xmlInvestmentSummary,
            SqlXml xmlIndicators)
        {
            // Zero for indicatorId or periodColumnNum becomes SQL NULL; for example,
            // periodColumnNum 0 sends no period. A null xmlIndicators also becomes DBNull. The
            // base indicator and summary XML are sent exactly as given.
            var result = ExecuteStoredProcedure("spDW_CM_GetDynamicIndicators",
                                                new SqlParameter("ContractId", contractId),
                                                new SqlParameter("IndicatorId", (indicatorId == 0) ? (object)DBNull.Value : (object)indicatorId),
                                                new SqlParameter("PeriodId", (periodColumnNum == 0) ? (object)DBNull.Value : (object)periodColumnNum),
                                                new SqlParameter("IsPlan", isPlanColumn),
                                                new SqlParameter("BaseIndicators", xmlBaseIndicators),
                                                new SqlParameter("InvestmentSummary", xmlInvestmentSummary),
                                                new SqlParameter("Indicators", (xmlIndicators != null) ? (object)xmlIndicators : DBNull.Value)
                                                );
            return result;
        }

        internal static DataTable GetConditionsFields(int contractId)
        {
            var result = ExecuteStoredProcedure("spDW_CM_CT_GetCommonConditions",
                                                new SqlParameter("CONTRACT_ID", contractId));
            return result;
        }

        /// <summary>
        /// Stores whether extra SKUs may be added under the contract's common conditions. Returns
        /// the procedure's scalar converted to int.
        /// </summary>
        internal static int SetConditionsFields(int contractId, bool allowAddSku)
        {
            var result = ExecuteScalarStoredProcedure("spDW_CM_CT_SetCommonConditions",
                                                      new SqlParameter("CONTRACT_ID", contractId), new SqlParameter("ALLOW_ADD_SKU", allowAddSku));
            return ConvertEx.ToInt(result);
        }

        internal static void RecalcVPlan(int contractId)
        {
            // Unlike most members, this calls DataAccessLayer directly. No wait indicator is
            // shown, and any exception reaches the caller instead of ExceptionHandler.
            DataAccessLayer.ExecuteNonQueryStoredProcedure("spDW_CM_Recalculate_VPlan", new SqlParameter("Contract_ID", contractId));
        }

        #region CommonList stored procedure execution

        /// <summary>
        /// Parameterless overload. Passing null gives the helper a null paramList, so the
        /// parameterless DataAccessLayer overload is chosen.
        /// </summary>
        private static object ExecuteScalarStoredProcedure(string spName)
        {
            return ExecuteScalarStoredProcedure(spName, null);
        }

        /// <summary>
        /// Shared scalar path for every scalar member that goes through the helpers. It returns
        /// null whenever an exception was caught.
        /// </summary>
        private static object ExecuteScalarStoredProcedure(string spName, params SqlParameter[] paramList)
        {
            object value = null;
            // Started before the try, so the finally block always has a matching StopWait, whether
            // the call succeeds or throws.
            WaitManager.StartWait();

            try
            {
                // A null paramList arises only from the parameterless overload above. A params
                // call with arguments always gives an array.
                value = (paramList != null) ? DataAccessLayer.ExecuteScalarStoredProcedure(spName, paramList) : DataAccessLayer.ExecuteScalarStoredProcedure(spName);
            }
            catch (Exception ex)
            {
                // The exception is handled here and not re-thrown. The caller then gets the
                // initial null, which ConvertEx converts in the callers.
                ExceptionHandler.HandleException(ex);
            }
            finally
            {
                WaitManager.StopWait();
            }

            return value;
        }

        /// <summary>
        /// Parameterless overload that passes a null parameter array to the main helper.
        /// </summary>
        private static DataTable ExecuteStoredProcedure(string spName)
        {
            return ExecuteStoredProcedure(spName, null);
        }

        /// <summary>
        /// Shared path for every table-returning member that goes through the helpers. Only the
        /// first table of the returned DataSet is kept.
        /// </summary>
        private static DataTable ExecuteStoredProcedure(string spName, params SqlParameter[] paramList)
        {
            DataTable dt = null;
            WaitManager.StartWait();
            try
            {
                // With no parameters, this passes an explicit empty array rather than calling a
                // parameterless overload. That differs from the scalar helper.
                var ds = (paramList != null) ? DataAccessLayer.ExecuteStoredProcedure(spName, paramList) : DataAccessLayer.ExecuteStoredProcedure(spName, new SqlParameter[] { });
                // A null DataSet or one with no tables leaves dt null. Any second or later result
                // set from the procedure is dropped.
                if (ds != null && ds.Tables.Count > 0)
                {
                    dt = ds.Tables[0];
                }
            }
            catch (Exception ex)
            {
                // The exception is handled and not re-thrown, so a database failure reaches the
                // caller as a null table.
                ExceptionHandler.HandleException(ex);
            }
            finally
            {
                WaitManager.StopWait();
            }

            return dt;
        }

        /// <summary>
        /// Returns the procedure's scalar converted to decimal.
        /// </summary>
        public static decimal GetAverageMacoPerDal(int contractId)
        {
            object res = ExecuteScalarStoredProcedure("spDW_CM_GetAverageMacoPerDal", new SqlParameter("CONTRACT_ID", contractId));
            return ConvertEx.ToDecimal(res);
        }

        /// <summary>
        /// Calls DataAccessLayer directly, bypassing the wait indicator and the shared exception
        /// handling. Database errors therefore reach the caller.
        /// </summary>
        public static void SetOutletComment(int contractId, long olId, string commentText)
        {
            DataAccessLayer.ExecuteNonQueryStoredProcedure("spDW_CM_SetOutletComment", new SqlParameter("CONTRACT_ID", contractId), new SqlParameter("OL_ID", olId), new SqlParameter("Comment", commentText));
        }

        /// <summary>
        /// Returns true only when the procedure's scalar converts to 0. For example, a scalar of 1
        /// gives false, which callers read as the number being rejected.
        /// </summary>
        public static bool CheckContractNo(int contractId, string contractNo)
        {
            object res = ExecuteScalarStoredProcedure("spDW_CM_CheckContractNo", new SqlParameter("contractId", contractId), new SqlParameter("contractNo", contractNo));
            return (0 == ConvertEx.ToInt(res));
        }

        #endregion
    }
}
