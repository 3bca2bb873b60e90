/*
 * Runs the morning meeting reports' settings, focus goal, rating and plan operations against SQL
 * Server through one BLToolkit DbManager, which is created on first use and shared by all database
 * calls here. Readers map procedure results onto model lists, single objects or DataTables.
 * Writers pass model fields as parameters, and some use InputOutput parameters whose returned
 * values are copied back into the caller's model. Plan import is a sequence of calls:
 * InitTempTables creates the session temp table, the Send...PlansToDB methods fill it in batches
 * of 500 rows, and then GetIncorrectPlans and SaveLoadedPlans run parameterless procedures.
 * Because a # table is scoped to a SQL Server session, these steps depend on going through the
 * same shared Db instance.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Data.SqlTypes;
using System.Globalization;
using System.Linq;
using BLToolkit.Data;
using SyraRix.Reports.MorningMeeting.Model;
using SyraRix.Reports.MorningMeeting.Utils;
using Ixvonex.Reports.DataAccess;

namespace SyraRix.Reports.MorningMeeting.DataAccess
{
	/// <summary>
	/// Holds no state other than the shared DbManager, so every method depends on the configuration
	/// that Db applies the first time it is used.
	/// </summary>
	public static class DataProvider
	{
        /// <summary>
        /// Set only by the Db getter and never reset or disposed, so every later call reuses this
        /// one manager and its command object.
        /// </summary>
        private static DbManager _db;
        private static DbManager Db
        {
            get
            {
                // Configuration runs only on first access. Later changes to
                // HostConfiguration.DBSqlConnection are not picked up while this instance lives.
                if (_db == null)
                {
                    // The default configuration is set before the host's connection string is
                    // registered, so the parameterless constructor on the next line uses that
                    // registration.
                    DbManager.DefaultConfiguration = "";
                    DbManager.AddConnectionString(HostConfiguration.DBSqlConnection);
                    _db = new DbManager();
                    // The timeout is in seconds, so 900 allows a procedure 15 minutes. It is set
                    // once on this instance's command rather than per call.
                    _db.Command.CommandTimeout = 900;
                }

                return _db;
            }
        }

		#region Common
		public static List<ChannelModel> GetChannelList()
		{
            return Db.SetSpCommand("MM.spDW_GetChannelList").ExecuteList<ChannelModel>();
		}

        public static List<RoleModel> GetUserRoles()
        {
            return Db.SetCommand("dbo.spDW_URM_GetUserRoles").ExecuteList<RoleModel>();
        }

	    /// <summary>
	    /// Returns the product tree for one country. showLastLevel is passed through unchanged, so
	    /// the procedure decides which depth of tree it returns.
	    /// </summary>
	    public static List<ProductTreeModel> GetProductList(int countryId, bool showLastLevel)
	    {
            return Db.SetSpCommand("MM.spDW_GetProductTree", 
                Db.Parameter("@Country_ID", countryId),
                Db.Parameter("ShowLastLevel", showLastLevel))
                .ExecuteList<ProductTreeModel>();
	    }

        /// <summary>
        /// Builds the options in code with no database call. Ids restart at 1 for each list type.
        /// ProductSet yields three items, so the list grows past its initial capacity of 2, and any
        /// other enum value returns an empty list.
        /// </summary>
        public static List<ListItemModel> GetListTypes(ListTypeEnum listType)
        {
            var listTypes = new List<ListItemModel>(2);

            switch (listType)
            {
                case ListTypeEnum.ProductSet:
                    var productSet = new ListItemModel { Id = 1, Name = "Продукция" };
                    listTypes.Add(productSet);

                    var averageSku = new ListItemModel { Id = 2, Name = "Среднее СКЮ" };
                    listTypes.Add(averageSku);

                    var withoutSku = new ListItemModel { Id = 3, Name = "В Штуках" };
                    listTypes.Add(withoutSku);
                    break;
                case ListTypeEnum.SKUList:
                    var forDistrPush = new ListItemModel { Id = 1, Name = "DistrPush" };
                    listTypes.Add(forDistrPush);

                    var forDepletions = new ListItemModel { Id = 2, Name = "Фокусные СКЮ" };
                    listTypes.Add(forDepletions);
                    break;
            }

            return listTypes;
	    }

	    #endregion

		#region Settings

        public static List<CountryModel> GetCountryList()
        {
            return Db.SetSpCommand("mm.spDW_GetCountryList").ExecuteList<CountryModel>();
        }

        public static List<StaffTreeModel> GetStaffTreeList(int countryId)
        {
            return Db.SetSpCommand("mm.spDW_GetStaffTreeByCountry", Db.Parameter("@Country_ID", countryId))
                .ExecuteList<StaffTreeModel>();
		}

		#region Product Groups

		/// <summary>
		/// Reads the group headers for a date and country. GetProductGroupsDetail reads their
		/// detail rows with the same two arguments.
		/// </summary>
		public static List<ProductGroupModel> GetProductGroups(DateTime date, int countryId)
		{
		    return Db.SetSpCommand("MM.spDW_GetProductGroups", 
                Db.Parameter("@Date", date),
                Db.Parameter("@Country_ID", countryId))
                .ExecuteList<ProductGroupModel>();
        }

        public static List<ProductGroupDetailModel> GetProductGroupsDetail(DateTime date, int countryId)
        {
            return Db.SetSpCommand("MM.spDW_GetProductGroupDetails",
                Db.Parameter("@Date", date),
                Db.Parameter("@Country_ID", countryId))
                .ExecuteList<ProductGroupDetailModel>();
        }

        /// <summary>
        /// Returns 0 when the procedure runs and -1 on any exception; it never returns
        /// ExecuteNonQuery's row count. The three InputOutput parameters send the model's current
        /// ids and sort order and bring back the values the procedure assigned.
        /// </summary>
        public static int SetProductGroup(DateTime date, ProductGroupModel productGroup, out bool wasChangedBySbdElse)
        {
            // The out flag is assigned before the try so it has a value even when the call fails
            // and -1 is returned.
            wasChangedBySbdElse = false;
            var outSkuGroupId = Db.Parameter(ParameterDirection.InputOutput, "@SKUGroupId", productGroup.SKUGroupId);
            var outSetId = Db.Parameter(ParameterDirection.InputOutput, "@setId", productGroup.SetId);
            var outSortOrder = Db.Parameter(ParameterDirection.InputOutput, "@SortOrder", productGroup.SortOrder);

            int rowsAffected = 0;
            try
            {
                Db.SetSpCommand("MM.spDW_SetProductGroup",
                    outSkuGroupId,
                    Db.Parameter("@Date", date),
                    Db.Parameter("@ListType", productGroup.ListType),
                    Db.Parameter("@Country_ID", productGroup.CountryId),
                    Db.Parameter("@M3_ID", productGroup.M3Id),
                    outSetId,
                    Db.Parameter("@SKUGroupName", productGroup.SKUGroupName),
                    outSortOrder,
                    Db.Parameter("@channelMask", productGroup.ChannelMask))
                    .ExecuteNonQuery();
                // Convert.ToInt32 throws on DBNull, which the catch below turns into -1. Fields
                // copied before the failure stay updated in the model.
                productGroup.SKUGroupId = Convert.ToInt32(outSkuGroupId.Value);
                productGroup.SetId = Convert.ToInt32(outSetId.Value);
                
                // если сгенерировался новый SortOrder значит он уже занят, сообщаем наверх об этом
                if (productGroup.SortOrder != Convert.ToDouble(outSortOrder.Value))
                {
                    // Example: the model sends SortOrder 3 and the procedure returns 4. The flag
                    // becomes true and the model takes 4, so the caller can tell the user the
                    // position moved.
                    wasChangedBySbdElse = true;
                    productGroup.SortOrder = Convert.ToDouble(outSortOrder.Value);
                }
            }
            catch (Exception)
            {
                rowsAffected = -1;
            }

		    return rowsAffected;
		}

        /// <summary>
        /// The detail rows for one group travel as a single SqlXml parameter. Like SetProductGroup,
        /// this returns 0 on success and -1 when any exception is swallowed.
        /// </summary>
        public static int SetProductGroupDetails(int skuGroupId, SqlXml xmlData)
        {
            int rowsAffected = 0;
            try
            {
                Db.SetSpCommand("MM.spDW_SetProductGroupDetails",
                Db.Parameter("@SKUGroupId", skuGroupId),
                Db.Parameter("@Data", xmlData))
                .ExecuteNonQuery();
            }
            catch
            {
                rowsAffected = -1;
            }

            return rowsAffected;
        }

        public static int DeleteProductGroup(int skuGroupId, bool force = false)
        {
            int wasChanged = 0;

            Db.SetSpCommand("MM.spDW_DeleteProductGroup",
                Db.Parameter("@SKUGroupId", skuGroupId),
                Db.Parameter("@force_delete", force),
                Db.Parameter(ParameterDirection.InputOutput, "@ERROR_CODE", wasChanged))
                .ExecuteNonQuery();

            // Db.Parameter with only a name reads the parameter back from the command just
            // executed, after the procedure has written its output value.
            wasChanged = Convert.ToInt32(Db.Parameter("@ERROR_CODE").Value);

            return wasChanged;
        }

        /// <summary>
        /// Returns the first column of each result row as a string. No rows gives an empty list,
        /// and a DBNull cell becomes a null entry via Field&lt;string&gt;.
        /// </summary>
        public static List<string> GetProductGroupsDoubles(DateTime date, int countryId, int m3Id, 
            int productGroupId, string productGroupName)
        {
            var dataTable = Db.SetSpCommand("MM.spDW_GetProductGroupsDoublicates",
                Db.Parameter("@Date", date),
                Db.Parameter("@Country_ID", countryId),
                Db.Parameter("@M3_ID", m3Id),
                Db.Parameter("@SKUGroupId", productGroupId),
                Db.Parameter("@SKUGroupName", productGroupName))
                .ExecuteDataTable();

            return dataTable.Rows.Cast<DataRow>().Select(row => row.Field<string>(0)).ToList();
        }

		#endregion

        #region List of SKU

        public static List<SKUListItemModel> GetSkuListItems(DateTime date, int countryId)
        {
            return Db.SetSpCommand("MM.spDW_GetSKUListItems",
                Db.Parameter("@Date", date),
                Db.Parameter("@Country_ID", countryId))
                .ExecuteList<SKUListItemModel>();
        }

        /// <summary>
        /// Same contract as SetProductGroup without the sort-order check. The group and set ids
        /// come back through the InputOutput parameters, and the method returns 0 on success or -1
        /// after any exception.
        /// </summary>
        public static int SetSkuListItem(DateTime date, SKUListItemModel sku)
        {
            var outSkuGroupId = Db.Parameter(ParameterDirection.InputOutput, "@SKUGroupId", sku.SKUGroupId);
            var outSetId = Db.Parameter(ParameterDirection.InputOutput, "@setId", sku.SetId);

            int rowsAffected = 0;
            try
            {
                Db.SetSpCommand("MM.spDW_SetSKUListItem",
                    outSkuGroupId,
                    Db.Parameter("@Date", date),
                    Db.Parameter("@ListType", sku.ListType),
                    Db.Parameter("@Country_ID", sku.CountryId),
                    Db.Parameter("@M3_ID", sku.M3Id),
                    outSetId,
                    Db.Parameter("@SortOrder", sku.SortOrder),
                    Db.Parameter("@channelMask", sku.ChannelMask),
                    Db.Parameter("@productCnId", sku.ProductCnId),
                    Db.Parameter("@InPackage", sku.IsInPackage))
                    .ExecuteNonQuery();

                sku.SKUGroupId = Convert.ToInt32(outSkuGroupId.Value);
                sku.SetId = Convert.ToInt32(outSetId.Value);
            }
            catch 
            {
                rowsAffected = -1;
            }

            return rowsAffected;
        }

        public static int DeleteSkuListItem(int skuGroupId, bool force = false)
        {
            int wasChanged = 0;

            Db.SetSpCommand("MM.spDW_DeleteSKUListItem",
                Db.Parameter("@SKUGroupId", skuGroupId),
                Db.Parameter("@force_delete", force),
                Db.Parameter(ParameterDirection.InputOutput, "@ERROR_CODE", wasChanged))
                .ExecuteNonQuery();

            wasChanged = Convert.ToInt32(Db.Parameter("@ERROR_CODE").Value);

            return wasChanged;
        }

        #endregion

		#region General Settings

        public static List<GeneralSettingsModel> GetSettingsSet(DateTime date, int countryId)
		{
		    return Db.SetSpCommand("MM.spDW_GetCommonSettings",
                Db.Parameter("Date", date),
                Db.Parameter("Country_ID", countryId))
                .ExecuteList<GeneralSettingsModel>();
		}

        /// <summary>
        /// DateTime.MinValue in the model means no time was set, and it is sent as SQL NULL. Any
        /// other value is passed as is.
        /// </summary>
        public static void SetSettingsSet(DateTime date, GeneralSettingsModel setting)
        {
            object timeOfFirstVisit = DBNull.Value;
            if (setting.TimeOfFirstVisit != DateTime.MinValue)
            {
                timeOfFirstVisit = setting.TimeOfFirstVisit;
            }
            object timeOfLastVisit = DBNull.Value;
            if (setting.TimeOfLastVisit != DateTime.MinValue)
            {
                timeOfLastVisit = setting.TimeOfLastVisit;
            }

            try
            {
                // AmountOfContracts is sent as NULL on every call, whatever the model holds.
                Db.SetSpCommand("MM.spDW_SetCommonSettings",
                    Db.Parameter("Date", date),
                    Db.Parameter("Country_ID", setting.CountryId),
                    Db.Parameter("M3_ID", setting.M3Id),
                    Db.Parameter("AmountOfTheWorstOLs", setting.AmountOfTheWorstOLs),
                    Db.Parameter("AmountOfFocusOLs", setting.AmountOfFocusOLs),
                    Db.Parameter("TimeOfFirstVisit", timeOfFirstVisit),
                    Db.Parameter("TimeOfLastVisit", timeOfLastVisit),
                    Db.Parameter("InBevBeerVolumeLimit", setting.InBevBeerVolumeLimit),
                    Db.Parameter("AmountOfDistrPushSKU", setting.AmountOfDistrPushSKU),
                    Db.Parameter("AmountOfFocusSKU", setting.AmountOfFocusSKU),
                    Db.Parameter("AmountOfMP", setting.AmountOfMP),
                    Db.Parameter("AmountOfContracts", DBNull.Value),
                    Db.Parameter("AmountOfFocusTargets", setting.AmountOfFocusTargets),
                    Db.Parameter("DSMFocusText", setting.FocusByDSM)
                    )
                    .ExecuteNonQuery();
            }
            catch (Exception)
            {
                throw;
            }
        }

	    /// <summary>
	    /// Maps the procedure's result onto one CountryLevelSettingsModel instead of a list.
	    /// </summary>
	    public static CountryLevelSettingsModel GetCountrySettings(int countryId)
	    {
	        return Db.SetSpCommand("MM.spDW_GetCountryCommonSettings",
                Db.Parameter("Country_Id", countryId))
                .ExecuteObject<CountryLevelSettingsModel>();
	    }

        /// <summary>
        /// The model's property names differ from the parameter names, for example SalesGracePeriod
        /// goes to SaleGracePeriod and AkbCalcMethodId goes to ACB_Method_ID.
        /// </summary>
        public static void SetCountrySettings(int countryId, CountryLevelSettingsModel settings)
	    {
	        Db.SetSpCommand("MM.spDW_SetCountryCommonSettings",
                Db.Parameter("Country_Id", countryId),
                Db.Parameter("SaleGracePeriod", settings.SalesGracePeriod),
                Db.Parameter("PackageDistributionPeriod", settings.PackageDistributionPeriod),
                Db.Parameter("ACB_Method_ID", settings.AkbCalcMethodId),
                Db.Parameter("SR_Method_ID", settings.SrCalcMethodId))
	            .ExecuteNonQuery();
	    }

        public static List<ListItemModel> GetMarketProgramsList(DateTime date, int countryId)
        {
            return Db.SetSpCommand("MM.spDW_GetActionList",
                Db.Parameter("Date", date),
                Db.Parameter("Country_ID", countryId))
                .ExecuteList<ListItemModel>();
        }

        /// <summary>
        /// Inline SQL rather than a procedure. The columns are aliased to ID and Name so the rows
        /// map onto ListItemModel by name.
        /// </summary>
        public static List<ListItemModel> GetAkbCalcMethods()
        {
            const string query = "SELECT ACB_Method_ID AS ID, ACB_Method_Name AS Name FROM MM.DW_ACB_Methods";
            return Db.SetCommand(query).ExecuteList<ListItemModel>();
        }

        /// <summary>
        /// Same aliasing as GetAkbCalcMethods, for the SR method table.
        /// </summary>
        public static List<ListItemModel> GetSrCalcMethods()
        {
            const string query = "SELECT SR_Method_ID AS ID, SR_Method_Name AS Name FROM MM.DW_SR_Methods";
            return Db.SetCommand(query).ExecuteList<ListItemModel>();
        }

        /// <summary>
        /// Reads the programs already chosen for a date and country. GetMarketProgramsList reads
        /// the full catalogue with the same arguments.
        /// </summary>
        public static List<ActionListModel> GetSelectedMarketProgramsList(DateTime date, int countryId)
        {
            return Db.SetSpCommand("MM.spDW_GetSettingsMP",
                Db.Parameter("Date", date),
                Db.Parameter("Country_ID", countryId))
                .ExecuteList<ActionListModel>();
        }

        /// <summary>
        /// All chosen programs travel in one string parameter, Items, built by the caller.
        /// </summary>
        public static void SetSelectedMarketProgramsList(DateTime date, int countryId, int M3Id, string marketPrograms)
        {
            Db.SetSpCommand("MM.spDW_SetSettingsMP",
                Db.Parameter("Date", date),
                Db.Parameter("Country_ID", countryId),
                Db.Parameter("M3_ID", M3Id),
                Db.Parameter("Items", marketPrograms))
                .ExecuteNonQuery();
        }

		#endregion

		#region Focus Goals

        public static List<ListItemModel> GetGoalTypesList()
        {
            return Db.SetSpCommand("MM.spDW_GetFocusTargetTypes")
                .ExecuteList<ListItemModel>();
        }

        public static List<ListItemModel> GetAutoGoalsTypesList()
        {
            return Db.SetSpCommand("MM.spDW_GetListOfFocusTargetKPI")
                .ExecuteList<ListItemModel>();
        }

        /// <summary>
        /// Both bounds are cut to midnight with .Date before being sent. The manual and auto detail
        /// readers below pass their dates with any time part left in.
        /// </summary>
        public static List<FocusGoalModel> GetGoalsList(DateTime dateFrom, DateTime dateTo, int countryId)
        {
            return Db.SetSpCommand("MM.spDW_GetListOfFocusTargets",
                Db.Parameter("DateFrom", dateFrom.Date),
                Db.Parameter("DateTo", dateTo.Date),
                Db.Parameter("Country_ID", countryId))
                .ExecuteList<FocusGoalModel>();
        }

        public static List<ManualGoalDetailsModel> GetManualDetailsList(DateTime dateFrom, DateTime dateTo,
            int countryId)
        {
            return Db.SetSpCommand("MM.spDW_GetListOfFocusTargetType_Manual",
                Db.Parameter("DateFrom", dateFrom),
                Db.Parameter("DateTo", dateTo),
                Db.Parameter("Country_ID", countryId))
                .ExecuteList<ManualGoalDetailsModel>();
        }

        public static List<AutoGoalDetailsModel> GetAutoDetailsList(DateTime dateFrom, DateTime dateTo,
            int countryId)
        {
            return Db.SetSpCommand("MM.spDW_GetListOfFocusTargetType_Auto",
                Db.Parameter("DateFrom", dateFrom),
                Db.Parameter("DateTo", dateTo),
                Db.Parameter("Country_ID", countryId))
                .ExecuteList<AutoGoalDetailsModel>();
        }

        /// <summary>
        /// Returns the first column of the first row the procedure selects. Start and end dates are
        /// cut to the day, while CreationDate is sent as given.
        /// </summary>
        public static int UpdateGoal(FocusGoalModel goal, int countryId)
        {
            return Db.SetSpCommand("MM.spDW_FocusTarget_Edit",
                Db.Parameter("FocusTarget_ID", goal.TargetId),
                Db.Parameter("CountryID", countryId),
                Db.Parameter("M3_ID", goal.M3Id),
                Db.Parameter("FocusTargetName", goal.TargetName),
                Db.Parameter("IsManualTarget", goal.IsManual),
                Db.Parameter("DateCreated", goal.CreationDate),
                Db.Parameter("StartDate", goal.StartDate.Date),
                Db.Parameter("EndDate", goal.EndDate.Date), 
                Db.Parameter("ChannelMask", goal.ChannelMask))
                .ExecuteScalar<int>();
        }

        public static void UpdateManualDetails(ManualGoalDetailsModel details)
        {
            Db.SetSpCommand("MM.spDW_FocusTargetManual_Edit",
                Db.Parameter("FocusTarget_ID", details.TargetId),
                Db.Parameter("TaskText", details.Description))
                .ExecuteNonQuery();
        }

        /// <summary>
        /// The model's Products value is sent unchanged as ProductCn_ID, and the target type as
        /// TargetKPI_ID.
        /// </summary>
        public static void UpdateAutoDetails(AutoGoalDetailsModel details)
        {
            Db.SetSpCommand("MM.spDW_FocusTargetAuto_Edit",
                Db.Parameter("FocusTarget_ID", details.TargetId),
                Db.Parameter("TargetKPI_ID", details.TargetTypeId),
                Db.Parameter("ProductCn_ID", details.Products))
                .ExecuteNonQuery();
        }

        public static void DeleteGoal(int targetId)
        {
            Db.SetSpCommand("MM.spDW_FocusTarget_Delete",
                Db.Parameter("FocusTarget_ID", targetId))
                .ExecuteNonQuery();
        }

		#endregion

		#region Ratings

        /// <summary>
        /// Reads the rating rows for a country and date. UpdateRating and DeleteRating write back
        /// rows of the same model type.
        /// </summary>
        public static List<RatingsModel> GetRatingsList(DateTime date, int countryId)
        {
            var items = Db.SetSpCommand("MM.spDW_GetListOfRatings",
                Db.Parameter("Country_ID", countryId),
                Db.Parameter("Date", date))
                .ExecuteList<RatingsModel>();

            return items;
        }

		/// <summary>
		/// ColumnIdDescription is filled with the id's own text, so column 17 gets the description
		/// "17".
		/// </summary>
		public static List<RatingsColumnsModel> GetRatingsColumnsList(DateTime date, int countryId)
		{
			var items = Db.SetSpCommand("MM.spDW_GetListOfKPIColumns",
				Db.Parameter("Country_ID", countryId),
				Db.Parameter("Date", date))
				.ExecuteList<RatingsColumnsModel>();

			foreach (var column in items)
			{
                column.ColumnIdDescription = column.ColumnId.ToString();
			}

			return items;
		}

        public static List<ListItemModel> GetKpiTypesList()
        {
            var items = Db.SetSpCommand("MM.spDW_GetListOfKPITypes")
                .ExecuteList<ListItemModel>();

            return items;
        }

        public static List<KpiModel> GetKpiList()
        {
            var items = Db.SetSpCommand("MM.spDW_GetListOfKPIs")
                .ExecuteList<KpiModel>();

            return items;
        }

        public static List<ProductListItemModel> GetProductSetList(DateTime date, int countryId)
        {
            return Db.SetSpCommand("MM.spDW_GetListOfProductSets",
                Db.Parameter("Country_ID", countryId),
                Db.Parameter("Date", date))
                .ExecuteList<ProductListItemModel>();
        }

        /// <summary>
        /// The procedure name has no schema prefix, so SQL Server resolves it by its usual
        /// default-schema rules.
        /// </summary>
        public static List<ListItemModel> GetSkipChannelList()
        {
            return Db.SetSpCommand("spDW_CAPS_ListOfChannelTypes")
                .ExecuteList<ListItemModel>();
        }

        /// <summary>
        /// The -1 start value is overwritten by both branches, so the result is always the scalar
        /// returned by one of the two procedures.
        /// </summary>
        public static int UpdateRating(int coutryId, DateTime date, RatingsModel rating)
		{
			var ratingId = -1;

	        if (rating.KpiTypeId == 2) // CAPS Channel or ProductGroup Weight
	        {
                // Example: Values "5,12" gives capsChannelId 5 and productGroupId 12. Text without
                // a comma or with a non-number throws, and nothing here catches it.
                var capsChannelId = int.Parse(rating.Values.Split(',')[0]); // CapsChannelId,ProductGroupId
                var productGroupId = int.Parse(rating.Values.Split(',')[1]);

	            ratingId = Db.SetSpCommand("MM.spDW_EditRatingKPIToCapsChannels",
	                Db.Parameter("RKPI_ID", rating.Id),
	                Db.Parameter("Date", date),
	                Db.Parameter("Country_ID", coutryId),
	                Db.Parameter("M3_ID", rating.M3Id),
	                Db.Parameter("Channel_ID", rating.ChannelId),
	                Db.Parameter("Weight", rating.Weight),
	                Db.Parameter("CapsChannel_ID", capsChannelId),
	                Db.Parameter("ProductGroup_ID", productGroupId)
	                ).ExecuteScalar<int>();
	        }
	        else
	        {
	            // Every KPI type other than 2 binds the rating to a plan column through ColumnId
	            // instead of a CAPS channel and product group.
	            ratingId = Db.SetSpCommand("MM.spDW_EditRatingKPI",
	                Db.Parameter("RKPI_ID", rating.Id),
	                Db.Parameter("Date", date),
	                Db.Parameter("Country_ID", coutryId),
	                Db.Parameter("M3_ID", rating.M3Id),
	                Db.Parameter("Channel_ID", rating.ChannelId),
	                Db.Parameter("Weight", rating.Weight),
	                Db.Parameter("Column_ID", rating.ColumnId)
	                ).ExecuteScalar<int>();
	        }

		    return ratingId;
		}

		public static void DeleteRating(int ratingId)
		{
			Db.SetSpCommand("MM.spDW_DeleteRatingKPI", 
				Db.Parameter("RKPI_ID", ratingId))
				.ExecuteNonQuery();
		}

		#endregion
		#endregion

		#region Plans

        #region  General Plans

        /// <summary>
        /// Every column of the general plan goes into one band, "bandPlans". No name splitting is
        /// needed here, unlike the network and product lists.
        /// </summary>
        public static List<BindedColumnModel> GetGeneralColumnList(DateTime date, int countryId, int m3Id)
        {
            var items = Db.SetSpCommand("MM.spDW_GetSimplePlanMeta",
                Db.Parameter("CountryID", countryId),
                Db.Parameter("M3_ID", m3Id),
                Db.Parameter("Date", date))
                .ExecuteList<BindedColumnModel>();

            foreach (var item in items)
            {
                item.BandName = "bandPlans";
            }

            return items;
        }

        /// <summary>
        /// Pairs with GetGeneralColumnList: both take the same country, M3 and date, and this
        /// returns the data rows as an untyped DataTable.
        /// </summary>
        public static DataTable GetGeneralPlans(DateTime date, int countryId, int m3Id)
        {
            var result = Db.SetSpCommand("MM.spDW_GetSimplePlanData",
                Db.Parameter("CountryID", countryId),
                Db.Parameter("M3_ID", m3Id),
                Db.Parameter("Date", date))
                .ExecuteDataTable();

            return result;
        }

	    #endregion

        #region Network Plans

        public static List<BindedColumnModel> GetNetworkColumnList(DateTime date, int countryId, int m3Id)
        {
            var items = Db.SetSpCommand("MM.spDW_GetNetworksPlanMeta",
                Db.Parameter("CountryID", countryId),
                Db.Parameter("M3_ID", m3Id),
                Db.Parameter("Date", date))
                .ExecuteList<BindedColumnModel>();

            // Decompose XX - YY
            foreach (var item in items)
            {
                // The band is the text before the first '-', minus the one character in front of
                // it: "North - Beer" gives band "North". A name with no '-' is used whole as its
                // band.
                item.BandName = item.Name.Contains("-")
                                ? item.Name.Substring(0, item.Name.IndexOf('-') - 1)
                                : item.Name;
                // The name keeps only what follows the '-' and the space after it, so "North -
                // Beer" becomes "Beer". A name with no '-' keeps its full text.
                item.Name = item.Name.Contains("-")
                                ? item.Name.Substring(item.Name.IndexOf('-') + 2) // XX - YY
                                : item.Name; // XX Total (без страны)
            }

            return items;
        }

        /// <summary>
        /// Pairs with GetNetworkColumnList, which is called with the same three arguments.
        /// </summary>
        public static DataTable GetNetworksPlans(DateTime date, int countryId, int m3Id)
        {
            var result = Db.SetSpCommand("MM.spDW_GetNetworksPlanData",
                Db.Parameter("CountryID", countryId),
                Db.Parameter("M3_ID", m3Id),
                Db.Parameter("Date", date))
                .ExecuteDataTable();

            return result;
        }

	    #endregion

        #region Product Plans

        /// <summary>
        /// Band names are worked out from UI-facing text, but the column keeps its database name.
        /// The name is saved here and restored after the band is chosen.
        /// </summary>
        public static List<BindedColumnModel> GetProductsColumnList(DateTime date, int countryId, int m3Id)
        {
            var items = Db.SetSpCommand("MM.spDW_GetProductsPlanMeta",
                Db.Parameter("CountryID", countryId),
                Db.Parameter("M3_ID", m3Id),
                Db.Parameter("Date", date))
                .ExecuteList<BindedColumnModel>();

            // Decompose XX - YY
            foreach (var item in items)
            {
		        var backup = item.Name;

			    foreach (var mapping in DataRepository.ProductColumns)
			    {
				    // Each mapping's Replace works on the result of the previous one, so the order
				    // of ProductColumns can change the text that results.
				    item.Name = item.Name.Replace(mapping.NameDB, mapping.NameUI);
				}

		        // With a '-', the band is the text before it minus one character, as in the
		        // network list. Without one, a name containing "Total" gets band "Total" and any
		        // other name gets the "Дистр пуш" band.
		        item.BandName = item.Name.Contains("-")
                                ? item.Name.Substring(0, item.Name.IndexOf('-') - 1) // XX - YY
                                : item.Name.Contains("Total") ? "Total" : "Дистр пуш"; // ХХ Total (без страны)

                // The UI substitutions were needed only to choose the band, so the database name
                // is put back for binding.
                item.Name = backup;
            }

            return items;
        }

        /// <summary>
        /// Pairs with GetProductsColumnList, which is called with the same three arguments.
        /// </summary>
        public static DataTable GetProductPlans(DateTime date, int countryId, int m3Id)
        {
            var result = Db.SetSpCommand("MM.spDW_GetProductsPlanData",
                Db.Parameter("CountryID", countryId),
                Db.Parameter("M3_ID", m3Id),
                Db.Parameter("Date", date))
                .ExecuteDataTable();

            return result;
        }

        #endregion

        /// <summary>
        /// Writes one plan cell, identified by staff id and column id.
        /// </summary>
        public static void UpdatePlan(PlanItemModel item)
        {
            Db.SetSpCommand("MM.spDW_EditMonthlyPlan",
                Db.Parameter("StaffID", item.EmployeeId),
                Db.Parameter("Column_ID", item.ColumnId),
                Db.Parameter("Value", item.Value))
                .ExecuteNonQuery();
        }

        public static List<CapsSubtargetModel> GetCapsSubtargets(int countryId, DateTime date)
        {
            var result = Db.SetSpCommand("MM.spDW_GetListOfCapsSubtargets",
                Db.Parameter("Country_ID", countryId),
                Db.Parameter("Date", date))
                .ExecuteList<CapsSubtargetModel>();

            return result;
        }

        /// <summary>
        /// Runs the procedure that maps CAPS subtargets automatically for one country, M3 and date.
        /// </summary>
        public static void ForceSubtargetsAutoMapping(int countryId, int m3Id, DateTime date)
        {
            Db.SetSpCommand("MM.spDW_CapsSubtargetsAutoMapping",
                Db.Parameter("Country_ID", countryId),
                Db.Parameter("M3_ID", m3Id),
                Db.Parameter("date", date))
                .ExecuteNonQuery();
        }

        /// <summary>
        /// Adds one link between a plan column and a CAPS subtarget. UnbindColumnToSubtargets
        /// removes the same pair.
        /// </summary>
        public static void BindColumnToSubtargets(int columnId, long subtargetId)
        {
            Db.SetSpCommand("MM.spDW_AddCapsSubtargetToColumn",
                Db.Parameter("Column_ID", columnId),
                Db.Parameter("Subtarget_id", subtargetId))
                .ExecuteNonQuery();
        }

        public static void UnbindColumnToSubtargets(int columnId, long subtargetId)
        {
            Db.SetSpCommand("MM.spDW_RemoveCapsSubtargetToColumn",
                Db.Parameter("Column_ID", columnId),
                Db.Parameter("Subtarget_id", subtargetId))
                .ExecuteNonQuery();
        }

        #region  imports

        /// <summary>
        /// This is the head of a multi-row INSERT into the temp table that InitTempTables creates.
        /// Each Send method appends row tuples to it, and the table must exist before such a script
        /// runs.
        /// </summary>
        static readonly string INSERT_PLAN_TEMPLATE = "INSERT INTO #DW_MonthlyPlanLoadTable " +
                          "(ID, StaffID, StaffName, Column_Name, Column_Date, Column_PlanValue) " +
                          "VALUES";
        /// <summary>
        /// Each entry becomes one VALUES tuple. The dictionary key goes into ID, the numbers and
        /// the month are written inline, and the two strings become numbered parameters. An empty
        /// dictionary sends nothing.
        /// </summary>
        public static void SendProductPlansToDB(Dictionary<int, ImportedPlanModel> _validPlans)
        {
            var kpiNameTrimmed = string.Empty;
            var script = INSERT_PLAN_TEMPLATE;
            var itemsAmount = 0;
            var parameters = new List<IDbDataParameter>();
            foreach (var colId in _validPlans.Keys)
            {
                // A null KpiName throws here. Batches already sent by this call stay in the temp
                // table.
                kpiNameTrimmed = _validPlans[colId].KpiName.Trim();
                var import = _validPlans[colId];
                var dateDescr = GetDateDescr(import.Date);
                // The plan value is formatted with the invariant culture so the decimal separator
                // is always '.'. Example: 1234.5 is written as 1234.5 rather than with a comma.
                script += string.Format(@"({0}, {1}, @name{2}, @kpi{2}, '{3}', {4}),",
                            colId, import.EmployeeId, itemsAmount, dateDescr, import.Plan.ToString(CultureInfo.InvariantCulture));
                // The (object) cast lets ?? swap a null employee name for an empty string before
                // the parameter is built.
                parameters.Add(Db.Parameter("@name" + itemsAmount, (object)import.EmployeeName ?? string.Empty));
                parameters.Add(Db.Parameter("@kpi" + itemsAmount, kpiNameTrimmed));
                itemsAmount++;
                // At 500 rows the script carries 1000 parameters and 500 row constructors, which
                // is within SQL Server's 1000-row VALUES limit and 2100-parameter limit. The
                // script is then sent and the counter, text and parameter list are reset, so
                // parameter numbers restart at 0.
                if (itemsAmount == 500)
                {
                    script = RemoveLastComma(script);
                    Db.SetCommand(CommandType.Text, script, parameters.ToArray()).ExecuteNonQuery();
                    itemsAmount = 0;
                    script = INSERT_PLAN_TEMPLATE;
                    parameters.Clear();
                }
            }
            // Sends the last, partly filled batch. When the entry count is an exact multiple of
            // 500, this is skipped because the loop has already sent everything.
            if (itemsAmount != 0)
            {
                script = RemoveLastComma(script);
                Db.SetCommand(CommandType.Text, script, parameters.ToArray()).ExecuteNonQuery();
            }
        }

        /// <summary>
        /// Uses the same batching as SendProductPlansToDB and writes into the same temp table.
        /// </summary>
        public static void SendGeneralPlansToDB(Dictionary<int, ImportedPlanModel> _validPlans)
        {
            var kpiNameTrimmed = string.Empty;
            var script = INSERT_PLAN_TEMPLATE;
            var itemsAmount = 0;
            var parameters = new List<IDbDataParameter>();
            foreach (var colId in _validPlans.Keys)
            {
                kpiNameTrimmed = _validPlans[colId].KpiName.Trim();
                var import = _validPlans[colId];
                var dateDescr = GetDateDescr(import.Date);
                script += string.Format(@"({0}, {1}, @name{2}, @kpi{2}, '{3}', {4}),",
                            colId, import.EmployeeId, itemsAmount, dateDescr, import.Plan.ToString(CultureInfo.InvariantCulture));
                parameters.Add(Db.Parameter("@name" + itemsAmount, (object)import.EmployeeName ?? string.Empty));
                parameters.Add(Db.Parameter("@kpi" + itemsAmount, kpiNameTrimmed));
                itemsAmount++;
                if (itemsAmount == 500)
                {
                    script = RemoveLastComma(script);
                    Db.SetCommand(CommandType.Text, script, parameters.ToArray()).ExecuteNonQuery();
                    itemsAmount = 0;
                    script = INSERT_PLAN_TEMPLATE;
                    parameters.Clear();
                }
            }
            if (itemsAmount != 0)
            {
                script = RemoveLastComma(script);
                Db.SetCommand(CommandType.Text, script, parameters.ToArray()).ExecuteNonQuery();
            }
        }

	    /// <summary>
	    /// Uses the same batching as SendProductPlansToDB and writes into the same temp table.
	    /// </summary>
	    public static void SendNetworksPlansToDB(Dictionary<int, ImportedPlanModel> _validPlans)
	    {
            var kpiNameTrimmed = string.Empty;
            var script = INSERT_PLAN_TEMPLATE;
            var itemsAmount = 0;
            var parameters = new List<IDbDataParameter>();
            foreach (var colId in _validPlans.Keys)
            {
                kpiNameTrimmed = _validPlans[colId].KpiName.Trim();
                var import = _validPlans[colId];
                var dateDescr = GetDateDescr(import.Date);
                script += string.Format(@"({0}, {1}, @name{2}, @kpi{2}, '{3}', {4}),",
                            colId, import.EmployeeId, itemsAmount, dateDescr, import.Plan.ToString(CultureInfo.InvariantCulture));
                parameters.Add(Db.Parameter("@name" + itemsAmount, (object)import.EmployeeName ?? string.Empty));
                parameters.Add(Db.Parameter("@kpi" + itemsAmount, kpiNameTrimmed));
                itemsAmount++;
                if (itemsAmount == 500)
                {
                    script = RemoveLastComma(script);
                    Db.SetCommand(CommandType.Text, script, parameters.ToArray()).ExecuteNonQuery();
                    itemsAmount = 0;
                    script = INSERT_PLAN_TEMPLATE;
                    parameters.Clear();
                }
            }
            if (itemsAmount != 0)
            {
                script = RemoveLastComma(script);
                Db.SetCommand(CommandType.Text, script, parameters.ToArray()).ExecuteNonQuery();
            }
	    }

        /// <summary>
        /// Takes no parameters and is run after the temp table has been filled. It maps each row
        /// the check procedure returns to an InvalidPlanModel.
        /// </summary>
        public static List<InvalidPlanModel> GetIncorrectPlans()
        {
            var incorrectPlans = Db.SetSpCommand("MM.spDW_CheckImportFile").ExecuteList<InvalidPlanModel>();
            return incorrectPlans;
        }

        /// <summary>
        /// Runs the procedure that applies the imported plan data. It is the step after
        /// GetIncorrectPlans in the import sequence.
        /// </summary>
        public static void SaveLoadedPlans()
        {
            Db.SetSpCommand("MM.spDW_UpdateMonthlyPlanFromImportFile").ExecuteNonQuery();
        }
        /// <summary>
        /// Drops the final character, which is the comma added after the last tuple. It is only
        /// called after at least one tuple has been appended.
        /// </summary>
        static string RemoveLastComma(string script)
        {
            return script.Remove(script.Length - 1, 1);
        }
	    /// <summary>
	    /// Builds an unseparated yyyyMMdd string with the day fixed to "01", a form SQL Server
	    /// reads as a date under any language setting. Every import row is therefore stored against
	    /// the first day of its month.
	    /// </summary>
	    private static string GetDateDescr(DateTime date)
	    {
	        return date.Year.ToString("D4") + date.Month.ToString("D2") + "01";
	    }

        /// <summary>
        /// Drops any copy of the table left from an earlier import on this session, so each import
        /// starts empty. ErrorCode and ColumnID are not in the insert column list and start as
        /// NULL.
        /// </summary>
        public static void InitTempTables()
        {
            const string script = @"
                                          if object_id('tempdb..#DW_MonthlyPlanLoadTable') is not null
                                          DROP TABLE #DW_MonthlyPlanLoadTable
    
                                          CREATE TABLE #DW_MonthlyPlanLoadTable(
                                            ID int null,
                                            StaffID int null,     
                                            StaffName varchar(600) null,
                                            Column_Name varchar(255) null,
                                            Column_Date date null,
                                            Column_PlanValue decimal(15,3) null,    
                                            ErrorCode tinyint null,
                                            ColumnID int null 
                                          )";
            Db.SetCommand(script).ExecuteNonQuery();
        }
        #endregion

		#endregion
	}
}
