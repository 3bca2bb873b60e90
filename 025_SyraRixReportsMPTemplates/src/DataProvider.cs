/*
 * Runs the stored procedures for contract templates, their attached documents and their aims
 * through static members that all share one lazily created BLToolkit DbManager. Each member sets a
 * procedure and its parameters on that shared manager and runs it. It returns a DataTable, a byte
 * array, or an int read from the scalar result or, in UpdateAim, from an output parameter. All
 * members except AccessLevel and UserLevel catch every exception and pass it to
 * ExceptionHandler.HandleException, then return null or -1; DeleteAim returns nothing. Most aim
 * calls send a zero or negative id as DBNull, while GetIPTRAim and DeleteAim send it as 0.
 */
using System;
using System.Collections.Generic;
using System.Data;
using BLToolkit.Data;
using Ixvonex.Reports.BaseReportControl.Utility;
using Ixvonex.Reports.DataAccess;
using ExceptionHandler = SyraRix.Reports.ContractMgmt.ExceptionHandler;

namespace SyraRix.Reports.MPTemplates
{
    class DataProvider
    {
        /// <summary>
        /// The single manager used by every member below. It is built on the first read of Db and
        /// kept for the rest of the process, so each call sets up its command on the manager the
        /// previous call used.
        /// </summary>
        static DbManager _db;

        /// <summary>
        /// Builds the manager only when _db is still null. The configuration and connection-string
        /// calls must come before the constructor, because the new DbManager is created from what
        /// they register.
        /// </summary>
        static DbManager Db
        {
            get
            {
                if (_db == null)
                {
                    //для BLToolkit
                    DbManager.DefaultConfiguration = "";
                    //добавляем строку соединения, указанную в конфигурационном файле
                    DbManager.AddConnectionString(HostConfiguration.DBSqlConnection);
                    //инициализируем http://www.rsdn.ru/article/db/BLToolkit.xml
                    _db = new DbManager();
                    // CommandTimeout is in seconds, so any procedure may run up to 900 seconds (15
                    // minutes) before the command fails. In the wrapped members that failure then
                    // goes to the exception handler.
                    _db.Command.CommandTimeout = 900;
                }
                return _db;
            }
        }

        #region Templates List

        /// <summary>
        /// Runs the procedure again on every read, because nothing is cached. A null table from
        /// ExecuteDataTable and a caught exception both end in the same null return, so callers
        /// cannot tell the two apart. The other list properties and list methods below follow the
        /// same pattern.
        /// </summary>
        public static DataTable SplitTargetsByTimeList
        {
            get
            {
                try
                {
                    DataTable dt = Db.SetSpCommand("spDW_MPT_GetTargetPeriodsList").ExecuteDataTable();

                    if (dt != null)
                        return dt;
                }
                catch (Exception e)
                {
                    // If the handler returns, control falls through to return null and the
                    // exception does not reach the caller.
                    ExceptionHandler.HandleException(e);
                }
                return null;
            }
        }

        public static DataTable SplitTargetsByPocType
        {
            get
            {
                try
                {
                    DataTable dt = Db.SetSpCommand("spDW_MPT_GetTargetRegionsList").ExecuteDataTable();

                    if (dt != null)
                        return dt;
                }
                catch (Exception e)
                {
                    ExceptionHandler.HandleException(e);
                }
                return null;
            }
        }

        public static DataTable ContractTemplateList
        {
            get
            {
                try
                {
                    DataTable dt = Db.SetSpCommand("spDW_MPT_GetTemplatesList").ExecuteDataTable();

                    if (dt != null)
                        return dt;                    
                }
                catch (Exception e)
                {
                    ExceptionHandler.HandleException(e);
                }
                return null;
            }
        }

        public static DataTable ChannelList
        {
            get
            {
                try
                {
                    DataTable dt = Db.SetSpCommand("spDW_ChannelList").ExecuteDataTable();

                    if (dt != null)
                        return dt;
                }
                catch (Exception e)
                {
                    ExceptionHandler.HandleException(e);
                }
                return null;
            }
        }

