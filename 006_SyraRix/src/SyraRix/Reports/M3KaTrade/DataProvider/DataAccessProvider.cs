/*
 * Wraps the stored procedure calls for the KaTrade planning report. It reads staff, SKU, indicator
 * and network plans, SKU groups, KPIs and focus text, and writes changed plan rows, SKU group
 * configs, SKU trees, KPI settings and focus text. Every method opens the shared DataAccessLayer
 * connection and runs one procedure inside try, then closes the connection in finally, so it is
 * released even when the procedure call throws. Read methods hand back only the first table of the
 * result set. Most save methods move the given date to the first day of its month before sending
 * it.
 */
using System;
using System.Data.SqlClient;
using System.Data;
using Ixvonex.Reports.DataAccess;
using Ixvonex.Reports.BaseReportControl.Utility;
using System.Data.SqlTypes;

namespace SyraRix.Reports.M3KaTrade.DataProvider
{
    /// <summary>
    /// Holds only static methods and no fields, so calls carry no state between them and can be
    /// made in any order.
    /// </summary>
    class DataAccessProvider
    {
        /// <summary>
        /// Returns the first table the staff procedure yields for the given level, parent id and
        /// date, or null when the procedure returns no data set or a data set without tables.
        /// </summary>
        public static DataTable GetPersonnel(string level, long parentId, DateTime date)
        {
            DataTable result = null;
            // The open call sits before try, so if opening fails the finally block is not reached
            // and CloseConnection is not called.
            DataAccessLayer.OpenConnection();
            try
            {
                DataSet resultDataSet = DataAccessLayer.ExecuteStoredProcedure("spDW_M1_KaTrade_GetStaffByLevel",
                    new SqlParameter("@StaffLevel", level),
                    new SqlParameter("@Parent_ID", parentId),
                    new SqlParameter("@date", date)
                );
                // Both a null data set and one with zero tables leave result null, so callers must
                // handle null, not only an empty table.
                if (resultDataSet != null)
                {
                    if (resultDataSet.Tables.Count > 0)
                    {
                        result = resultDataSet.Tables[0];
                    }
                }
            }
            finally
            {
                DataAccessLayer.CloseConnection();
            }
            // Any tables after the first one are ignored.
            return result;
        }

        /// <summary>
        /// Passes the whole id list as one string parameter, so the caller must build it in the
        /// form the procedure parses; the result follows the same first-table-or-null rule.
        /// </summary>
        public static DataTable GetNewStaffId(string level, string idListStr)
        {
            DataTable result = null;
            DataAccessLayer.OpenConnection();
            try
            {
                DataSet resultDataSet = DataAccessLayer.ExecuteStoredProcedure("spDW_KaTrade_GetNewStaffId",
                    new SqlParameter("@StaffLevel", level),
                    new SqlParameter("@idListStr", idListStr)
                );
                if (resultDataSet != null)
                {
                    if (resultDataSet.Tables.Count > 0)
                    {
                        result = resultDataSet.Tables[0];
                    }
                }
            }
            finally
            {
                DataAccessLayer.CloseConnection();
            }
            return result;
        }

