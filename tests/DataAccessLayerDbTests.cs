/*
 * Checks DataAccessLayer and AdminReportProvider against a live SQL Server database provided by
 * DatabaseFixture. DataAccessLayer keeps its connection string in static state that several tests
 * switch, so the constructor sets it back to the default before every test. The tests cover stored
 * procedures and text queries with parameters, return-status parameters, report administration
 * calls, and how a failing procedure is wrapped for the caller. Several tests write data, such as
 * group and type changes, config updates, activation and upload then delete, and check it by
 * reading it back through the same provider.
 */
using System;
using System.Data;
using System.Data.SqlClient;
using System.Linq;
using Ixvonex.Reports.DataAccess;
using Xunit;

namespace Tests
{
    /// <summary>DataAccessLayer and AdminReportProvider against the database stand-in.</summary>
    [Collection("Database")]
    public class DataAccessLayerDbTests
    {
        /// <summary>
        /// Used where a test needs the fixture's own connection string rather than the default one.
        /// </summary>
        private readonly DatabaseFixture _db;

        public DataAccessLayerDbTests(DatabaseFixture db)
        {
            _db = db;
            // xUnit builds a new instance per test, so every test starts on the default string
            // even if an earlier test switched it.
            DataAccessLayer.SetConnectionStringToDefault();
        }

        [Fact]
        public void StoredProcedureWithParametersReturnsTheRowsTheyChoose()
        {
            // The city ids go in as one comma-separated string, and the staff channel as a
            // separate parameter.
            DataSet staff = DataAccessLayer.ExecuteStoredProcedure("spDW_OUTLETROUTINES_GetTerritoryStaff",
                new SqlParameter("@sCities", "11,21"), new SqlParameter("@STAFFCHANNEL_ID", 2));

            DataTable table = staff.Tables[0];
            Assert.Equal(new[] { "Orlova E.", "Petrova M." }, table.Rows.Cast<DataRow>().Select(r => (string)r["StaffName"]).ToArray());
            // Only the active route of the staff member with two routes comes back.
            Assert.Equal(7005, (int)table.Rows[0]["Route_id"]);
        }

        [Fact]
        public void TextQueryWithParameterRunsThroughExecuteQuery()
        {
            // TOP 2 with a descending order and Object_ID < 107 returns the two highest ids below
            // 107: 106, then 105.
            DataSet ds = DataAccessLayer.ExecuteQuery(
                "SELECT TOP 2 [Object_ID], ObjectName FROM [dbo].[URM_Object] WITH (NOLOCK) WHERE ObjectGroup_ID = @group AND Object_ID < 107 ORDER BY Object_ID DESC",
                new SqlParameter("@group", (short)1));

            Assert.Equal(new[] { 106, 105 }, ds.Tables[0].Rows.Cast<DataRow>().Select(r => (int)r["Object_ID"]).ToArray());
        }

        [Fact]
        public void ConnectionCheckOpensTheLiveServerAndKeepsLdb()
        {
            // CheckConnectionString returns null when the connection opens, and a non-null result
            // when it fails.
            Assert.Null(DataAccessLayer.CheckConnectionString(_db.ConnectionString));
            DataAccessLayer.SetConnectionString(_db.ConnectionString);
            // IsLDB is true because the fixture's Initial Catalog is exactly "LDB".
            Assert.True(DataAccessLayer.IsLDB);
        }

        [Fact]
        public void NonQueryWithOutputReturnsTheParametersWithTheReturnStatus()
        {
            DataAccessLayer.OpenConnection();
            // A ReturnValue parameter receives the procedure's RETURN status and is read back by
            // name from the returned collection.
            var status = new SqlParameter("@RETURN_VALUE", SqlDbType.Int) { Direction = ParameterDirection.ReturnValue };

            SqlParameterCollection output = DataAccessLayer.ExecuteNonQueryStoredProcedureWithOutput("[dbo].[spDW_URM_AdminTool_ChangeGroupAndType]",
                new SqlParameter("@Object_ID", 103), new SqlParameter("@ObjectGroup_ID", (short)2), new SqlParameter("@ObjectType_ID", (byte)1), status);

            Assert.Equal(0, output["@RETURN_VALUE"].Value);
            DataRow row = AdminReportProvider.GetReportGroupAndType(103).Tables[0].Rows[0];
            // The expected values are typed as short and byte because the cells are compared as
            // boxed objects, and (short)2 does not equal an int 2.
            Assert.Equal((short)2, row["ObjectGroup_ID"]);
            Assert.Equal((byte)1, row["ObjectType_ID"]);
        }