        public static DataTable ActionTypeList
        {
            get
            {
                try
                {
                    DataTable dt = Db.SetSpCommand("spDW_MPT_GetActionTypeList").ExecuteDataTable();

                    if (dt != null)
                        return dt;
                }
                catch (Exception e)
                {
                    ExceptionHandler.HandleException(e);
                }
                return null;
            }
        }

        public static DataTable ActionLevelList
        {
            get
            {
                try
                {
                    DataTable dt = Db.SetSpCommand("spDW_MPT_GetActionLevelList").ExecuteDataTable();

                    if (dt != null)
                        return dt;
                }
                catch (Exception e)
                {
                    ExceptionHandler.HandleException(e);
                }
                return null;
            }
        }

        public static DataTable PositionList
        {
            get
            {
                try
                {
                    // Position_ID and User_ID are sent as DBNull rather than as concrete values.
                    DataTable dt = Db.SetSpCommand("spDW_URM_ListPositions", Db.Parameter("Position_ID", DBNull.Value), Db.Parameter("User_ID", DBNull.Value), Db.Parameter("isOFF", DbType.AnsiString)).ExecuteDataTable();

                    if (dt != null)
                        return dt;
                }
                catch (Exception e)
                {
                    ExceptionHandler.HandleException(e);
                }
                return null;
            }
        }
        #endregion

        /// <summary>
        /// Returns the detail rows for one template. templateId is passed exactly as given: unlike
        /// the aim methods, a zero or negative id is not replaced with DBNull.
        /// </summary>
        public static DataTable GetTemaplateDetails(Int32 templateId)
        {

            try
            {
                DataTable dt =  Db.SetSpCommand("spDW_MPT_GetTemplateDetails", Db.Parameter("Action_ID", templateId)).ExecuteDataTable();
                if (dt != null)
                    return dt;
            }
            catch (Exception e)
            {
                ExceptionHandler.HandleException(e);
            }
            return null;
        }

        /// <summary>
        /// Returns the procedure's scalar converted with ConvertEx.ToInt. The final -1 is reached
        /// only through the catch, so a -1 produced by the procedure itself looks the same as a
        /// failure.
        /// </summary>
        public static Int32 DeleteTemplateDetails(Int32 templateId)
        {
            try
            {
                Object ret = Db.SetSpCommand("spDW_MPT_DeleteTemplateDetails", Db.Parameter("Action_ID", templateId)).ExecuteScalar();
                return ConvertEx.ToInt(ret);
            }
            catch (Exception e)
            {
                ExceptionHandler.HandleException(e);
            }
            return -1;
        }

        /// <summary>
        /// Lists the presentations of one template, passing the id through unchanged, including
        /// zero or negative values.
        /// </summary>
        public static DataTable GetDocumentList(Int32 templateId)
        {
            try
            {
                DataTable dt = Db.SetSpCommand("spDW_MPT_GetPresentationList", Db.Parameter("Action_ID", templateId)).ExecuteDataTable();
                if (dt != null)
                    return dt;
            }
            catch (Exception e)
            {
                ExceptionHandler.HandleException(e);
            }
            return null;
        }

        /// <summary>
        /// Reads one presentation's stored content as a single scalar and converts it with
        /// ConvertEx.ToBytesArray. A null result comes back when an exception was caught.
        /// </summary>
        public static Byte[] GetDocument(Int32 docId)
        {
            try
            {
                Object data = Db.SetSpCommand("spDW_MPT_GetPresentationData", Db.Parameter("Presentation_ID", docId)).ExecuteScalar();
                return ConvertEx.ToBytesArray(data);
            }
            catch (Exception e)
            {
                ExceptionHandler.HandleException(e);
            }
            return null;
        }

