/*
 * Drives the IPTRA report through the host's entry point. A callback registered with
 * Forms.WhenShown fills and confirms the settings dialog that ShowUI opens, and the tests then
 * inspect the tabs of the control it returns. The helpers find the single action-plan tab, look up
 * plan rows by their key and move the grid focus onto a row, so a test can set the lookups and
 * call SetAction and SaveChanges as a user would. A save is checked by re-reading the analysis
 * tab's move count and by reloading through the toolbar's refresh button. A hand-built parameter
 * list moves the tab to an earlier period to check read-only access.
 */
extern alias IPTRA;
using System;
using System.Data;
using System.Linq;
using System.Windows.Forms;
using DevExpress.XtraTab;
using Ixvonex.Reports.BaseReportControl;
using IPTRA::CyvaLia;
using IPTRA::Ixvonex.Reports.IPTRA;
using Xunit;

namespace Tests
{
    /// <summary>IPTRA (part 019) against the database stand-in: report 1191, equipment of M2 Орлова О.О. (1011); the login "tester" sets actions (level 1).</summary>
    [Collection("Database")]
    public class IPTRATests
    {
        /// <summary>Fills the settings dialog once ShowDialog has shown it and presses OK.</summary>
        private static AllerelUIControl Open(DateTime date)
        {
            // ShowUI does not return until the dialog is closed, so the handler is registered
            // first; it sets the date and the staff id and then presses OK.
            Forms.WhenShown<IPTRASettingsForm>(form =>
            {
                form.dateReport.DateTime = date;
                form.lkStaff.EditValue = 1011;
                form.btnOk.PerformClick();
            });
            var ui = new AllerelUI();
            // Any non-zero result from ShowUI fails the test here, before the cast below can
            // throw.
            Assert.Equal(0, ui.ShowUI(1191, "IPTRA"));
            // The cast to the concrete control gives access to TabControl; a different control
            // type would throw here.
            return (AllerelUIControl)ui.ReportControl;
        }

        private static ActionPlanTab PlanTab(AllerelUIControl control)
        {
            // Single throws if the plan tab is absent or appears twice.
            return control.TabControl.TabPages.OfType<ActionPlanTab>().Single();
        }

        private static DataRow Row(ActionPlanTab tab, int posId)
        {
            // Rows.Find needs Plan to have a primary key, and it returns null for an id that is
            // not in the table.
            return tab.Plan.Rows.Find(posId);
        }

        private static void Focus(ActionPlanTab tab, int posId)
        {
            // The table index is used as the row handle, which matches the view only while the
            // grid shows the rows in table order; for a missing id IndexOf gives -1.
            tab.view.FocusedRowHandle = tab.Plan.Rows.IndexOf(Row(tab, posId));
        }

        [Fact]
        public void OpeningShowsTheAnalysisAndTheActionPlanOfTheStaffsEquipmentWithTheUsersAccess()
        {
            var control = Open(new DateTime(2024, 3, 15));
            // The analysis page comes first, and the cast to BaseTab on TabPages[0] further down
            // relies on that order.
            Assert.Equal(new[] { "Анализ", "План действий" }, control.TabControl.TabPages.Cast<XtraTabPage>().Select(p => p.Text));
            var tab = PlanTab(control);
            // The equipment of Орлова О.О. and her merchandisers; 506 and 507 are off trade staff's.
            Assert.Equal(new[] { 501, 502, 503, 504, 505 }, tab.Plan.Rows.Cast<DataRow>().Select(r => (int)r["POS_ID"]));
            Assert.Equal("Переместить", Row(tab, 503)["ActionName"]);
            Assert.Equal("Бар Причал", Row(tab, 503)["ReallocationOLName"]);
            Assert.Equal("Алексеев С.В.", Row(tab, 503)["ResponsibleName"]);
            // A DBNull Action_ID means no action has been set yet for that equipment.
            Assert.Equal(DBNull.Value, Row(tab, 501)["Action_ID"]);
            Assert.Equal(AccessLevel.Supervisor, tab.Access);
            // At supervisor level the status lookup is disabled, so this login cannot choose a
            // status.
            Assert.False(tab.lkStatus.Enabled);

            // The grid's data source is a DataView, and its Table holds the rows behind the
            // analysis.
            DataTable analysis = ((DataView)((BaseTab)control.TabControl.TabPages[0]).GetGrid(0).DefaultView.DataSource).Table;
            DataRow lebedeva = analysis.Rows.Cast<DataRow>().Single(r => (string)r["Сотрудник"] == "Лебедева Л.Л." && (string)r["Класс"] == "Холодильник");
            Assert.Equal(1, lebedeva["К перемещению"]);
        }

        [Fact]
        public void TheEditorsListTheActionsStatusesReallocationOutletsAndTheReportsSupervisors()
        {
            var tab = PlanTab(Open(new DateTime(2024, 3, 15)));
            Assert.Equal(new[] { "Оставить", "Переместить", "Вывезти на склад", "Отремонтировать" }, tab.lkAction.Items.Cast<string>());
            Assert.Equal(new[] { "Новое", "В работе", "Выполнено", "Отклонено" }, tab.lkStatus.Items.Cast<string>());
            Assert.Equal(new[] { "Бар Причал", "Кафе Уют", "Магазин Колос" }, tab.lkPOC.Items.Cast<string>());
            Assert.Equal(new[] { "Алексеев С.В.", "Борисов С.В.", "Власов С.В." }, tab.lkResponsible.Items.Cast<string>());
        }

