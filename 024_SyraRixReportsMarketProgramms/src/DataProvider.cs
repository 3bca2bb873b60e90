/*
 * Sends the database calls of the market-programme screens to SQL Server stored procedures through
 * BLToolkit's DbManager. All methods but the on-invoice export share one lazily created DbManager,
 * so its command, timeout and parameter collection are common state. A call's parameters remain on
 * Db.Command after execution, and UpdateAim relies on that to read its output value. Reads return
 * DataTables, mapped lists or scalars. Writes report failures either as exceptions or as ErrorCode
 * and ErrorDescription set on the passed DTO. Many methods send a non-positive id as DBNull, and
 * position access and user level are kept in static fields that are never cleared.
 */
using System;
using System.Collections.Generic;
using System.Configuration;
using System.Data;
using System.Data.SqlClient;
using System.Data.SqlTypes;
using BLToolkit.Data;
using DevExpress.XtraEditors;
using Ixvonex.Reports.BaseReportControl.Utility;
using Ixvonex.Reports.DataAccess;
using ConvertEx = Ixvonex.Reports.BaseReportControl.Utility.ConvertEx;

namespace SyraRix.Reports.MarketProgramms
{
    public static class DataProvider
    {
        /// <summary>
        /// Holds one converted result of spDW_CheckUserPosition per position string. Entries are
        /// added once and are never removed or refreshed.
        /// </summary>
        private static readonly Dictionary<string, bool> _positionsAccessibility = new Dictionary<string, bool>();

        /// <summary>
        /// Zero marks the level as not yet loaded; see UserLevel.
        /// </summary>
        private static int _userLevel;

        private static DbManager _db;
        /// <summary>
        /// On first access it registers HostConfiguration.DBSqlConnection as the connection string
        /// and sets a 900-second (15*60) command timeout. GetActivityAddresses and
        /// GetAddressesListByOLIDs restore that value after their longer calls. Later accesses
        /// reuse the same instance.
        /// </summary>
        private static DbManager Db
        {
            get
            {
                if (_db == null)
                {
                    DbManager.DefaultConfiguration = "";
                    DbManager.AddConnectionString(HostConfiguration.DBSqlConnection);
                    _db = new DbManager();
                    _db.Command.CommandTimeout = 15*60;
                }
                return _db;
            }
        }

        # region Деревья с уровнями территориальных иерархий

        /// <summary>
        /// Queries again on every access, because nothing is cached here, unlike UserLevel.
        /// </summary>
        public static DataTable ActivityList
        {
            get
            {
                var dt = Db.SetSpCommand("dbo.spDW_MP_GetListActions").ExecuteDataTable();
                return dt;
            }
        }

        /// <summary>
        /// Like ActivityList, this runs the procedure anew on each access.
        /// </summary>
        public static DataTable TemplatesList
        {
            get
            {
                var dt = Db.SetSpCommand("dbo.spDW_MP_GetListActionTemplates").ExecuteDataTable();
                return dt;
            }
        }

        /// <summary>
        /// Список регионов
        /// </summary>
        public static DataTable RegionsTree
        {
            get
            {
                // The login parameter is sent as DBNull rather than as a value from the client.
                var dt = Db.SetSpCommand("dbo.spDW_MP_GetTerritoryFilter", Db.Parameter("@UserLogin", DBNull.Value)).ExecuteDataTable();
                return dt;
            }
        }

        # endregion Деревья с уровнями территориальных иерархий

        # region Общие методы доступа

        /// <summary>
        /// Runs a procedure and copies error details from the first row of its result into dto. A
        /// null or empty result leaves dto untouched, and exceptions reach the caller. It is used
        /// by AddAddresses, DeleteAddresses and UpdateAddresses.
        /// </summary>
        private static void ExecuteErrorableVoid(string sp, SqlParameter[] parameters, ErrorableDTO dto)
        {
            try
            {
                var dt = Db.SetSpCommand(sp, parameters).ExecuteDataTable();

                if (dt != null && dt.Rows.Count > 0)
                {
                    if (dt.Columns.Contains("ErrorCode"))
                    {
                        dto.ErrorCode = ConvertEx.ToInt(dt.Rows[0]["ErrorCode"]);
                    }
                    // This check comes after ErrorCode, so when both columns exist ErrorNumber
                    // overwrites the code read just before.
                    if (dt.Columns.Contains("ErrorNumber"))
                    {
                        dto.ErrorCode = ConvertEx.ToInt(dt.Rows[0]["ErrorNumber"]);
                    }
                    if (dt.Columns.Contains("ErrorMessage"))
                    {
                        dto.ErrorDescription = ConvertEx.ToString(dt.Rows[0]["ErrorMessage"]);
                    }
                }
            }
            catch (Exception e)
            {
                throw e;
            }
        }

