/*
 * Tests the outlets report tab through its sheet parameters and through its settings dialog, using
 * March 2024 of the sample data. OutletParams builds the parameters the tab reads: the period, the
 * channel and the staff member, tagged with the tab's id. Outlets exports the tab with
 * SVReportsTests.Export and pulls the outlet ids out of the CSV lines. A row added to the shared
 * database is removed in a finally block, so later tests see the sample data unchanged.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Forms;
using Ixvonex.Reports;
using Ixvonex.Reports.BaseReportControl;
using Ixvonex.Reports.DataAccess;
using Xunit;

namespace Tests
{
    /// <summary>
    /// The outlets report (parts 020, 039, Ixvonex.Reports.Outlets) against the database stand-in: March 2024 of its sample data.
    /// </summary>
    [Collection("Database")]
    public class ReportOutletsTests
    {
        /// <summary>
        /// Every query in this class uses this fixed period.
        /// </summary>
        static readonly DateTime From = new DateTime(2024, 3, 1), To = new DateTime(2024, 3, 31);

        /// <summary>
        /// Channel and staff are object so a test can pass DBNull.Value. A DBNull channel widens
        /// the result from three outlets to seven.
        /// </summary>
        static SheetParamCollection OutletParams(object channel, object staff)
        {
            var parameters = new SheetParamCollection
            {
                new SheetParam { SqlParamName = "@DateFrom", DisplayParamName = "Период с", Value = From },
                new SheetParam { SqlParamName = "@DateTo", DisplayParamName = "по", Value = To },
                new SheetParam { SqlParamName = "@ChanelType_ID", DisplayParamName = "Канал", Value = channel },
                new SheetParam { SqlParamName = "@Staff_ID", DisplayParamName = "Персонал", Value = staff }
            };
            // UpdateSheet receives a list of collections, and the TabId ties this one to the
            // outlets tab.
            parameters.TabId = ReportOutlets.TabId;
            return parameters;
        }

        /// <summary>The outlet ids (OL_ID field moved to the rows) that the outlets tab shows.</summary>
        static List<string> Outlets(ReportOutlets outlets)
        {
            // After the settings line and the filter fields' line come the pivot's header and rows.
            var rows = SVReportsTests.Export(outlets);
            int column = rows[2].Split(',').ToList().IndexOf("ТТ");
            // Blank cells are skipped and repeated ids kept once, since one outlet can fill
            // several pivot rows.
            return rows.Skip(3).Select(l => l.Split(',')[column]).Where(v => v != "").Distinct().ToList();
        }

        [Fact]
        public void OutletsTabFollowsItsSheetParametersAndReloadsOnlyWhenForced()
        {
            using (var control = new BaseReportUserControl())
            {
                // ReportOutlets is built on the control, and one matching parameter collection is
                // enough for UpdateSheet to put the tab on the control's TabControl.
                var outlets = new ReportOutlets(control);
                outlets.UpdateSheet(new List<SheetParamCollection> { OutletParams(1, 1011) });
                Assert.Contains(outlets, control.TabControl.TabPages.Cast<object>());
                // The OL_ID field goes to the rows as through the pivot's field menu.
                var pivot = outlets.Controls.OfType<DevExpress.XtraPivotGrid.PivotGridControl>().Single();
                pivot.Fields["OL_ID"].Area = DevExpress.XtraPivotGrid.PivotArea.RowArea;
                // Channel 1 with staff member 1011 gives three outlets.
                Assert.Equal(new[] { "5004", "5006", "5008" }, Outlets(outlets).OrderBy(id => id));

                outlets.UpdateSheet(new List<SheetParamCollection> { OutletParams(DBNull.Value, 10) });
                // Any channel with staff 10 gives seven outlets.
                Assert.Equal(new[] { "5001", "5002", "5004", "5005", "5006", "5007", "5008" }, Outlets(outlets).OrderBy(id => id));

                // Outlet 5003 joins an action in March: unchanged settings keep what is shown until a forced update.
                DataAccessLayer.ExecuteNonQuery("INSERT INTO SV_ActionOutlets VALUES (1, 5003, '2024-03-01', 1)");
                try
                {
                    // UpdateData with false and the same parameters does not query again, so the
                    // new row stays hidden. Passing true forces a reload, and it appears.
                    outlets.UpdateData(OutletParams(DBNull.Value, 10), false);
                    Assert.DoesNotContain("5003", Outlets(outlets));
                    outlets.UpdateData(OutletParams(DBNull.Value, 10), true);
                    Assert.Contains("5003", Outlets(outlets));
                }
                finally
                {
                    // Deleting the inserted row returns the shared table to its sample state for
                    // the other tests.
                    DataAccessLayer.ExecuteNonQuery("DELETE FROM SV_ActionOutlets WHERE Action_ID = 1 AND OL_id = 5003 AND yMonth = '2024-03-01'");
                }

                // The staff tree's top node (the M5 above the M4s) gives everything under it.
                outlets.UpdateSheet(new List<SheetParamCollection> { OutletParams(DBNull.Value, 1) });
                // Staff 1 gives the same seven outlets as staff 10.
                Assert.Equal(new[] { "5001", "5002", "5004", "5005", "5006", "5007", "5008" }, Outlets(outlets).OrderBy(id => id));

                // An empty list of parameter collections removes the outlets tab.
                outlets.UpdateSheet(new List<SheetParamCollection>());
                Assert.Empty(control.TabControl.TabPages);
            }
        }

        [Fact]
        public void OutletsReportOpensForTheChosenChannelAndStaffAndPrintsItsHeader()
        {
            // The callback fills the settings dialog with channel 2 and staff 1021 and accepts it.
            Forms.WhenShown<ReportOutletsSettingsForm>(form =>
            {
                form.DateFrom = From;
                form.DateTo = To;
                form.ChannelId = 2;
                form.StaffId = 1021;
                ((Button)form.AcceptButton).PerformClick();
            });
            var ui = new ReportOutletsUI();
            // ShowUI returns 0 when the settings are accepted.
            Assert.Equal(0, ui.ShowUI(3901, "Outlets"));

            var outlets = (ReportOutlets)((BaseReportUserControl)ui.ReportControl).TabControl.TabPages[0];
            string[] lines = SVReportsTests.Export(outlets);
            Assert.Equal("Период с," + From.ToShortDateString() + ",по," + To.ToShortDateString() + ",Канал,Off trade,Персонал,Зайцева З.З. (M2)", lines[0]);
            // With OL_ID left out of the row area, the header lists only the staff levels and the
            // area columns.
            Assert.Equal("M4,M3,M2,M1,Регион,TC,Область", lines[2]);
            // Every line after the header except the last must name the chosen staff member.
            Assert.All(lines.Skip(3).Take(lines.Length - 4), l => Assert.Contains("Зайцева З.З. (M2)", l));
            ui.CloseUI();
        }

        [Fact]
        public void OutletsSettingsAskForStaff()
        {
            using (var form = new ReportOutletsSettingsForm())
            {
                // Without a staff member, CheckSettings returns a prompt. Once StaffId is set it
                // returns null.
                Assert.Equal("Выберите персонал", form.CheckSettings());
                form.StaffId = 10;
                Assert.Null(form.CheckSettings());
            }
        }
    }
}