        /// <summary>
        /// The date is passed through unchanged here, while SaveSKUPlanChangedRow sends the first
        /// day of the month.
        /// </summary>
        public static DataTable GetSKUPlan(int dsmId, DateTime date)
        {
            DataTable result = null;
            DataAccessLayer.OpenConnection();
            try
            {
                DataSet resultDataSet = DataAccessLayer.ExecuteStoredProcedure("spDW_KaTrade_SKUPlanGet",
                    new SqlParameter("@DSM_ID", dsmId),
                    new SqlParameter("@date", date)
                );
                if (resultDataSet != null)
                {
                    if (resultDataSet.Tables.Count > 0)
                    {
                        result = resultDataSet.Tables[0];
                    }
                }
            }
            finally
            {
                DataAccessLayer.CloseConnection();
            }
            return result;
        }
        /// <summary>
        /// Same first-table-or-null pattern as GetSKUPlan, with the same unnormalised date.
        /// </summary>
        public static DataTable GetIndicatorsPlan(int dsmId, DateTime date)
        {
            DataTable result = null;
            DataAccessLayer.OpenConnection();
            try
            {
                DataSet resultDataSet = DataAccessLayer.ExecuteStoredProcedure("spDW_KaTrade_IndicatorsPlanGet",
                    new SqlParameter("@DSM_ID", dsmId),
                    new SqlParameter("@date", date)
                );
                if (resultDataSet != null)
                {
                    if (resultDataSet.Tables.Count > 0)
                    {
                        result = resultDataSet.Tables[0];
                    }
                }
            }
            finally
            {
                DataAccessLayer.CloseConnection();
            }
            return result;
        }
        /// <summary>
        /// Same first-table-or-null pattern as GetSKUPlan, with the same unnormalised date.
        /// </summary>
        public static DataTable GetNetworksPlan(int dsmId, DateTime date)
        {
            DataTable result = null;
            DataAccessLayer.OpenConnection();
            try
            {
                DataSet resultDataSet = DataAccessLayer.ExecuteStoredProcedure("spDW_KaTrade_NetworkPlanGet",
                    new SqlParameter("@DSM_ID", dsmId),
                    new SqlParameter("@date", date)
                );
                if (resultDataSet != null)
                {
                    if (resultDataSet.Tables.Count > 0)
                    {
                        result = resultDataSet.Tables[0];
                    }
                }
            }
            finally
            {
                DataAccessLayer.CloseConnection();
            }
            return result;
        }
        /// <summary>
        /// Sends one edited SKU plan row. The row must contain every column named below, because
        /// the DataRow indexer throws ArgumentException for a missing column. Cell values are
        /// passed as objects, so a DBNull cell is sent as SQL NULL.
        /// </summary>
        public static void SaveSKUPlanChangedRow(DataRow row, DateTime reportDate)
        {
            DataAccessLayer.OpenConnection();
            try
            {
                // Drops the day, keeping year and month. For example, a report date on day 17
                // becomes day 1 of the same month at midnight, so all saves within one month send
                // the same start date.
                DateTime startDate = new DateTime(reportDate.Year, reportDate.Month, 1);
                DataAccessLayer.ExecuteNonQueryStoredProcedure("spDW_KaTrade_SKUPlanPut",
                    new SqlParameter("@Staff_level", row["Staff_Level"]),
                    new SqlParameter("@Staff_ID", row["Staff_ID"]),
                    new SqlParameter("@ProductCnTop_ID", row["ProductCnTop_ID"]),
                    new SqlParameter("@TargetSaleMonthly", row["TargetSaleMonthly"]),
                    new SqlParameter("@TargetNumATT", row["TargetNumATT"]),
                    new SqlParameter("@StartDate", startDate)
                 );
            }
            finally
            {
                DataAccessLayer.CloseConnection();
            }
        }
        /// <summary>
        /// Sends one edited indicator row under the monthly KPI procedure. Each indicator column
        /// listed must exist in the row, and the start date is moved to the first of the month in
        /// the same way as in SaveSKUPlanChangedRow.
        /// </summary>
        public static void SaveIndicatorChangedRow(DataRow row, DateTime reportDate)
        {
            DataAccessLayer.OpenConnection();
            try
            {
                DateTime startDate = new DateTime(reportDate.Year, reportDate.Month, 1);
                DataAccessLayer.ExecuteNonQueryStoredProcedure("spDW_KaTrade_MonthlyKPIPlanPut",
                    new SqlParameter("@Staff_level", row["Staff_Level"]),
                    new SqlParameter("@Staff_ID", row["Staff_ID"]),
                    new SqlParameter("@StrikeRate", row["StrikeRate"]),
                    new SqlParameter("@PlanStrikeRate", row["PlanStrikeRate"]),
                    new SqlParameter("@MiddleTimeinField", row["MiddleTimeinField"]),
                    new SqlParameter("@EquipmentEff", row["EquipmentEff"]),
                    new SqlParameter("@EquipmentOutletEff", row["EquipmentOutletEff"]),
                    new SqlParameter("@EquipmentOutletNullSales", row["EquipmentOutletNullSales"]),
                    new SqlParameter("@MiddleCountAllVisits", row["MiddleCountAllVisits"]),
                    new SqlParameter("@MiddleCountVisitsByRoute", row["MiddleCountVisitsByRoute"]),
                    new SqlParameter("@EffVolume", row["EffVolume"]),
                    new SqlParameter("@EffOrder", row["EffOrder"]),
                    new SqlParameter("@MixOnDate", row["MixOnDate"]),
                    new SqlParameter("@MiddleSku", row["MiddleSku"]),
                    new SqlParameter("@EvdaTraBSM", row["EvdaTraBSM"]),
                    new SqlParameter("@EvdaTraSD", row["EvdaTraSD"]),
                    new SqlParameter("@StartDate", startDate)
                 );
            }
            finally
            {
                DataAccessLayer.CloseConnection();
            }
        }
        /// <summary>
        /// Sends one edited network plan row. The row must carry Network_ID and the five monthly
        /// target columns as well as the staff columns.
        /// </summary>
        public static void SaveNetworkChangedRow(DataRow row, DateTime reportDate)
        {
            DataAccessLayer.OpenConnection();
            try
            {
                DateTime startDate = new DateTime(reportDate.Year, reportDate.Month, 1);
                DataAccessLayer.ExecuteNonQueryStoredProcedure("spDW_KaTrade_NetworkPlanPut",
                    new SqlParameter("@Staff_level", row["Staff_Level"]),
                    new SqlParameter("@Staff_ID", row["Staff_ID"]),
                    new SqlParameter("@Network_ID", row["Network_ID"]),
                    new SqlParameter("@TargetSaleMonthly", row["TargetSaleMonthly"]),
                    new SqlParameter("@TargetMixMonthly", row["TargetMixMonthly"]),
                    new SqlParameter("@TargetAvgSkuMonthly", row["TargetAvgSkuMonthly"]),
                    new SqlParameter("@TargetEvdatraBCMMonthly", row["TargetEvdatraBCMMonthly"]),
                    new SqlParameter("@TargetEvdatraCDMonthly", row["TargetEvdatraCDMonthly"]),
                    new SqlParameter("@StartDate", startDate)
                 );
            }
            finally
            {
                DataAccessLayer.CloseConnection();
            }
        }