        /// <summary>
        /// Проверить доступность страницы для указанной должности
        /// </summary>
        public static bool CheckPosition(string position)
        {
            // When the user level is 2, the method returns false without querying or caching
            // anything.
            if (IsLDB)
            {
                return false;
            }

            // Each distinct position string reaches the database once, and later calls read the
            // stored bool. The default string comparer is ordinal and case-sensitive, so positions
            // that differ only in case are cached separately.
            if (!_positionsAccessibility.ContainsKey(position))
            {
                var result = Db.SetSpCommand("dbo.spDW_CheckUserPosition"
                    , Db.Parameter("@UserPosition", position)
                    , Db.Parameter("@UserLogin", DBNull.Value)).ExecuteScalar();
                _positionsAccessibility.Add(position, ConvertEx.ToBool(result));
            }

            return _positionsAccessibility[position];
        }

        public static int UserLevel
        {
            get
            {
                // Zero is also the "not loaded" marker, so a result that converts to 0 is never
                // kept and is queried again on every access.
                if (_userLevel == 0)
                {
                    _userLevel = ConvertEx.ToInt(Db.SetSpCommand("dbo.spDW_GetUserLevel").ExecuteScalar());
                }

                return _userLevel;
            }
        }

        public static bool IsLDB
        {
            get { return UserLevel == 2; }
        }

        /// <summary> An xml parameter from its text </summary>
        public static SqlXml ToSqlXml(string xml)
        {
            // Wraps the text in an XmlReader that SqlXml reads from. The result fits the SqlXml
            // parameters of UpdateKPIAim, UpdateSKUAim, CheckOls, LoadPlans and UpdateAddresses.
            return new SqlXml(System.Xml.XmlReader.Create(new System.IO.StringReader(xml)));
        }

        # endregion Общие методы доступа

        #region Activity list

        public static void ReculculateOutletData(int actionId)
        {
            // ExecuteScalar only runs the procedure here; its return value is discarded.
            Db.SetSpCommand("spDW_MP_ADDR_SetOutletVolume", Db.Parameter("@ACTION_ID", actionId)).ExecuteScalar();
        }
        #endregion

        #region Activity management

        public static DataTable GetActivityLevels(int templateId)
        {
            // The template id is sent as @Action_ID with no DBNull mapping, unlike
            // GetActivityDetails.
            var dt = Db.SetSpCommand("dbo.spDW_MP_GetActionLevelList", Db.Parameter("@Action_ID", templateId)).ExecuteDataTable();
            return dt;
        }

        public static DataTable GetActivityDetails(int activityId)
        {
            object id = DBNull.Value;
            // An activityId of 0 or below is sent as DBNull instead of the number.
            if (activityId > 0)
            {
                id = activityId;
            }
            var dt = Db.SetSpCommand("dbo.spDW_MP_GetActionDetails", Db.Parameter("@ActionId", id)).ExecuteDataTable();
            return dt;
        }

        public static DataTable GetTemplateDetails(int activityId, int templateId)
        {
            object id = DBNull.Value;
            object temp = DBNull.Value;

            // Each id is mapped on its own. For example, (0, 7) sends @ActionId = DBNull and
            // @TemplateId = 7.
            if (activityId > 0)
            {
                id = activityId;
            }
            if (templateId > 0)
            {
                temp = templateId;
            }
            var dt = Db.SetSpCommand("dbo.spDW_MP_GetActionTemplate", Db.Parameter("@ActionId", id), Db.Parameter("@TemplateId", temp)).ExecuteDataTable();
            return dt;
        }