        /// <summary>
        /// Sends the owning template id, the file name and the raw bytes in one call. The scalar
        /// the procedure selects is converted with ConvertEx.ToInt, or -1 is returned if the call
        /// threw.
        /// </summary>
        public static int InsertDocument(Int32 templateId, String fileName, Byte[] fileData)
        {
            try
            {
                Object ret = Db.SetSpCommand("spDW_MPT_InsertPresentation",
                                    Db.Parameter("Action_ID", templateId),
                                    Db.Parameter("Presentation_FileName", fileName),
                                    Db.Parameter("Presentation_Data", fileData)).ExecuteScalar();
                return ConvertEx.ToInt(ret);
            }
            catch (Exception e)
            {
                ExceptionHandler.HandleException(e);
            }
            return -1;
        }

        /// <summary>
        /// Keyed by presentation id, not by template id. The procedure's scalar becomes the result,
        /// and -1 comes back when an exception is caught.
        /// </summary>
        public static Int32 DeleteDocument(Int32 docId)
        {
            try
            {
                Object ret = Db.SetSpCommand("spDW_MPT_DeletePresentation", Db.Parameter("Presentation_ID", docId)).ExecuteScalar();
                return ConvertEx.ToInt(ret);
            }
            catch (Exception e)
            {
                ExceptionHandler.HandleException(e);
            }
            return -1;
        }
        #region Template Details Save