        /// <summary>
        /// Returns the first table of the SKU list for the date, or null.
        /// </summary>
        public static DataTable GetSKUList(DateTime date)
        {
            DataTable result = null;
            DataAccessLayer.OpenConnection();
            try
            {
                DataSet resultDataSet = DataAccessLayer.ExecuteStoredProcedure("spDW_Ka_GetSKU",
                    new SqlParameter("@date", date)
                );
                if (resultDataSet != null)
                {
                    if (resultDataSet.Tables.Count > 0)
                    {
                        result = resultDataSet.Tables[0];
                    }
                }
            }
            finally
            {
                DataAccessLayer.CloseConnection();
            }
            return result;
        }

        /// <summary>
        /// Returns the first table of the tree for one SKU group id, or null; no date is involved.
        /// </summary>
        public static DataTable GetSKUTree(int prodCnTopId)
        {
            DataTable result = null;
            DataAccessLayer.OpenConnection();
            try
            {
                DataSet resultDataSet = DataAccessLayer.ExecuteStoredProcedure("spDW_Ka_GetSKUTree",
                    new SqlParameter("@ProductCnTop_ID", prodCnTopId)
                );
                if (resultDataSet != null)
                {
                    if (resultDataSet.Tables.Count > 0)
                    {
                        result = resultDataSet.Tables[0];
                    }
                }
            }
            finally
            {
                DataAccessLayer.CloseConnection();
            }
            return result;
        }

        public static int DeleteProductCnTop(int prodCnTopId, bool forceDelete = false)
        {
            int result = 0;
            DataAccessLayer.OpenConnection();
            try
            {
                // The output parameter is declared BigInt, and its value is narrowed to int by
                // ConvertEx.ToInt after the call.
                SqlParameter resultErrorCode = new SqlParameter("@ERROR_CODE", SqlDbType.BigInt);
                resultErrorCode.Direction = ParameterDirection.Output;

                SqlParameterCollection resultDataSet = DataAccessLayer.ExecuteNonQueryStoredProcedureWithOutput("spDW_Ka_DeleteSKU",
                    new SqlParameter("@ProductCnTop_ID", prodCnTopId),
                    new SqlParameter("@force_delete", forceDelete),
                    resultErrorCode
                );
                // The value is read from the collection returned by
                // ExecuteNonQueryStoredProcedureWithOutput, not from the local resultErrorCode.
                if (resultDataSet != null && resultDataSet.Contains("@ERROR_CODE"))
                {
                    result = ConvertEx.ToInt(resultDataSet["@ERROR_CODE"].Value);
                }
            }
            finally
            {
                DataAccessLayer.CloseConnection();
            }
            return result;
        }