        public static int InsertActivityCommon(ActivityDetailsDTO activity, bool edit)
        {
            // Keep this order: @ActionId must be at index 0 and @TemplateId at index 1, because
            // the branch below removes parameters by position.
            var args = new List<SqlParameter>
                {
                    new SqlParameter("@ActionId", activity.ActivityId),
                    new SqlParameter("@TemplateId", activity.TemplateId),
                    new SqlParameter("@Action_Name", activity.Name),
                    new SqlParameter("ActionType_ID", activity.ActivityTypeId),
                    new SqlParameter("Action_Level", activity.ActivityLevelId),
                    new SqlParameter("isApproved", activity.IsApproved),
                    new SqlParameter("Action_Start", activity.ActivityStart),
                    new SqlParameter("Action_End", activity.ActivityEnd),
                    new SqlParameter("Base1_Start", activity.Period1Start),
                    new SqlParameter("Base1_End", activity.Period1End),
                    new SqlParameter("Base2_Start", activity.Period2Start),
                    new SqlParameter("Base2_End", activity.Period2End),
                    new SqlParameter("Monitoring_After_Action_Month", activity.MonthsToTrackUpliftAfterEnd),
                    new SqlParameter("isBaseFromTR", activity.IsTakeActivePeriodsFromActiveWave),
                    new SqlParameter("Action_Description", activity.Description),
                    new SqlParameter("isShowMobile", activity.IsShowInKPK),
                    new SqlParameter("isCheckDateMobile", activity.IsConsiderConnectionDate),
                    new SqlParameter("MobileCommentTemplate", activity.ActivityDescriptionTemplateInKPK),
                    new SqlParameter("isEnableMoreOneAim", activity.IsEnableMoreOneAim),
                };

            // Insert drops @ActionId at index 0, so @TemplateId moves to the front. Edit drops
            // @TemplateId, which is still at index 1 because nothing has been removed yet, and
            // then appends the five planning values that only the update procedure receives.
            if (!edit)
            {
                args.RemoveAt(0);
            }
            else
            {
                args.RemoveAt(1);
                args.AddRange(new[]
                                  {
                                      new SqlParameter("MarketTrend", activity.ExpectedMarketTrend),
                                      new SqlParameter("Uplift_Plan", activity.ExpectedUpLift),
                                      new SqlParameter("MidMACOPerDKL_Plan", activity.AverageMACO),
                                      new SqlParameter("Outlet_Qnt", activity.OutletQuantity),
                                      new SqlParameter("PlannedOutletConnections", activity.PlannedAddressesInclude)
                                  });
            }

            // Appended after the branch so that both procedures receive it.
            args.Add(new SqlParameter("@MechanicPriceType_ID", activity.MechanicsPriceType));

            // The shape of the result decides the outcome. One column carries the id. Two columns
            // carry ErrorNumber and ErrorMessage and leave id at 0, and any other shape also
            // returns 0.
            var result = Db.SetSpCommand(edit ? "dbo.spDW_MP_UpdateAction" : "dbo.spDW_MP_InsertAction", args.ToArray()).ExecuteDataTable();
            int id = 0;
            if (result != null && result.Rows.Count > 0 && result.Columns.Count == 1)
            {
                id = ConvertEx.ToInt(result.Rows[0][0]);
            }
            if (result != null && result.Rows.Count > 0 && result.Columns.Count == 2)
            {
                activity.ErrorCode = ConvertEx.ToInt(result.Rows[0]["ErrorNumber"]);
                activity.ErrorDescription = ConvertEx.ToString(result.Rows[0]["ErrorMessage"]);
            }

            // A negative id from the one-column result is also copied into ErrorCode. For example,
            // a returned -3 gives ErrorCode = -3 and a return value of -3.
            if (id < 0)
            {
                activity.ErrorCode = id;
            }

            return id;
        }

        public static void DeleteActivityCommon(ActivityDetailsDTO activity)
        {
            // Errors come back only through a two-column result, as in InsertActivityCommon; any
            // other shape leaves the DTO unchanged.
            var result = Db.SetSpCommand("spDW_MP_DeleteAction", Db.Parameter("@ActionId", activity.ActivityId)).ExecuteDataTable();

            if (result != null && result.Rows.Count > 0 && result.Columns.Count == 2)
            {
                activity.ErrorCode = ConvertEx.ToInt(result.Rows[0]["ErrorNumber"]);
                activity.ErrorDescription = ConvertEx.ToString(result.Rows[0]["ErrorMessage"]);
            }
        }
        #endregion Activity management
        #region Documents ("Presentation" in SQL)
        public static DataTable GetFilesList(int id)
        {
            DataTable dt = Db.SetSpCommand("spDW_MPT_GetPresentationList",Db.Parameter("@Action_ID", id)).ExecuteDataTable();
            return dt;
        }
        public static byte[] GetDocument(int docId)
        {
            // ExecuteScalar yields the first column of the first row, and ConvertEx.ToBytesArray
            // turns that object into the returned byte array.
            var obj = Db.SetSpCommand("spDW_MPT_GetPresentationData",
                 Db.Parameter("Presentation_ID", docId)).ExecuteScalar();
            return ConvertEx.ToBytesArray(obj);
        }
        /// <summary>
        /// Any failure, including a timeout or oversized data, is passed on to the caller.
        /// </summary>
        public static void InsertDocument(int activityId, string filePath, byte[] fileData)
        {
            Db.SetSpCommand("spDW_MPT_InsertPresentation"
                , Db.Parameter("@Action_ID", activityId)
                , Db.Parameter("Presentation_FileName", filePath)
                , Db.Parameter("Presentation_Data", fileData))
                .ExecuteScalar();
        }
        /// <summary>
        /// Failures are swallowed.
        /// </summary>
        public static void DeleteDocument(int id)
        {
            try
            {
                Db.SetSpCommand("spDW_MPT_DeletePresentation",
                    Db.Parameter("Presentation_ID", id)).ExecuteScalar();
            }
            catch (Exception) { }
        }
        #endregion Documents