        /// <summary>
        /// Builds one parameter array from the DTO. It sends the array to the insert procedure when
        /// edit is false and to the update procedure when edit is true, so both procedures must
        /// accept the same parameter set. The returned id is the scalar converted with
        /// ConvertEx.ToInt, and -1 means an exception was caught.
        /// </summary>
        public static Int32 SaveTemplate(TemplateDetailsDTO dto, Boolean edit)
        {
            try
            {
                // Each name on the left is a procedure parameter name, and the DTO field beside it
                // supplies the value. Action_ID is included for inserts too, carrying whatever
                // FIELD_COMMON_TEMPLATE_ID holds.
                Object[] objList = new Object[]
                {
                    Db.Parameter("Action_ID"                            , dto.FIELD_COMMON_TEMPLATE_ID),
                    Db.Parameter("isApproved"                           , dto.FIELD_COMMON_APPROVER),
                    Db.Parameter("Action_Name"                          , dto.FIELD_ACTION_NAME),
                    Db.Parameter("ActionType_ID"                        , dto.FIELD_ACTION_TYPE),
                    Db.Parameter("Action_Level"                         , dto.FIELD_ACTION_LEVEL),
                    Db.Parameter("ChanelType_ID"                        , dto.FIELD_ACTION_CHANNEL),
                    Db.Parameter("Action_Description"                   , dto.FIELD_ACTION_DESCRIPTION),
                    Db.Parameter("DisableChangeActivityDescription"     , dto.FIELD_ACTION_CHANGE),
                    
                    Db.Parameter("Initiator"                            , dto.FIELD_POSITION_INITIATOR),
                    Db.Parameter("Planner"                              , dto.FIELD_POSITION_PLANNER),
                    Db.Parameter("Controller"                           , dto.FIELD_POSITION_CONTROLLER),
                    Db.Parameter("Approver"                             , dto.FIELD_POSITION_APPROVER),
                    Db.Parameter("Executor"                             , dto.FIELD_POSITION_EXECUTOR),
                    Db.Parameter("OlChecker"                            , dto.FIELD_POSITION_CHECKER),

                    Db.Parameter("OL_Edit_Cascade"                      , dto.FIELD_PROMO_CASCADE),
                    Db.Parameter("OL_Add_Manually"                      , dto.FIELD_PROMO_MANUALLY),
                    Db.Parameter("OL_Check_TR"                          , dto.FIELD_PROMO_CHECK_TR),
                    Db.Parameter("Cnt_Edit_Cascade"                     , dto.FIELD_CONTROL_CASCADE),
                    Db.Parameter("Cnt_Add_Manually"                     , dto.FIELD_CONTROL_MANUALLY),
                    Db.Parameter("Cnt_Check_TR"                         , dto.FIELD_CONTROL_CHECK_TR),

                    Db.Parameter("isShowMobile"                         , dto.FIELD_KPK_SHOW),
                    Db.Parameter("isCheckDateMobile"                    , dto.FIELD_KPK_CHECK_DATE),
                    Db.Parameter("MobileCommentTemplate"                , dto.FIELD_KPK_DESCRIPTION),

                    Db.Parameter("isBaseFromTR"                         , dto.FIELD_PERIODS_FROM_TR),
                    Db.Parameter("Monitoring_After_Action_Month"        , dto.FIELD_PERIODS_MONITORING_PERIOD),

                    Db.Parameter("Action_Start_Day"                     , dto.FIELD_PERIODS_ACTION_START_DAY),
                    Db.Parameter("Action_Start_Month"                   , dto.FIELD_PERIODS_ACTION_START_MONTH),
                    
                    Db.Parameter("Action_End_Day"                       , dto.FIELD_PERIODS_ACTION_END_DAY),
                    Db.Parameter("Action_End_Month"                     , dto.FIELD_PERIODS_ACTION_END_MONTH),

                    Db.Parameter("Base1_Start_Day"                      , dto.FIELD_PERIODS_BASE1_START_DAY),
                    Db.Parameter("Base1_Start_Month"                    , dto.FIELD_PERIODS_BASE1_START_MONTH),
                    Db.Parameter("Base1_Start_Year_OffSet"              , dto.FIELD_PERIODS_BASE1_START_YEAR_OFFSET),

                    Db.Parameter("Base1_End_Day"                        , dto.FIELD_PERIODS_BASE1_END_DAY),
                    Db.Parameter("Base1_End_Month"                      , dto.FIELD_PERIODS_BASE1_END_MONTH),
                    Db.Parameter("Base1_End_Year_OffSet"                , dto.FIELD_PERIODS_BASE1_END_YEAR_OFFSET),

                    Db.Parameter("Base2_Start_Day"                      , dto.FIELD_PERIODS_BASE2_START_DAY),
                    Db.Parameter("Base2_Start_Month"                    , dto.FIELD_PERIODS_BASE2_START_MONTH),
                    Db.Parameter("Base2_Start_Year_OffSet"              , dto.FIELD_PERIODS_BASE2_START_YEAR_OFFSET),
                    
                    Db.Parameter("Base2_End_Day"                        , dto.FIELD_PERIODS_BASE2_END_DAY),
                    Db.Parameter("Base2_End_Month"                      , dto.FIELD_PERIODS_BASE2_END_MONTH),
                    Db.Parameter("Base2_End_Year_OffSet"                , dto.FIELD_PERIODS_BASE2_END_YEAR_OFFSET),

                    Db.Parameter("DisableChangeSKU"                     , dto.FIELD_GOALS_DISABLE_CHANGE_SKU),
                    Db.Parameter("DisableChangeKPI"                     , dto.FIELD_GOALS_DISABLE_CHANGE_KPI),
                    Db.Parameter("DivTargetByOlType"                    , dto.FIELD_GOALS_DISABLE_CHANGE_TYPE),
                    Db.Parameter("TargetPeriodType"                     , dto.FIELD_GOALS_TARGET_PERIOD_TYPE),
                    Db.Parameter("TargetRegionType"                     , dto.FIELD_GOALS_TARGET_REGION_TYPE),
                    Db.Parameter("isEnableMoreOneAim"                   , dto.FIELD_GOALS_ALLOW_MULTIPLE_GOALS)
                };

                int actionId; 
                // edit only chooses which procedure runs; objList is identical in both branches.
                if (!edit)
                {
                    actionId = ConvertEx.ToInt(Db.SetSpCommand("spDW_MPT_InsertTemplateDetails", objList).ExecuteScalar());
                }
                else
                {
                    actionId = ConvertEx.ToInt(Db.SetSpCommand("spDW_MPT_UpdateTemplateDetails", objList).ExecuteScalar());
                }

                return actionId;
            }
            catch (Exception e)
            {
                ExceptionHandler.HandleException(e);
            }
            return -1;
        }
        #endregion

        /// <summary>
        /// This property and UserLevel have no try/catch, so a database failure propagates to the
        /// caller as an exception instead of going to ExceptionHandler. The int has the same type
        /// as CommonBaseExternalData.AccessLevel, which CheckAccessLevel compares with an
        /// AccessLevelType value.
        /// </summary>
        internal static int AccessLevel
        {
            get
            {
                return ConvertEx.ToInt(Db.SetSpCommand("spDW_MPT_GetAccessLevel").ExecuteScalar());
            }
        }