        public static int SaveSkuConfig(SkuConfigModel skuConfig, DateTime date)
        {
            int result = 0;
            DataAccessLayer.OpenConnection();
            try
            {
                SqlParameter resultIdParam = new SqlParameter("@ProductCnTop_ID", skuConfig.Id);
                // InputOutput sends the model's current id and lets the procedure replace it with
                // the stored one.
                resultIdParam.Direction = ParameterDirection.InputOutput;
                DateTime newDate;
                // When IsNew reports true, today's date is used as the start; otherwise the
                // model's StartDate is used.
                if (skuConfig.IsNew())
                {
                    newDate = DateTime.Today;
                }
                else
                {
                    newDate = skuConfig.StartDate;
                }
                // Subtracts Day minus one days to reach day 1. For example, day 17 plus -16 days
                // gives day 1. Unlike new DateTime(year, month, 1), this keeps any time of day
                // carried by StartDate.
                newDate = newDate.AddDays(-newDate.Day + 1);
                SqlParameterCollection resultDataSet = DataAccessLayer.ExecuteNonQueryStoredProcedureWithOutput("spDW_Ka_InsertSKU",
                    resultIdParam,
                    new SqlParameter("@GroupName", skuConfig.Name),
                    new SqlParameter("@Region_ID", skuConfig.RegionId),
                    new SqlParameter("@StartDate", newDate),
                    new SqlParameter("@GroupRowNum", skuConfig.GroupRowNum)
                );
                if (resultDataSet != null && resultDataSet.Contains("@ProductCnTop_ID"))
                {
                    result = ConvertEx.ToInt(resultDataSet["@ProductCnTop_ID"].Value);
                }
                // This test uses Id < 0, not IsNew. Only then does the model take the returned id
                // and normalised date, so the next call sends that id instead of the negative one.
                if (skuConfig.Id < 0)
                {
                    skuConfig.Id = result;
                    skuConfig.StartDate = newDate;
                }
            }
            finally
            {
                DataAccessLayer.CloseConnection();
            }
            return result;
        }
        /// <summary>
        /// Sends the whole tree for one SKU group as a single XML parameter; no date is passed.
        /// </summary>
        public static void SaveSKUTree(int prodCnTopId, SqlXml sqlXml)
        {
            DataAccessLayer.OpenConnection();
            try
            {
                DataAccessLayer.ExecuteNonQueryStoredProcedure("spDW_Ka_UpdateSKU",
                    new SqlParameter("@ProductCnTop_ID", prodCnTopId),
                    new SqlParameter("@Data", sqlXml)
                );
            }
            finally
            {
                DataAccessLayer.CloseConnection();
            }
        }

        /// <summary>
        /// Returns the first KPI table for the id and date, or null.
        /// </summary>
        public static DataTable GetKpiList(int dsmId, DateTime date)
        {
            DataTable result = null;
            DataAccessLayer.OpenConnection();
            try
            {
                DataSet resultDataSet = DataAccessLayer.ExecuteStoredProcedure("spDW_Ka_KpiGet",
                    new SqlParameter("@DSM_ID", dsmId),
                    new SqlParameter("@date", date)
                );
                if (resultDataSet != null)
                {
                    if (resultDataSet.Tables.Count > 0)
                    {
                        result = resultDataSet.Tables[0];
                    }
                }
            }
            finally
            {
                DataAccessLayer.CloseConnection();
            }
            return result;
        }