        #region Mechanics
        /// <summary>
        /// Chooses which list GetMechanics loads: Discount selects the discount procedure and any
        /// other value selects the bonus procedure.
        /// </summary>
        public enum MechanicsType
        {
            Discount,
            Bonus,
        }

        public static void DeleteMechanic(int ID)
        {
            Db.SetSpCommand("spDW_PG_DeleteMechanics"
                    , Db.Parameter("@ID", ID)).
                    ExecuteNonQuery();
        }

        /// <summary>
        /// Writes through the discount procedure by default. When IsBonusProduct is set it switches
        /// to the bonus procedure and adds the three bonus-only parameters. Both paths run through
        /// the private ExecuteNonQuery wrapper.
        /// </summary>
        internal static void UpdateMechanic(int actionID, MechanicInfo mi)
        {
            var sp = "spDW_PG_UpdateDiscountMechanics";
            var sqlParams = new List<SqlParameter>();
            sqlParams.Add(new SqlParameter("@ID", mi.ID));
            sqlParams.Add(new SqlParameter("@Action_ID", actionID));
            sqlParams.Add(new SqlParameter("@ProductCn_ID", mi.ProductCnID));
            // Only price types above 2 send ConcurrentCnID. Otherwise DBNull is sent with
            // SqlDbType set to Int, so the parameter is typed explicitly rather than inferred from
            // DBNull.
            if (mi.PriceTypeID  > 2)
                sqlParams.Add(new SqlParameter("@ConcurrentCn_ID", mi.ConcurrentCnID));
            else
                sqlParams.Add(new SqlParameter("@ConcurrentCn_ID", DBNull.Value) { SqlDbType = SqlDbType.Int });
            sqlParams.Add(new SqlParameter("@PriceType_ID", mi.PriceTypeID));
            sqlParams.Add(new SqlParameter("@Price", mi.Price));
            sqlParams.Add(new SqlParameter("@Overvalue", mi.Overvalue));
            if (mi.IsBonusProduct)
            {
                sqlParams.Add(new SqlParameter("@BonusProduct_ID", mi.BonusProductID));
                sqlParams.Add(new SqlParameter("@CorrectionRate", mi.CorrectionVCoef));
                sqlParams.Add(new SqlParameter("@MaxDiscountPrc", mi.MaxDiscount));
                sp = "spDW_PG_UpdateBonusMechanics";
            }
            ExecuteNonQuery(sp, sqlParams.ToArray());
        }

        public static DataTable GetMechanics(MechanicsType mechanicsType, int actionID)
        {
           return GetData(mechanicsType == MechanicsType.Discount ? "spDW_PG_GetDiscountMechanics" :
           "spDW_PG_GetBonusMechanics", new[] { new SqlParameter("@Action_ID", actionID) });
        }

        public static DataTable GetPriceTypes()
        {
            return GetData("spDW_PG_GetPriceTypes");
        }

        public static DataTable GetConcurentCombiProducts()
        {
            return GetData("spDW_PG_GetConcurrentCn");
        }

        public static DataTable GetBonusCombiProducts()
        {
            return GetData("spDW_PG_GetBonusProduct");
        }

        private static void ExecuteNonQuery(string spName, SqlParameter[] parameters)
        {
            try
            {
                Db.SetSpCommand(spName, parameters).ExecuteNonQuery();
            }
            catch (Exception exc)
            {
                // Callers receive a plain Exception that carries the caught message and the caught
                // exception's own inner exception. The original exception type and its stack trace
                // do not reach them.
                throw new Exception(exc.Message, exc.InnerException);
            }
        }

        /// <summary>
        /// The table is returned as produced. The overload below passes an empty array so that the
        /// procedure is called with no arguments.
        /// </summary>
        private static DataTable GetData(string spName, SqlParameter[] parameters)
        {
            DataTable result = Db.SetSpCommand(spName, parameters).ExecuteDataTable();
            return result;
        }

