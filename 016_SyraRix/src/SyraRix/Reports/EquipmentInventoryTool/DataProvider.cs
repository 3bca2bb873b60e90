/*
 * Wraps the stored procedures behind the equipment inventory report: tree and lookup tables for
 * the filters, the current user's rights, saving edited records, mapping runs, and the main result
 * grid. Each reader runs a procedure through DataAccessLayer and takes the first table of the
 * returned set. Several readers also hand back a level through an out parameter and, in most of
 * them, filter the rows by that level. The members share no state, so they can be called in any
 * order.
 */
using System;
using System.Data;
using System.Data.SqlClient;
using SyraRix.Reports.EquipmentInventoryTool.Utility;
using Ixvonex.Reports.BaseReportControl.Utility;
using Ixvonex.Reports.DataAccess;

namespace SyraRix.Reports.EquipmentInventoryTool
{
	static class DataProvider
	{
		/// <summary>
		/// Gets the tree (location/territory) from database.
		/// </summary>
		/// <param name="regionLevel">The region level.</param>
		/// <returns>The territory tree table.</returns>
		public static DataTable GetTerritoryTree(out int regionLevel)
		{
			// The procedure gets levels 2 to 6, and callers are told the region sits one below the
			// top, at level 3.
			const int levelFrom = 2;
			const int levelTo = 6;
			regionLevel = levelFrom + 1;

			DataTable res = null;

			DataSet locationTree = DataAccessLayer.ExecuteStoredProcedure("spDW_GetTerritoryTree",
				new SqlParameter[]{
					new SqlParameter("LevelFrom", levelFrom),
					new SqlParameter("LevelTo", levelTo)
				}
			);

			// With no result set or no tables, the method returns null.
			if (locationTree != null && locationTree.Tables.Count > 0)
			{
				res = locationTree.Tables[0];
			}
			
			return res;
		}
		public static DataTable GetStaffingTree(DateTime date, out int staffM3Level)
		{
			DataTable res = null;

			DataSet staffingTreeData = DataAccessLayer.ExecuteStoredProcedure("spDW_GetHistoryStaff",
				new SqlParameter[] { new SqlParameter("Date", date) }
			);

			if (staffingTreeData != null && staffingTreeData.Tables.Count > 0)
			{
				res = staffingTreeData.Tables[0];
			}

			// The M3 level is fixed at 4, so the filter keeps rows with Level 1 to 4 and drops
			// level 0 and anything deeper.
			staffM3Level = 4;

			DataView dv = res.DefaultView;
			dv.RowFilter = "Level > 0 and Level <= " + staffM3Level;
			// ToTable copies the filtered view into a new table, so the caller gets only the
			// matching rows.
			res = dv.ToTable();
			
			return res;
		}
		public static DataTable GetWarehouseTree(out int warehouseLevel)
		{
			DataTable res = null;

			DataSet warehouseTreeSet = DataAccessLayer.ExecuteStoredProcedure("Pos.spDW_GetWarehouseLocationTree");

			if (warehouseTreeSet != null && warehouseTreeSet.Tables.Count > 0)
			{
				res = warehouseTreeSet.Tables[0];
			}
			// A second result table, when present, supplies the leaf level in its first cell;
			// otherwise level 7 is assumed.
			if (warehouseTreeSet != null && warehouseTreeSet.Tables.Count > 1)
			{
				warehouseLevel = (int)warehouseTreeSet.Tables[1].Rows[0][0];
			}
			else
			{
				warehouseLevel = 7;
			}

			DataView dv = res.DefaultView;
			// Only rows at exactly that level are kept; if the second table returned 5, the filter
			// is "Level = 5".
			dv.RowFilter = "Level = " + warehouseLevel.ToString();
			res = dv.ToTable();

			return res;
		}
		public static DataTable GetInventoryStatusesList()
		{
			// Starting from an empty table means the caller gets no rows, not null, when the
			// procedure returns nothing.
			DataTable res = new DataTable();

			DataSet statusesDataSet = DataAccessLayer
				.ExecuteStoredProcedure("Pos.spDW_GetInventoryStatuses");
			
			if (statusesDataSet != null && statusesDataSet.Tables.Count > 0)
			{
				res = statusesDataSet.Tables[0];
			}

			return res;
		}
		public static DataTable GetWaveTypesList()
		{
			DataTable res = new DataTable();

			DataSet waveTypesDataSet = DataAccessLayer
				.ExecuteStoredProcedure("Pos.spDW_GetInventoryTypes");

			if (waveTypesDataSet != null && waveTypesDataSet.Tables.Count > 0)
			{
				res = waveTypesDataSet.Tables[0];
			}

			return res;
		}
		public static DataTable GetWavesList(out int waveLevel)
		{
			DataTable res = null;

			DataSet wavesDataSet = DataAccessLayer
				.ExecuteStoredProcedure("Pos.spDW_GetInventoryWaves");

			if (wavesDataSet != null && wavesDataSet.Tables.Count > 0)
			{
				res = wavesDataSet.Tables[0];
			}
			// Same pattern as the warehouse tree, with a default level of 6 when the level table
			// is missing.
			if (wavesDataSet != null && wavesDataSet.Tables.Count > 1)
			{
				waveLevel = (int)wavesDataSet.Tables[1].Rows[0][0];
			}
			else
			{
				waveLevel = 6;
			}

			DataView dv = res.DefaultView;
			dv.RowFilter = "Level = " + waveLevel.ToString();
			res = dv.ToTable();

			return res;
		}
		public static UserPermissions GetUserPermissions()
		{
			// The function's result comes back through the return-value parameter and is read by
			// its name after the call.
			SqlParameter userPermParam = new SqlParameter("value", DbType.String);
			userPermParam.Direction = ParameterDirection.ReturnValue;

			SqlParameterCollection output = DataAccessLayer.ExecuteNonQueryStoredProcedureWithOutput(
				"Pos.fnGetInventoryToolRightForCurrentUser", new SqlParameter[] { userPermParam});

			string rights = ConvertEx.ToString(output["value"].Value);
			// Case is ignored, so "rw" also gives ReadWrite; any unrecognized code falls back to
			// Read.
			switch (rights.ToUpper())
			{
				case "R":
					{
						return UserPermissions.Read;
					}
				case "RW":
					{
						return UserPermissions.ReadWrite;
					}
				case "SA":
					{
						return UserPermissions.SuperMan;
					}
				default:
					{
						return UserPermissions.Read;
					}
			}
		}
		public static void UpdateInventInfo(InventoryRecord record)
		{
			DataAccessLayer.ExecuteStoredProcedure("Pos.spDW_SetNewInventoryStatus",
				new SqlParameter("ID", record.Id),
				new SqlParameter("InventoryStatus", record.InventStatus),
				new SqlParameter("Serial_No", record.CorrectSerialNumber),
				new SqlParameter("Comment", record.Comment)
			);
		}
		public static void PerformMappingForNewlySavedData()
		{
			//run customer mapping SP
			DataAccessLayer.ExecuteStoredProcedure("Pos.spDW_InventoryMappingForCustomers",
				new SqlParameter("OL_ID", DBNull.Value)
			);

			//run warehouse mapping
			DataAccessLayer.ExecuteStoredProcedure("Pos.spDW_InventoryMappingForWarehouses");
		}
		public static void PerformMappingOfNewlyLoadedData()
		{
			// Any exception from the refresh procedure is caught and discarded, so callers get no
			// failure from this call.
			try
			{
				DataAccessLayer.ExecuteStoredProcedure("Pos.spDW_StartPOSRefreshProcess");
			}
			catch (Exception)
			{
				
			}
		}
		public static DataTable GetMainReportData(ReportInfo settings)
		{
			DataTable dt = new DataTable();

			// Warehouses go as DBNull when none are selected; cities and M3 are always sent as XML
			// lists.
			object warehouseIdsXml = DBNull.Value;
			if (settings.WarehousesLocationIds.Count > 0)
			{
				warehouseIdsXml = XmlHelper.GetXmlDescription<int>(settings.WarehousesLocationIds);
			}

			DataSet data = DataAccessLayer.ExecuteStoredProcedure("Pos.spDW_GetInventoryResults",
				new SqlParameter("Cities", XmlHelper.GetXmlDescription<int>(settings.CitiesIds)),
				new SqlParameter("M3", XmlHelper.GetXmlDescription<int>(settings.StaffingIdsM3)),
				new SqlParameter("Warehouses", warehouseIdsXml),
				new SqlParameter("InventoryPeriod", settings.WaveId.Value),
				new SqlParameter("ShowNotInventoried", settings.ShowNonInvent)
			);

			if (data != null)
			{
				dt = data.Tables[0];
			}

			// InvStatusInitial holds each row's InventoryStatus as loaded, so it stays unchanged
			// if InventoryStatus is edited later.
			DataColumn dc = new DataColumn("InvStatusInitial", typeof(byte));
			dt.Columns.Add(dc);

			foreach (DataRow r in dt.Rows)
			{
				r[dc] = r["InventoryStatus"];
			}

			return dt;
		}
	}
}