        /// <summary>
        /// Saves both KPI product and type pairs in one call, with the date moved to the first of
        /// its month.
        /// </summary>
        public static void SaveKpiSettings(int dsmId, int productCnTopId1, int productCnTopId2, int type1, int type2, DateTime date)
        {
            DataAccessLayer.OpenConnection();
            try
            {
                DateTime startDate = new DateTime(date.Year, date.Month, 1);
                DataAccessLayer.ExecuteNonQueryStoredProcedure("spDW_Ka_KpiPut",
                    new SqlParameter("@DSM_ID", dsmId),
                    new SqlParameter("@ProductCnTop_Id1", productCnTopId1),
                    new SqlParameter("@ProductCnTop_Id2", productCnTopId2),
                    new SqlParameter("@Type1", type1),
                    new SqlParameter("@Type2", type2),
                    new SqlParameter("@StartDate", startDate)
                 );
            }
            finally
            {
                DataAccessLayer.CloseConnection();
            }
        }

        public static string GetFocusKpiText(int dsmId, DateTime date)
        {
            DataTable result = null;
            string resultString = String.Empty;
            DataAccessLayer.OpenConnection();
            try
            {
                DataSet resultDataSet = DataAccessLayer.ExecuteStoredProcedure("spDW_M1_KaTrade_FocusKPIMonthGetList",
                    new SqlParameter("@ID", dsmId),
                    new SqlParameter("@date", date)
                );
                if (resultDataSet != null)
                {
                    if (resultDataSet.Tables.Count > 0)
                    {
                        result = resultDataSet.Tables[0];
                    }
                }
                // Rows after the first are ignored. A table without a Focus_Text column throws
                // ArgumentException.
                if (result != null && result.Rows.Count > 0)
                {
                    resultString = result.Rows[0]["Focus_Text"].ToString();
                }
            }
            finally
            {
                DataAccessLayer.CloseConnection();
            }
            return resultString;
        }

        public static void SaveFocusKpi(int dsmId, DateTime date, string focusKpiText)
        {
            DataAccessLayer.OpenConnection();
            try
            {
                // The read above passes the date unchanged, but the save sends the first of the
                // month.
                DateTime startDate = new DateTime(date.Year, date.Month, 1);
                DataAccessLayer.ExecuteNonQueryStoredProcedure("spDW_M1_KaTrade_FocusKPIMonthPut",
                    new SqlParameter("@DSM_ID", dsmId),
                    new SqlParameter("@Focus_Text", focusKpiText),
                    new SqlParameter("@date", startDate)
                 );
            }
            finally
            {
                DataAccessLayer.CloseConnection();
            }
        }
        /// <summary>
        /// Returns the first table of SKU details for the date, or null.
        /// </summary>
        public static DataTable GetSKUListDetails(DateTime date)
        {
            DataTable result = null;
            DataAccessLayer.OpenConnection();
            try
            {
                DataSet resultDataSet = DataAccessLayer.ExecuteStoredProcedure("spDW_Ka_GetSKUDetails",
                    new SqlParameter("@date", date)
                );
                if (resultDataSet != null)
                {
                    if (resultDataSet.Tables.Count > 0)
                    {
                        result = resultDataSet.Tables[0];
                    }
                }
            }
            finally
            {
                DataAccessLayer.CloseConnection();
            }
            return result;
        }
        /// <summary>
        /// Returns the value in the first column of the first row from the accessible-regions
        /// procedure. It returns -1 when there is no table or no rows, and takes no arguments.
        /// </summary>
        public static int GetUserRegionId()
        {
            int resultRegion = -1;
            DataTable dataTable = null;

            DataAccessLayer.OpenConnection();
            try
            {
                DataSet result = DataAccessLayer.ExecuteStoredProcedure("spDW_GetUserAccesibleRegions");

                if (result != null && result.Tables.Count > 0)
                {
                    dataTable = result.Tables[0];
                }

                // Returning from inside try still runs the finally block, so the connection is
                // closed on these early exits too.
                if (dataTable == null) return resultRegion;
                if (dataTable.Rows.Count < 1) return resultRegion;

                // Any further rows or columns are ignored.
                resultRegion = ConvertEx.ToInt(dataTable.Rows[0][0]);
            }
            finally
            {
                DataAccessLayer.CloseConnection();
            }

            return resultRegion;
        }

    }
}