        private static DataTable GetData(string spName)
        {
            return GetData(spName, new SqlParameter[0]);
        }
        #endregion

        #region Aims
        public static DataTable GoalTypesList
        {
            get
            {
                var dt = Db.SetSpCommand("spDW_GetAimTypes").ExecuteDataTable();
                return dt;
            }
        }

        public static DataTable GetAimList(int templateId)
        {
            // templateId is sent as @Action_ID, and a non-positive value becomes DBNull.
            object TemplateID = DBNull.Value;
            if (templateId > 0)
            {
                TemplateID = templateId;
            }
            DataTable dt = Db.SetSpCommand("spDW_MPT_ListAim",
                 Db.Parameter("@Action_ID", TemplateID)).ExecuteDataTable();

            return dt;
        }

        public static DataTable GetSKUTree(int aimId)
        {
            object AimId = DBNull.Value;
            if (aimId > 0)
            {
                AimId = aimId;
            }
            DataTable dt = Db.SetSpCommand("spDW_GetSKUTreeAim2",
                Db.Parameter("Aim_ID", AimId)).ExecuteDataTable();

            return dt;
        }

        public static DataTable GetKPITree(int aimId)
        {
            object AimId = DBNull.Value;
            if (aimId > 0)
            {
                AimId = aimId;
            }
            DataTable dt = Db.SetSpCommand("spDW_GetKPITreeAim",
                Db.Parameter("Aim_ID", AimId)).ExecuteDataTable();

            return dt;
        }

        public static DataTable GetQPQTree(int aimId, int qpqType)
        {
            object AimId = DBNull.Value;
            if (aimId > 0)
            {
                AimId = aimId;
            }
            // qpqType goes through unchanged as @AimTypeID; only the aim id gets the DBNull
            // mapping.
            DataTable dt = Db.SetSpCommand("spDW_QuestionnaireGetTree", Db.Parameter("@AimID", AimId), Db.Parameter("@AimTypeID", qpqType)).ExecuteDataTable();

            return dt;
        }

        public static DataTable GetIPTRList()
        {
            DataTable dt = Db.SetSpCommand("spDW_IPTR_EquipmentClassList").ExecuteDataTable();
            return dt;
        }

        public static DataTable GetIPTRAim(int aimId)
        {
            // Unlike most neighbouring aim methods, a non-positive id is sent as 0, not DBNull.
            object AimId = 0;
            if (aimId > 0)
            {
                AimId = aimId;
            }
            DataTable dt = Db.SetSpCommand("spDW_MPT_GetIPTRAim", Db.Parameter("Aim_ID", AimId)).ExecuteDataTable();

            return dt;
        }

        public static DataTable GetMustStockTree(int aimId)
        {
            object AimId = DBNull.Value;
            if (aimId > 0)
            {
                AimId = aimId;
            }
            // Same procedure and argument as GetSKUTree.
            DataTable dt = Db.SetSpCommand("spDW_GetSKUTreeAim2",
                Db.Parameter("Aim_ID", AimId)).ExecuteDataTable();

            return dt;
        }

        public static int UpdateAim(int templateId, string aimName, int aimType, bool isUsedInComlpeted, bool isPeriodCalcAim, int aimId
            , int factCalcPeriod, int factCalcWay, bool isUseAimValue, bool isInReverseExecution, bool isAccPerfOfTargetVal)
        {
            object AimId = DBNull.Value;
            if (aimId > 0)
            {
                AimId = aimId;
            }
            Db.SetSpCommand("spDW_MPT_UpdateAim"
                        , Db.Parameter("@Action_ID", templateId)
                        , Db.Parameter("Aim_Name", aimName)
                        , Db.Parameter("AimType_Id", aimType)
                        , Db.Parameter("isUseInCompleted", isUsedInComlpeted)
                        , Db.Parameter("isPeriodCalcAim", isPeriodCalcAim)
                        , Db.Parameter(ParameterDirection.Output, "@Aim_Id", DbType.Int32)
                        , Db.Parameter("Id", AimId)
                        , Db.Parameter("@FactCalcPeriod", aimType == 8 ? (object)factCalcPeriod : DBNull.Value)
                        , Db.Parameter("@FactCalcType", aimType == 8 ? (object)factCalcWay : DBNull.Value)
                        , Db.Parameter("@isUseAimValue", aimType == 2 ? (object)isUseAimValue : DBNull.Value)
                        , Db.Parameter("@IsInReverseExec", aimType == 2 ? (object)isInReverseExecution : DBNull.Value)
                        , Db.Parameter("@isAccPerfOfTargetVal", aimType == 2 ? (object)isAccPerfOfTargetVal : DBNull.Value))
                        .ExecuteScalar();
            // The output value is read from the shared Db.Command after execution, so no other
            // call may run on Db between the call above and this read.
            var result = Db.Command.Parameters["@Aim_Id"];
            return ConvertEx.ToInt(((IDataParameter)result).Value);
        }