        internal static UserLevelType UserLevel
        {
            get
            {
                // Casts the converted scalar straight to UserLevelType. In C# an int with no
                // matching enum member still casts without error.
                return (UserLevelType)(ConvertEx.ToInt(Db.SetSpCommand("spDW_GetUserLevel").ExecuteScalar()));
            }
        }

        #region Goal

        /// <summary>
        /// Runs the aim-type list procedure fresh on each read and returns null on failure.
        /// </summary>
        public static DataTable GoalTypesList
        {
            get
            {
                try
                {
                    DataTable dt = Db.SetSpCommand("spDW_GetAimTypes").ExecuteDataTable();

                    if (dt != null)
                        return dt;
                }
                catch (Exception e)
                {
                    ExceptionHandler.HandleException(e);
                }
                return null;
            }
        }

        /// <summary>
        /// A templateId of zero or less is sent as DBNull instead of the number. For example, -1
        /// becomes DBNull, while 5 is sent as 5.
        /// </summary>
        public static DataTable GetAimList(Int32 templateId)
        {
            try
            {
                Object id = DBNull.Value;

                if (templateId > 0)
                {
                    id = templateId;
                }

                DataTable dt = Db.SetSpCommand("spDW_MPT_ListAim", Db.Parameter("Action_ID", id)).ExecuteDataTable();

                if (dt != null)
                    return dt;
            }
            catch (Exception e)
            {
                ExceptionHandler.HandleException(e);
            }
            return null;
        }

        /// <summary>
        /// aimId follows the same mapping: greater than zero is sent as is, otherwise DBNull.
        /// </summary>
        public static DataTable GetSKUTree(Int32 aimId)
        {
            try
            {
                Object id = DBNull.Value;

                if (aimId > 0)
                {
                    id = aimId;
                }

                DataTable retList = Db.SetSpCommand("spDW_GetSKUTreeAim2", Db.Parameter("Aim_ID", id)).ExecuteDataTable();

                if (retList != null)
                    return retList;
            }
            catch (Exception e)
            {
                ExceptionHandler.HandleException(e);
            }
            return null;
        }

        public static DataTable GetKPITree(Int32 aimId)
        {
            try
            {
                Object id = DBNull.Value;

                if (aimId > 0)
                {
                    id = aimId;
                }

                DataTable retList = Db.SetSpCommand("spDW_GetKPITreeAim", Db.Parameter("Aim_ID", id)).ExecuteDataTable();

                if (retList != null)
                    return retList;
            }
            catch (Exception e)
            {
                ExceptionHandler.HandleException(e);
            }
            return null;
        }

        public static DataTable GetQPQTree(Int32 aimId, int qpqType)
        {
            try
            {
                Object id = DBNull.Value;

                if (aimId > 0)
                {
                    id = aimId;
                }

                DataTable retList = Db.SetSpCommand("spDW_QuestionnaireGetTree", Db.Parameter("@AimID", id), Db.Parameter("@AimTypeID", qpqType)).ExecuteDataTable();

                if (retList != null)
                    return retList;
            }
            catch (Exception e)
            {
                ExceptionHandler.HandleException(e);
            }
            return null;
        }

        /// <summary>
        /// Takes no parameters and returns the equipment class list, or null on failure.
        /// </summary>
        public static DataTable GetIPTRList()
        {
            try
            {
                DataTable dt = Db.SetSpCommand("spDW_IPTR_EquipmentClassList").ExecuteDataTable();

                if (dt != null)
                    return dt;
            }
            catch (Exception e)
            {
                ExceptionHandler.HandleException(e);
            }
            return null;
        }