        [Fact]
        public void ReportListNamesTheModuleLibraries()
        {
            DataTable reports = AdminReportProvider.GetReportsList().Tables[0];

            // Single also asserts that exactly one row names this library.
            DataRow rptc = reports.Rows.Cast<DataRow>().Single(r => (string)r["ObjectLibrary"] == "RPTCAnalysis.dll");
            Assert.Equal(101, rptc["Object_ID"]);
            Assert.Equal("RPTC analysis", rptc["ObjectName"]);
            // Common assemblies are not reports.
            Assert.DoesNotContain(reports.Rows.Cast<DataRow>(), r => (string)r["ObjectLibrary"] == "Ixvonex.Reports.BaseReportControl.dll");
        }

        [Fact]
        public void ReportConfigUpdateIsReadBack()
        {
            AdminReportProvider.UpdateReportConfig(104, "<Report Id=\"104\"><Grid /></Report>");

            Assert.Equal("<Report Id=\"104\"><Grid /></Report>", AdminReportProvider.ReportConfig(104));
        }

        [Fact]
        public void WriteAccessDependsOnTheLogin()
        {
            // Report 101 is writable by every login, report 102 only by "admin".
            Assert.True(AdminReportProvider.GetUserReportWriteAccess(101));
            Assert.False(AdminReportProvider.GetUserReportWriteAccess(102));
        }

        [Fact]
        public void SwitchedConnectionStringIsUsedUntilSetBackToDefault()
        {
            // A copy of the fixture's string that differs only in its login.
            string admin = new SqlConnectionStringBuilder(_db.ConnectionString) { UserID = "admin", Password = "admin" }.ConnectionString;
            DataAccessLayer.OpenConnection();
            Assert.False(AdminReportProvider.GetUserReportWriteAccess(102));
            try
            {
                DataAccessLayer.SetConnectionString(admin);
                Assert.True(AdminReportProvider.GetUserReportWriteAccess(102));
            }
            finally { DataAccessLayer.SetConnectionStringToDefault(); }
            Assert.False(AdminReportProvider.GetUserReportWriteAccess(102));
            // This overload runs one call under the given admin string while the shared string
            // stays on the default.
            Assert.True(Convert.ToBoolean(DataAccessLayer.ExecuteScalarStoredProcedure("[dbo].[spDW_URM_Report_Write_Access]", admin, new SqlParameter("@Object_ID", 102))));
        }

        [Fact]
        public void SetReportActiveActivatesAndNamesTheReport()
        {
            Assert.Equal("Report PTRW prices is active", AdminReportProvider.SetReportActive(106));
            // The cast to bool throws if IsActive is not a bool column.
            Assert.True((bool)AdminReportProvider.GetReportsList().Tables[0].Rows.Cast<DataRow>().Single(r => (int)r["Object_ID"] == 106)["IsActive"]);
        }

        [Fact]
        public void UploadedAssemblyIsListedUntilDeleted()
        {
            // Only two bytes are uploaded, together with an empty config and the version that is
            // read back below.
            Assert.True(AdminReportProvider.UploadAssembly("Uploaded.Test.dll", "Uploaded test", new byte[] { 0x4D, 0x5A }, "",
                2, 1, 1, "2.0.0.0", false));
            DataRow row = AdminReportProvider.GetReportsList().Tables[0].Rows.Cast<DataRow>().Single(r => (string)r["ObjectLibrary"] == "Uploaded.Test.dll");
            int id = (int)row["Object_ID"];
            Assert.Equal("2.0.0.0", row["ObjectVersion"]);
            // An empty config is stored as NULL, which the direct cast cannot take.
            Assert.Throws<InvalidCastException>(() => AdminReportProvider.ReportConfig(id));

            // Deleting by the id read from the list removes the report from the next list.
            AdminReportProvider.DeleteReport(id);

            Assert.DoesNotContain(AdminReportProvider.GetReportsList().Tables[0].Rows.Cast<DataRow>(), r => (int)r["Object_ID"] == id);
        }

        [Fact]
        public void FailingProcedureReachesTheCallerAndWritesNothing()
        {
            // The row count taken before the failing call shows afterwards that nothing was
            // written.
            int before = AdminReportProvider.GetReportsList().Tables[0].Rows.Count;

            // The library is already stored, so the procedure fails.
            var ex = Assert.Throws<Exception>(() => AdminReportProvider.UploadAssembly("RPTCAnalysis.dll", "Again", new byte[] { 1 }, "<x/>", 1, 1, 1, "1.0", false));

            Assert.StartsWith("Unable to perform DataAccess operation: ", ex.Message);
            Assert.Contains("already uploaded", Assert.IsType<SqlException>(ex.InnerException).Message);
            Assert.Equal(before, AdminReportProvider.GetReportsList().Tables[0].Rows.Count);
        }
    }
}