        public static int UpdateKPIAim(int aimId, SqlXml data)
        {
            object AimId = DBNull.Value;
            if (aimId > 0)
            {
                AimId = aimId;
            }
            var result = Db.SetSpCommand("spDW_MPT_UpdateKPIAim"
                        , Db.Parameter("Aim_ID", AimId)
                        , Db.Parameter("Data", data)).ExecuteScalar();
            // Returns the first column of the first row through ConvertEx.ToInt; UpdateSKUAim and
            // UpdateIPTRAim return their results the same way.
            return ConvertEx.ToInt(result);
        }

        public static int UpdateSKUAim(int aimId, SqlXml SKUlist)
        {
            object AimId = DBNull.Value;
            if (aimId > 0)
            {
                AimId = aimId;
            }
            var result = Db.SetSpCommand("spDW_MPT_UpdateSKUAim2"
                        , Db.Parameter("Aim_Id", AimId)
                        , Db.Parameter("Data", SKUlist)).ExecuteScalar();
            return ConvertEx.ToInt(result);
        }

        public static int UpdateIPTRAim(int aimId, int equipmentClass)
        {
            object AimId = DBNull.Value;
            if (aimId > 0)
            {
                AimId = aimId;
            }
            var result = Db.SetSpCommand("spDW_MPT_UpdateIPTRAim"
                        , Db.Parameter("Aim_Id", AimId)
                        , Db.Parameter("EquipmentClass_ID", equipmentClass)).ExecuteScalar();
            return ConvertEx.ToInt(result);
        }

        public static void DeleteAim(int aimId)
        {
            // As in GetIPTRAim, a non-positive id is sent as 0 rather than DBNull.
            object AimId = 0;
            if (aimId > 0)
            {
                AimId = aimId;
            }
            // ExecuteDataTable only runs the procedure; the returned table is discarded.
            Db.SetSpCommand("spDW_MPT_DeleteAim", Db.Parameter("Aim_Id", AimId)).ExecuteDataTable();
        }

        internal static int UpdateQPQAim(int aimId, int aimType, string selectedId)
        {
            object id = DBNull.Value;
            if (aimId > 0)
            {
                id = aimId;
            }
            // selectedId is converted with ConvertEx.ToGuid and sent typed as DbType.Guid.
            var result = Db.SetSpCommand("spDW_QuestionnaireUpdateAim"
                                         , Db.Parameter("@AimID", id)
                                         , Db.Parameter("@AimTypeID", aimType)
                                         , Db.Parameter("@DocItm", ConvertEx.ToGuid(selectedId), DbType.Guid))
                                        .ExecuteScalar();

            return ConvertEx.ToInt(result);
        }

        internal static int UpdateQPQAim(int aimId, int aimType, bool isInReverseExec, string selectedId)
        {
            object id = DBNull.Value;
            if (aimId > 0)
            {
                id = aimId;
            }
            // Same call as the overload above, plus @IsInReverseExec.
            var result = Db.SetSpCommand("spDW_QuestionnaireUpdateAim"
                                         , Db.Parameter("@AimID", id)
                                         , Db.Parameter("@AimTypeID", aimType)
                                         , Db.Parameter("@IsInReverseExec", isInReverseExec)
                                         , Db.Parameter("@DocItm", ConvertEx.ToGuid(selectedId), DbType.Guid))
                                        .ExecuteScalar();

            return ConvertEx.ToInt(result);
        }

        #endregion Aims

        #region ADDR page
        public static DataTable GetPlansFacts(int activityId, DateTime startDate, DateTime endDate, bool showFacts)
        {
            // On failure it shows a message box and returns null, so no exception reaches the
            // caller. A TimeoutException gets the timeout message and any other exception the
            // general error message, and callers must handle a null table.
            try
            {
                var dt = Db.SetSpCommand("spDW_MP_ADDR_AimMonth",
                    Db.Parameter("@Action_ID", activityId),
                    Db.Parameter("Action_Start", startDate),
                    Db.Parameter("Action_End", endDate),
                    Db.Parameter("isShowFact", showFacts)).ExecuteDataTable();
                return dt;
            }
            catch (TimeoutException)
            {
                XtraMessageBox.Show("Истекло время ожидания выполнения запроса");
            }
            catch (Exception)
            {
                XtraMessageBox.Show("Ошибка при выполнении запроса");
            }
            return null;

        }