        /// <summary>
        /// Here a zero or negative aimId is sent as 0, not DBNull, unlike GetSKUTree and
        /// GetKPITree.
        /// </summary>
        public static DataTable GetIPTRAim(Int32 aimId)
        {
            try
            {
                Object id = 0;

                if (aimId > 0)
                {
                    id = aimId;
                }

                DataTable retList = Db.SetSpCommand("spDW_MPT_GetIPTRAim", Db.Parameter("Aim_ID", id)).ExecuteDataTable();

                if (retList != null)
                    return retList;
            }
            catch (Exception e)
            {
                ExceptionHandler.HandleException(e);
            }
            return null;
        }

        public static DataTable GetMustStockTree(Int32 aimId)
        {
            try
            {
                Object id = DBNull.Value;

                if (aimId > 0)
                {
                    id = aimId;
                }

                DataTable retList = Db.SetSpCommand("spDW_GetSKUTreeAim2", Db.Parameter("Aim_ID", id)).ExecuteDataTable();

                if (retList != null)
                    return retList;
            }
            catch (Exception e)
            {
                ExceptionHandler.HandleException(e);
            }
            return null;
        }

        public static Int32 UpdateAim(Int32 templateId, String aimName, Int32 aimType, Boolean isUsedInComlpeted, Boolean isPeriodCalcAim, Int32 aimId, Int32 factCalcPeriod, Int32 factCalcWay, bool isUseAimValue, bool isInReverseExecution, bool isAccPerfOfTargetVal)
        {
            Object id = DBNull.Value;
            
            if (aimId > 0)
            {
                id = aimId;
            }

            try
            {
                // Type-specific settings are sent only for their aim type, and as DBNull
                // otherwise. FactorInfluence sends the fact period and fact calculation values,
                // while Percent sends the three flags. For example, a Percent aim sends both fact
                // values as DBNull and its flags as given, and any other type sends all five as
                // DBNull.
                Db.SetSpCommand("spDW_MPT_UpdateAim",
                                Db.Parameter("Action_ID", templateId),
                                Db.Parameter("Aim_Name", aimName),
                                Db.Parameter("AimType_Id", aimType),
                                Db.Parameter("isUseInCompleted", isUsedInComlpeted),
                                Db.Parameter("isPeriodCalcAim", isPeriodCalcAim),
                                Db.Parameter(ParameterDirection.Output, "@Aim_Id", DbType.Int32),
                                Db.Parameter("Id", id),
                                Db.Parameter("@FactCalcPeriod", (aimType == (int)AimType.FactorInfluence) ? (Object)factCalcPeriod : DBNull.Value),
                                Db.Parameter("@FactCalcType", (aimType == (int)AimType.FactorInfluence) ? (Object)factCalcWay : DBNull.Value),
                                Db.Parameter("@isUseAimValue", (aimType == (int)AimType.Percent) ? (Object)isUseAimValue : DBNull.Value),
                                Db.Parameter("@IsInReverseExec", (aimType == (int)AimType.Percent) ? (Object)isInReverseExecution : DBNull.Value),
                                Db.Parameter("@isAccPerfOfTargetVal", (aimType == (int)AimType.Percent) ? (Object)isAccPerfOfTargetVal : DBNull.Value)).ExecuteScalar();

                // The output value must be read from Db.Command straight after execution, because
                // the next DataProvider call sets up a new command on the shared manager.
                var outputValue = Db.Command.Parameters["@Aim_Id"];

                // The parameter collection indexer returns an object, so the cast to
                // IDataParameter is needed to reach Value.
                return ConvertEx.ToInt(((IDataParameter)outputValue).Value);
            }
            catch (Exception e)
            {
                ExceptionHandler.HandleException(e);
            }
            return -1;
        }

        /// <summary>
        /// Passes the KPI selection XML through unchanged as Data, with aimId mapped to DBNull when
        /// zero or less. The scalar result is converted to int, or -1 is returned on exception.
        /// </summary>
        public static Int32 UpdateKPIAim(Int32 aimId, System.Data.SqlTypes.SqlXml data)
        {
            Object id = DBNull.Value;

            if (aimId > 0)
            {
                id = aimId;
            }

            try
            {
                Object ret = Db.SetSpCommand("spDW_MPT_UpdateKPIAim", 
                                Db.Parameter("Aim_ID", id),
                                Db.Parameter("Data", data)).ExecuteScalar();

                return ConvertEx.ToInt(ret);
            }
            catch (Exception e)
            {
                ExceptionHandler.HandleException(e);
            }
            return -1;
        }