        [Fact]
        public void AnActionSetOnTheFocusedEquipmentIsSavedAsNewWithoutTheSupervisorsStatus()
        {
            var april = new DateTime(2024, 4, 10);
            var control = Open(april);
            var tab = PlanTab(control);
            Focus(tab, 502);
            tab.lkAction.EditValue = 2;
            tab.lkPOC.EditValue = 7001L;
            tab.lkResponsible.EditValue = 202;
            // A status is chosen here, yet the reloaded row reads as new, so SetAction does not
            // keep a status at this access level.
            tab.lkStatus.EditValue = 3;
            // SetAction returns null on success and an error text otherwise, as the closed-period
            // test shows.
            Assert.Null(tab.SetAction());
            // The total is taken before saving, so an increase of one shows that exactly this move
            // was added.
            int moves = Moves(control);
            tab.SaveChanges();
            // The analysis is built again with the saved move.
            Assert.Equal(moves + 1, Moves(control));

            // Refresh on the plan tab reloads the plan from the database.
            Row(tab, 502)["ActionName"] = "?";
            // AcceptChanges makes the overwritten name look unchanged, so only a reload from the
            // database can bring back the saved values.
            tab.Plan.AcceptChanges();
            // The plan tab is selected so that refresh acts on it.
            control.TabControl.SelectedTabPage = tab;
            ((DevExpress.XtraBars.BarButtonItem)typeof(BaseReportUserControl).GetField("btnRefresh", System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Instance).GetValue(control)).PerformClick();
            DataRow row = Row(tab, 502);
            Assert.Equal(new object[] { "Переместить", "Кафе Уют", "Борисов С.В.", "Новое" },
                new[] { row["ActionName"], row["ReallocationOLName"], row["ResponsibleName"], row["StatusName"] });
        }

        private static int Moves(AllerelUIControl control)
        {
            DataTable analysis = ((DataView)control.TabControl.TabPages.OfType<BaseTab>().Single().GetGrid(0).DefaultView.DataSource).Table;
            // Convert.ToInt32 accepts whatever numeric type the column holds; a DBNull cell would
            // throw.
            return analysis.Rows.Cast<DataRow>().Sum(r => Convert.ToInt32(r["К перемещению"]));
        }

        private static System.Collections.Generic.List<SheetParamCollection> Settings(DateTime date)
        {
            // UpdateSheet takes a list of parameter collections; this one keeps the same staff id,
            // changes only the date, and passes DBNull for channel type and class.
            var settings = new SheetParamCollection
            {
                new SheetParam { SqlParamName = "@Date", Value = date },
                new SheetParam { SqlParamName = "@ChanelType_ID", Value = DBNull.Value },
                new SheetParam { SqlParamName = "@EquipmentClass_ID", Value = DBNull.Value },
                new SheetParam { SqlParamName = "@Staff_ID", Value = 1011 }
            };
            return new System.Collections.Generic.List<SheetParamCollection> { settings };
        }

        [Fact]
        public void AMoveNeedsAnOutletAndAClosedPeriodIsReadOnlyHereAndRefusedByTheServer()
        {
            var tab = PlanTab(Open(new DateTime(2024, 3, 15)));
            Focus(tab, 504);
            // With no action chosen, SetAction refuses first; once a move is chosen, it asks for
            // an outlet.
            Assert.Equal("Выберите действие.", tab.SetAction());
            tab.lkAction.EditValue = 2;
            Assert.Equal("Выберите ТТ для перемещения.", tab.SetAction());

            var settings = Settings(new DateTime(2024, 2, 10));
            // Reloading the tab with the earlier date also recomputes the access level.
            tab.UpdateSheet(settings);
            Assert.Equal(AccessLevel.None, tab.Access);
            // The whole panel that holds the set button is disabled, not just the button.
            Assert.False(tab.btnSet.Parent.Enabled);
            Assert.Equal("Нет прав на изменение плана за этот период.", tab.SetAction());
            // Writing to the row directly goes around the disabled controls, so SaveChanges
            // reaches the server, and the test asserts on the server's error.
            Row(tab, 504)["Action_ID"] = 3;
            Assert.Contains("Период закрыт", Assert.ThrowsAny<Exception>(() => tab.SaveChanges()).Message);
        }

        [Fact]
        public void SettingsNeedAStaffMember()
        {
            using (var form = new IPTRASettingsForm(new Ixvonex.Reports.ConfigXmlParser.Model.Report()))
            {
                // A new form has no staff chosen; SettingsError returns null only once the
                // settings are valid.
                Assert.Equal("Не выбран сотрудник.", form.SettingsError());
                form.lkStaff.EditValue = 1011;
                Assert.Null(form.SettingsError());
            }
        }
    }
}