        public static DataTable CheckOls(int activityId, string yearMonth, SqlXml data)
        {
            // Any failure is swallowed without a message and returns null, unlike GetPlansFacts.
            try
            {
                var dt = Db.SetSpCommand("spDW_MP_CheckAim"
                                    , Db.Parameter("@Action_ID", activityId)
                                    , Db.Parameter("YearMonth", yearMonth)
                                    , Db.Parameter("Data", data))
                                    .ExecuteDataTable();
                return dt;
            }
            catch (Exception)
            {
            }
            return null;
        }

        public static DataTable LoadPlans(int activityId, string yearMonth, SqlXml data)
        {
            // Failures propagate here, unlike CheckOls, which takes the same arguments.
            var dt = Db.SetSpCommand("spDW_MP_LoadAim"
                                   , Db.Parameter("@Action_ID", activityId)
                                   , Db.Parameter("YearMonth", yearMonth)
                                   , Db.Parameter("Data", data))
                                   .ExecuteDataTable();

            return dt;
        }

        public static DataTable GetActivityAddresses(int activityId, bool isControlGroup)
        {
            // Raises the shared timeout to 1800 seconds for this call, then restores the 900 set
            // when Db was created. The restore runs only when the procedure returns without
            // throwing.
            Db.Command.CommandTimeout = 1800;
            var dt = Db.SetSpCommand("spDW_MP_ADDR_ListActionOutlets",
                Db.Parameter("@Action_ID", activityId),
                Db.Parameter("ShowControlOutlets", isControlGroup)).ExecuteDataTable();

            Db.Command.CommandTimeout = 900;
            return dt;
        }

        public static DataTable GetAddressesListByOLIDs(int activityId, string strIdList)
        {
            // Same timeout raise and restore as GetActivityAddresses. strIdList is sent as given,
            // with no joining.
            Db.Command.CommandTimeout = 1800;
            DataTable dt = Db.SetSpCommand("spDW_MP_ADDR_GetOutletData",
                Db.Parameter("@Action_ID", activityId), Db.Parameter("ListOutlets", strIdList)).ExecuteDataTable();
            Db.Command.CommandTimeout = 900;
            return dt;
        }

        public static void AddAddresses(int activityId, AddressDTO data, bool isControlGroup)
        {
            // A filter id of 0 or below is sent as DBNull.
            object filterId = DBNull.Value;
            if (data.ThRFilterId > 0)
            {
                filterId = data.ThRFilterId;
            }
            // The addresses go as one comma-separated string built from the deduped list; for
            // example, ["12","34"] becomes "12,34". Error details land on data through
            // ExecuteErrorableVoid.
            ExecuteErrorableVoid("spDW_MP_AddOutlets",
                                 new[]
                        {
                            new SqlParameter("@Action_ID", activityId),
                            new SqlParameter("listOutlets", string.Join(",", data.AddressesList.ToArray())),
                            new SqlParameter("isCnt", isControlGroup),
                            new SqlParameter("AddComment", data.Comment),
                            new SqlParameter("Filter_ID", filterId)
                        }, data);
        }

        public static void DeleteAddresses(int activityId, AddressDTO data, bool isRestrictedDelete)
        {
            // The list is joined the same way as in AddAddresses, and isRestrictedDelete is passed
            // as isOwn.
            ExecuteErrorableVoid("spDW_MP_DeleteOutlets",
                                 new[]
                        {
                            new SqlParameter("@Action_ID", activityId),
                            new SqlParameter("OutletsList", string.Join(",", data.AddressesList.ToArray())),
                            new SqlParameter("isOwn", isRestrictedDelete)
                        }, data);
        }

        public static void UpdateAddresses(int activityId, SqlXml xml, ErrorableDTO dto)
        {
            // Error details from the procedure are written to dto through ExecuteErrorableVoid.
            ExecuteErrorableVoid("spDW_MP_ADDR_SET_EDITABLE_COLUMNS",
                                 new[]
                        {
                            new SqlParameter("@Action_ID", activityId),
                            new SqlParameter("XML_DATA", xml)
                        }, dto);
        }

        public static DataTable GetActivationStatuses()
        {
            DataTable dt = Db.SetSpCommand("spDW_MP_ADDR_GetActivationStatuses").ExecuteDataTable();
            return dt;
        }