        /// <summary>
        /// Follows the same contract as UpdateKPIAim for the SKU selection: XML is passed as Data,
        /// a zero or negative id becomes DBNull, and -1 comes back on exception.
        /// </summary>
        public static Int32 UpdateSKUAim(Int32 aimId, System.Data.SqlTypes.SqlXml SKUlist)
        {
            Object id = DBNull.Value;

            if (aimId > 0)
            {
                id = aimId;
            }

            try
            {
                Object ret = Db.SetSpCommand("spDW_MPT_UpdateSKUAim2",
                                Db.Parameter("Aim_Id", id),
                                Db.Parameter("Data", SKUlist)).ExecuteScalar();

                return ConvertEx.ToInt(ret);
            }
            catch (Exception e)
            {
                ExceptionHandler.HandleException(e);
            }
            return -1;
        }

        /// <summary>
        /// Stores one equipment class id for the aim. equipmentClass is passed unchanged, without
        /// the DBNull mapping applied to aimId.
        /// </summary>
        public static Int32 UpdateIPTRAim(Int32 aimId, int equipmentClass)
        {
            Object id = DBNull.Value;

            if (aimId > 0)
            {
                id = aimId;
            }

            try
            {
                Object ret = Db.SetSpCommand("spDW_MPT_UpdateIPTRAim",
                                Db.Parameter("Aim_Id", id),
                                Db.Parameter("EquipmentClass_ID", equipmentClass)).ExecuteScalar();

                return ConvertEx.ToInt(ret);
            }
            catch (Exception e)
            {
                ExceptionHandler.HandleException(e);
            }
            return -1;
        }

        internal static int UpdateQPQAim(Int32 aimId, int aimType, bool isInReverseExec, string selectedId)
        {
            Object id = DBNull.Value;

            if (aimId > 0)
            {
                id = aimId;
            }

            try
            {
                Object ret = Db.SetSpCommand("spDW_QuestionnaireUpdateAim",
                                Db.Parameter("@AimID", id),
                                Db.Parameter("@AimTypeID", aimType),
                                Db.Parameter("@IsInReverseExec", isInReverseExec),
                                Db.Parameter("@DocItm", ConvertEx.ToGuid(selectedId), DbType.Guid)).ExecuteScalar();

                return ConvertEx.ToInt(ret);
            }
            catch (Exception e)
            {
                ExceptionHandler.HandleException(e);
            }
            return -1;
        }

        internal static int UpdateQPQAim(Int32 aimId, int aimType, string selectedId)
        {
            Object id = DBNull.Value;

            if (aimId > 0)
            {
                id = aimId;
            }

            try
            {
                Object ret = Db.SetSpCommand("spDW_QuestionnaireUpdateAim",
                                Db.Parameter("@AimID", id),
                                Db.Parameter("@AimTypeID", aimType),
                                Db.Parameter("@DocItm", ConvertEx.ToGuid(selectedId), DbType.Guid)).ExecuteScalar();

                return ConvertEx.ToInt(ret);
            }
            catch (Exception e)
            {
                ExceptionHandler.HandleException(e);
            }
            return -1;
        }

        /// <summary>
        /// Returns nothing, so a failure is visible only through ExceptionHandler, and the table
        /// from ExecuteDataTable is discarded. A zero or negative aimId is sent as 0 rather than
        /// DBNull.
        /// </summary>
        public static void DeleteAim(Int32 aimId)
        {
            try
            {
                Object id = 0;

                if (aimId > 0)
                {
                    id = aimId;
                }

                Db.SetSpCommand("spDW_MPT_DeleteAim", Db.Parameter("Aim_Id", id)).ExecuteDataTable();
            }
            catch (Exception e)
            {
                ExceptionHandler.HandleException(e);
            }
        }

        #endregion
    }
}