        public static DataTable GetDeclineReasons()
        {
            DataTable dt = Db.SetSpCommand("spDW_MP_ADDR_GetDeclineReasons").ExecuteDataTable();
            return dt;
        }
        #endregion ADDR page

        #region OnInvoice

        public static List<OnInvoiceModel> GetOnInvoiceAim(int activityId)
        {
            // ExecuteList maps each result row to an OnInvoiceModel through BLToolkit's member
            // mapping; GetPromoOutlets and GetOnInvoiceOutkets map their rows the same way.
            var list = Db.SetSpCommand("dbo.spDW_MP_GetOnInvoiceAim",
                Db.Parameter("@Action_ID", activityId)
            ).ExecuteList<OnInvoiceModel>();

            return list;
        }

        public static void DeleteOnInvoiceItem(int itemId)
        {
            Db.SetSpCommand("dbo.spDW_MP_DeleteOnInvoiceItem",
                Db.Parameter("@Item_id", itemId)
            ).ExecuteNonQuery();
        }

        public static List<PromoOutletModel> GetPromoOutlets(int activityId)
        {
            var list = Db.SetSpCommand("dbo.spDW_MP_GetOnInvoicePromoOutlets",
                Db.Parameter("@Action_ID", activityId)
            ).ExecuteList<PromoOutletModel>();

            return list;
        }

        public static int SetOnInvoiceItem(OnInvoiceModel onInvoice)
        {
            // PeriodId is sent as @Item_id, and the scalar result is returned as an int.
            return Db.SetSpCommand("dbo.spDW_MP_SetOnInvoiceItem",
                Db.Parameter("@Item_id", onInvoice.PeriodId),
                Db.Parameter("@Aim_Id", onInvoice.AimId),
                Db.Parameter("@OL_id", onInvoice.OutletId),
                Db.Parameter("@DateFrom", onInvoice.DateFrom),
                Db.Parameter("@DateTo", onInvoice.DateTo),
                Db.Parameter("@DiscountSum", onInvoice.DiscountSum),
                Db.Parameter("@DiscountPercent", onInvoice.DiscountPercent)
                ).ExecuteScalar<int>();
        }

        public static void ImportOnInvoiceItem(OnInvoiceModel onInvoice)
        {
            // Sends the same values as SetOnInvoiceItem, but without @Item_id and without reading
            // any result.
            Db.SetSpCommand("dbo.spDW_MP_ImportOnInvoiceItem",
                Db.Parameter("@Aim_Id", onInvoice.AimId),
                Db.Parameter("@OL_id", onInvoice.OutletId),
                Db.Parameter("@DateFrom", onInvoice.DateFrom),
                Db.Parameter("@DateTo", onInvoice.DateTo),
                Db.Parameter("@DiscountSum", onInvoice.DiscountSum),
                Db.Parameter("@DiscountPercent", onInvoice.DiscountPercent)
                ).ExecuteNonQuery();
        }

        public static List<OnInvoiceModel> GetOnInvoiceOutkets(int actionId)
        {
            var list = Db.SetSpCommand("dbo.spDW_MP_GetOnInvoiceOutlets",
                Db.Parameter("@Action_ID", actionId)
            ).ExecuteList<OnInvoiceModel>();

            return list;
        }

        public static void ExportOnInvoiceToSW(int actionId)
        {
            // Export runs on a separate DbManager under the SQL login of the host's settings
            // (OnInvoiceExportUserId, OnInvoiceExportPassword) with a 20-minute timeout, outside the
            // shared command. The connection string is registered again on each call.
            var builder = new SqlConnectionStringBuilder(DataAccessLayer.ConnectionString.ConnectionString)
            {
                UserID = ConfigurationManager.AppSettings["OnInvoiceExportUserId"],
                Password = ConfigurationManager.AppSettings["OnInvoiceExportPassword"],
                IntegratedSecurity = false
            };
            DbManager.AddConnectionString(builder.ConnectionString);
            var _dB = new DbManager();
            _dB.Command.CommandTimeout = 20 * 60;
            _dB.SetSpCommand("dbo.spDW_OnInvoice_ExportToSW",
                _dB.Parameter("@Income_Action_ID", actionId)
            ).ExecuteNonQuery();
        }
        #endregion ON-INVOICE

        #region IPTR

        public static DataTable GetChanels()
        {
            // Queries the channel-type list on each call, through the shared Db.
            var dt = Db.SetSpCommand("spDW_ChanelTypeList").ExecuteDataTable();
            return dt;
        }
        #endregion
    }
}
