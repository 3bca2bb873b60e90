/*
 * Drives the contract module through its real WinForms controls, hosted in a visible form, against
 * the database shared by the "Database" collection. The constructor calls AllerelUI.ShowUI and
 * docks the static AllerelUIControl.Bruc into the form. Every helper and test then reaches tabs
 * and pages through static members such as Bruc and ContractListTab, so ShowUI must succeed before
 * any of them runs. A timer closes each modal message box and records its caption, so calls such
 * as SaveContract that show a note or an error never block, and tests can count those boxes. Tests
 * pick contracts from the list grid, edit pages reached with GetControl<T>, save, and read results
 * back either from the pages' tables or from the database through Scalar.
 */
extern alias ContractMgmt;
using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using System.Windows.Forms;
using ContractMgmt::CyvaLia;
using ContractMgmt::SyraRix.Reports.ContractMgmt;
using ContractMgmt::SyraRix.Reports.ContractMgmt.UserControls;
using Ixvonex.Reports.DataAccess;
using Xunit;

namespace Tests
{
    /// <summary>ContractMgmt module (part 013): contract list, details, two-step save, against the database stand-in.</summary>
    [Collection("Database")]
    public class ContractMgmtTests : IDisposable
    {
        /// <summary>
        /// The host window stays shown for the whole test and is disposed in Dispose; xUnit builds
        /// a new instance for each test, so each test gets a fresh window and an empty message
        /// list.
        /// </summary>
        private readonly Form form = new Form { Width = 1100, Height = 700 };
        /// <summary>
        /// Captions of the boxes the timer closed, in the order they appeared; tests compare its
        /// count or contents with the notes and errors they expect.
        /// </summary>
        private readonly List<string> messages = new List<string>();
        /// <summary>
        /// A Windows Forms timer ticks on the UI thread through the message loop, so it also fires
        /// while a modal box runs its own loop, which is how it reaches boxes shown in the middle
        /// of a call.
        /// </summary>
        private readonly Timer dismisser = new Timer { Interval = 100 };

        /// <summary>
        /// The fixture comes from the "Database" collection; xUnit never runs tests of one
        /// collection in parallel, which matters because the module is reached through static
        /// state.
        /// </summary>
        public ContractMgmtTests(DatabaseFixture db)
        {
            // Message boxes are read and closed, so that none waits for a user.
            dismisser.Tick += (s, e) =>
            {
                // ToList copies the matches first, because closing a form changes
                // Application.OpenForms while it is being enumerated. Leaving out the host form
                // and keeping only modal forms limits this to dialog boxes.
                foreach (Form box in Application.OpenForms.Cast<Form>().Where(f => f != form && f.Modal).ToList())
                {
                    messages.Add(box.Text);
                    // Setting the result to Yes means any yes/no question is answered Yes, for
                    // example a delete confirmation.
                    box.DialogResult = DialogResult.Yes;
                    box.Close();
                }
            };
            dismisser.Start();
            // ShowUI returns 0 on success, and only then is Bruc added. The next line uses Bruc in
            // every case, so the tests assume ShowUI succeeds.
            form.Controls.Add(new AllerelUI().ShowUI(1131, "Договоры") == 0 ? AllerelUIControl.Bruc : null);
            AllerelUIControl.Bruc.Dock = DockStyle.Fill;
            // Showing the form creates the window handles, so the controls lay out and raise their
            // events as they do in the host.
            form.Show();
        }

        public void Dispose()
        {
            // The timer is disposed first, which stops it, so it cannot tick against forms that
            // are being torn down.
            dismisser.Dispose();
            form.Dispose();
        }

        /// <summary>
        /// Shortcut to the contract list control, reached through static members rather than
        /// through this instance's form.
        /// </summary>
        private static ContractListControl List { get { return ContractListTab.ContractList.Content; } }

        /// <summary>
        /// Finds the contract by its CONTRACT_NUM in the grid's current DataView, focuses that row,
        /// opens it and returns the details tab that opening selects. The contract must be visible
        /// under the list's current filters.
        /// </summary>
        private static ContractDetailsTab OpenContract(string number)
        {
            DataView rows = (DataView)List.GridControl.DataSource;
            // The row's position in the DataView is used directly as the grid row handle.
            int index = rows.Cast<DataRowView>().ToList().FindIndex(r => Equals(r["CONTRACT_NUM"], number));
            List.gridView.FocusedRowHandle = index;
            List.OpenFocusedContract();
            // OpenFocusedContract is expected to select the new details tab; the cast throws if
            // another page is selected.
            return (ContractDetailsTab)AllerelUIControl.Bruc.TabControl.SelectedTabPage;
        }

        private static object Scalar(string sql, params object[] args)
        {
            // The arguments are formatted into the SQL text with string.Format, not sent as
            // parameters, so callers pass only numeric ids. Even with no arguments the text goes
            // through Format, so it must hold no literal braces.
            return DataAccessLayer.ExecuteScalarQuery(string.Format(sql, args));
        }

        [Fact]
        public void ContractListIsFilteredByStatusChannelAndText()
        {
            // The seeded list holds at least the four contracts checked here. Each filter is reset
            // to 0 before the next one is set, so every assertion sees only one filter applied.
            Assert.True(List.ContractList.Rows.Count >= 4);
            // Setting SelectedValue is expected to refilter the grid's DataView at once, because
            // the data source is read on the very next line.
            List.comboStatus.SelectedValue = 5;
            Assert.Equal(new[] { "ДС-2024/001" }, ((DataView)List.GridControl.DataSource).Cast<DataRowView>().Select(r => (string)r["CONTRACT_NUM"]));
            // 0 removes the status filter; without it the channel check below would see both
            // filters combined.
            List.comboStatus.SelectedValue = 0;
            List.comboChannel.SelectedValue = 2;
            Assert.Equal(new[] { "ДС-2024/002" }, ((DataView)List.GridControl.DataSource).Cast<DataRowView>().Select(r => (string)r["CONTRACT_NUM"]));
            List.comboChannel.SelectedValue = 0;
            List.textSearch.Text = "Южный";
            Assert.Equal(new[] { "ДС-2023/010" }, ((DataView)List.GridControl.DataSource).Cast<DataRowView>().Select(r => (string)r["CONTRACT_NUM"]));
        }

        [Fact]
        public void ContractDetailsShowOutletsAdvertBudgetAndConditions()
        {
            // Contract ДС-2024/001 has outlets 5001 and 5002 on its addresses page, 5003 in its
            // control group, two advert events whose media quantities sum to 12, a budget plan of
            // 120000 in total, SKU adding allowed, and three top-level condition nodes.
            ContractDetailsControl details = OpenContract("ДС-2024/001").Content;

            Assert.Equal(new long[] { 5001, 5002 }, details.GetControl<ContractDetailsAddresses>().AliveAddresses.Select(r => Convert.ToInt64(r["OL_ID"])));
            // Single also requires the control group to hold exactly one outlet.
            Assert.Equal(5003L, Convert.ToInt64(details.GetControl<ContractDetailsControlGroup>().AliveAddresses.Single()["OL_ID"]));
            Assert.Equal(2, details.GetControl<ContractDetailsAdvert>().Events.Rows.Count);
            Assert.Equal(12, details.GetControl<ContractDetailsAdvert>().Mediums.AsEnumerable().Sum(r => Convert.ToInt32(r["QTY"])));
            Assert.Equal(120000m, details.GetControl<ContractDetailsInvestments>().BudgetPlan.AsEnumerable().Sum(r => Convert.ToDecimal(r["PLAN_SUM"])));
            Assert.True(details.GetControl<ContractDetailsConditions>().AllowAddSku);
            Assert.Equal(3, details.GetControl<ContractDetailsConditions>().TreeList.Nodes.Count);
        }

        [Fact]
        public void OutletOfTheControlGroupIsNotOfferedAsPromoOutlet()
        {
            ContractDetailsControl details = OpenContract("ДС-2024/001").Content;

            // Both lists are empty, so neither page offers the outlets already assigned to this
            // contract, including 5003 from the control group.
            Assert.Empty(details.GetControl<ContractDetailsAddresses>().AvailableOutlets.Rows);
            Assert.Empty(details.GetControl<ContractDetailsControlGroup>().AvailableOutlets.Rows);
        }

        /// <summary> A new contract of client 3 (on trade, two months) with one outlet, saved, its budget plan filled </summary>
        private static ContractDetailsControl NewSavedContract()
        {
            // The list's client, channel and term settings made before NewContract are what the
            // new contract takes: client 3, channel 1, a two-month term.
            List.comboClient.SelectedValue = 3;
            List.comboChannel.SelectedValue = 1;
            List.numTerm.Value = 2;
            List.NewContract();
            ContractDetailsControl details = ((ContractDetailsTab)AllerelUIControl.Bruc.TabControl.SelectedTabPage).Content;
            var common = details.GetControl<ContractDetailsCommon>();
            // Six hex characters of a new Guid make the number unique across runs, so the
            // per-client uniqueness check does not refuse it.
            common.ContractNumber = "ДС-T-" + Guid.NewGuid().ToString("N").Substring(0, 6);
            common.comboPaymentSchema.SelectedValue = 1;
            common.comboPaymentKind.SelectedValue = 3;
            var addresses = details.GetControl<ContractDetailsAddresses>();
            // The first outlet the client still has free is added, because a contract without
            // outlets is refused on save.
            addresses.viewAvailable.FocusedRowHandle = 0;
            addresses.AddFocusedOutlet();
            // This first save writes the contract and gives it a ContractId.
            Assert.True(details.SaveContract());
            // The budget rows are filled after the first save and are not saved here; the caller's
            // next SaveContract stores them. With a two-month term there are two rows, so 5000
            // each gives 10000.
            foreach (DataRow row in details.GetControl<ContractDetailsInvestments>().BudgetPlan.Rows)
                row["PLAN_SUM"] = 5000m;
            return details;
        }

        [Fact]
        public void CommonPageSavesCompetitorsAndKeepsDocuments()
        {
            ContractDetailsControl details = NewSavedContract();
            var common = details.GetControl<ContractDetailsCommon>();
            // Select("ID = 1")[0] throws if the competitor-sales table has no row with ID 1.
            common.CompetitorSales.Select("ID = 1")[0]["AVG_DAL"] = 33m;
            // The values are positional and must match the column order of the Competitors table;
            // BONUS_SUM receives 7000.
            common.Competitors.Rows.Add(2, "Жигулевское", new DateTime(2025, 3, 31), 7000m, "Разлив");
            Assert.True(details.SaveContract());
            Assert.Equal(33m, Convert.ToDecimal(Scalar("SELECT AVG_DAL FROM CM_ContractConcurrentSales WHERE CONTRACT_ID = {0} AND BRAND_ID = 1", details.ContractId)));
            // Single also shows that saving kept one competitor row and did not duplicate it.
            Assert.Equal(7000m, Convert.ToDecimal(common.Competitors.Rows.Cast<DataRow>().Single()["BONUS_SUM"]));

            // The copy path is derived from the temp name, so the download writes to a file that
            // does not exist yet.
            string file = System.IO.Path.GetTempFileName(), copy = file + ".copy";
            System.IO.File.WriteAllBytes(file, new byte[] { 1, 2, 3 });
            Assert.True(common.UploadDocument(file));
            // Download and delete both act on the focused document row; row 0 is the only
            // document.
            common.viewDocuments.FocusedRowHandle = 0;
            Assert.True(common.DownloadDocument(copy));
            Assert.Equal(new byte[] { 1, 2, 3 }, System.IO.File.ReadAllBytes(copy));
            common.DeleteDocument();
            Assert.Empty(common.Documents.Rows);
        }

        [Fact]
        public void InvestmentsPageSavesExpensesPlanAndIndicatorsSummary()
        {
            ContractDetailsControl details = NewSavedContract();
            var investments = details.GetControl<ContractDetailsInvestments>();
            // Positional values in the Expenses column order; after the save the table holds
            // exactly this one row.
            investments.Expenses.Rows.Add("Аренда витрины", 2, 500m);
            Assert.True(details.SaveContract());
            Assert.Equal("Аренда витрины", investments.Expenses.Rows.Cast<DataRow>().Single()["EXPENSE_NAME"]);
            // Saving writes three indicator-summary rows for the new contract.
            Assert.Equal(3L, Convert.ToInt64(Scalar("SELECT COUNT(*) FROM CM_ContractIndicatorSummary WHERE CONTRACT_ID = {0}", details.ContractId)));
        }

        [Fact]
        public void InvestmentsPageSavesTheTargetVolumePlanOfTheIndicatorsGrid()
        {
            ContractDetailsControl details = NewSavedContract();
            var investments = details.GetControl<ContractDetailsInvestments>();
            // Select must find exactly one row for indicator 2, or Single throws.
            investments.Indicators.Select("INDICATOR_ID = 2").Single()["PERIOD_PLAN2"] = 75.5m;
            Assert.True(details.SaveContract());
            // After saving, the grid's XML holds the new plan written with a point as the decimal
            // separator.
            Assert.Contains("<PERIOD_PLAN2>75.5", investments.indicatorsGrid.SelectedIndicatorsXml.Value);
        }

        [Fact]
        public void InvestmentsPageRefusesAMonthWithoutTargetVolumePlan()
        {
            ContractDetailsControl details = NewSavedContract();
            var investments = details.GetControl<ContractDetailsInvestments>();
            // A zero plan for the first month of indicator 2 makes the save fail and marks errors
            // in the indicators grid.
            investments.Indicators.Select("INDICATOR_ID = 2").Single()["PERIOD_PLAN1"] = 0m;
            Assert.False(details.SaveContract());
            Assert.True(investments.indicatorsGrid.HasErrors);
        }

        [Fact]
        public void ConditionsPageSavesVolumeTermsBySku()
        {
            ContractDetailsControl details = NewSavedContract();
            var conditions = details.GetControl<ContractDetailsConditions>();
            // SkuConditions columns are positional: the SKU name, then 12.5 as MONTH_DAL.
            conditions.SkuConditions.Rows.Add("Светлое 0,5 ст", 12.5m);
            // Not allowed to add SKUs: the save is refused with a message, and the new SKU stays.
            Assert.False(details.SaveContract());
            // ValidateContract returns the message text that the refused save is based on.
            Assert.Contains("не разрешает добавлять SKU", details.ValidateContract());
            Assert.Single(conditions.SkuConditions.Rows);
            // Once SKU adding is allowed, the same unsaved row passes, and after the save it is
            // read back with its MONTH_DAL.
            conditions.AllowAddSku = true;
            Assert.True(details.SaveContract());
            Assert.Equal(12.5m, Convert.ToDecimal(conditions.SkuConditions.Rows.Cast<DataRow>().Single()["MONTH_DAL"]));
        }

        /// <summary>
        /// 1773 / 6 = 295.5, so integer division would give 295; PLAN_DAL_MONTH must keep the half.
        /// </summary>
        [Fact]
        public void PreviousContractShowsItsPlannedDalPerMonthWithItsFraction()
        {
            // Client 1's contract: 1773 dal over 6 months.
            Assert.Equal(295.5m, DataProvider.GePreviousContract(1, 0).Rows[0]["PLAN_DAL_MONTH"]);
        }

        [Fact]
        public void AdvertPageSavesPlannedChangesAndActivities()
        {
            ContractDetailsControl details = NewSavedContract();
            var advert = details.GetControl<ContractDetailsAdvert>();
            advert.PlannedChanges.Rows.Add(2, "Зонты", new DateTime(2025, 5, 1), "Новые зонты");
            // NewRow is used so columns can be set by name; any column not set keeps its default.
            DataRow planned = advert.PlannedAdvert.NewRow();
            planned["ACTIVITY_ID"] = 1;
            planned["MONTH_NUM"] = 2;
            planned["EVENTS"] = 3;
            advert.PlannedAdvert.Rows.Add(planned);
            Assert.True(details.SaveContract());
            Assert.Equal("Новые зонты", advert.PlannedChanges.Rows.Cast<DataRow>().Single()["DESCRIPTION"]);
            // Single also proves that the save stored one planned activity and not two.
            Assert.Equal(3, Convert.ToInt32(advert.PlannedAdvert.Rows.Cast<DataRow>().Single()["EVENTS"]));
        }

        [Fact]
        public void AddressesPageSavesOutletComment()
        {
            ContractDetailsControl details = NewSavedContract();
            var addresses = details.GetControl<ContractDetailsAddresses>();
            // CommentFocusedOutlet acts on the focused row of the contract's outlets; row 0 is the
            // single outlet that NewSavedContract added.
            addresses.gridView.FocusedRowHandle = 0;
            addresses.CommentFocusedOutlet("Вход со двора");
            Assert.True(details.SaveContract());
            Assert.Equal("Вход со двора", Scalar("SELECT COMMENT FROM CM_ContractOutlet WHERE CONTRACT_ID = {0}", details.ContractId));
        }

        [Fact]
        public void AtTheHostsOpeningSizeTheAddressesPageShowsRowsOfBothGrids()
        {
            // The window's client area gets the host's report-area size before the contract is
            // opened, so the layout is computed at that size.
            form.ClientSize = Forms.HostReportArea;
            ContractDetailsControl details = OpenContract("ДС-2024/003").Content;
            var addresses = details.GetControl<ContractDetailsAddresses>();
            // The addresses page sits directly on a tab page of the details tab control; selecting
            // that tab makes the page visible so its grids are laid out.
            details.TabControl.SelectedTabPage = (DevExpress.XtraTab.XtraTabPage)addresses.Parent;
            // DoEvents processes the pending layout messages, so the heights below are the ones
            // after the tab switch.
            Application.DoEvents();
            // Room for the header and two rows of 22 pixels: the contract's outlets and the client's available ones.
            Assert.InRange(addresses.GridControl.Height, 66, int.MaxValue);
            Assert.InRange(addresses.viewAvailable.GridControl.Height, 66, int.MaxValue);
        }

        [Fact]
        public void AfterTheSecondOutletIsAddedTheRemainingOneIsFocusedAndAddedNext()
        {
            ContractDetailsControl details = OpenContract("ДС-2024/003").Content;
            var addresses = details.GetControl<ContractDetailsAddresses>();
            details.TabControl.SelectedTabPage = (DevExpress.XtraTab.XtraTabPage)addresses.Parent;
            Application.DoEvents();
            // Of the available outlets, row 1 is added first, so only one stays in the list.
            addresses.viewAvailable.FocusedRowHandle = 1;
            addresses.AddFocusedOutlet();
            // After the add, focus moves to the row that remains, now row 0, so a second
            // AddFocusedOutlet takes it.
            Assert.Equal(0, addresses.viewAvailable.FocusedRowHandle);
            addresses.AddFocusedOutlet();
            // Sorting by text makes the check independent of the order in which the outlets were
            // added.
            Assert.Equal(new[] { "5006", "5007" }, addresses.AliveAddresses.Select(r => Convert.ToString(r["OL_ID"])).OrderBy(i => i));
        }

        [Fact]
        public void NewContractIsCreatedThenEditedAndSavedInTwoSteps()
        {
            List.comboClient.SelectedValue = 3;
            List.comboChannel.SelectedValue = 1;
            List.numTerm.Value = 2;
            List.NewContract();
            var tab = (ContractDetailsTab)AllerelUIControl.Bruc.TabControl.SelectedTabPage;
            ContractDetailsControl details = tab.Content;
            var common = details.GetControl<ContractDetailsCommon>();
            var addresses = details.GetControl<ContractDetailsAddresses>();
            string number = "ДС-T-" + Guid.NewGuid().ToString("N").Substring(0, 6);
            common.ContractNumber = number;
            common.comboPaymentSchema.SelectedValue = 1;
            common.comboPaymentKind.SelectedValue = 3;
            // Client 3 has two free outlets: one is added before the first save and the other
            // after it.
            Assert.Equal(2, addresses.AvailableOutlets.Rows.Count);
            addresses.viewAvailable.FocusedRowHandle = 0;
            addresses.AddFocusedOutlet();
            // With one of the two outlets still free, the page reports that a second step is
            // required.
            Assert.True(addresses.IsSecondStepRequired);

            Assert.True(details.SaveContract());
            // ContractId is positive only after the first save has written the contract.
            Assert.True(details.ContractId > 0);
            Assert.Equal(1L, Convert.ToInt64(Scalar("SELECT COUNT(*) FROM CM_ContractOutlet WHERE CONTRACT_ID = {0} AND IS_CONTROL = 0", details.ContractId)));
            Assert.Equal(number, Scalar("SELECT CONTRACT_NUM FROM CM_Contract WHERE ID = {0}", details.ContractId));
            // The list's table is refreshed after the save, and the tab caption starts with the
            // new number.
            Assert.Contains(List.ContractList.AsEnumerable(), r => Equals(r["CONTRACT_NUM"], number));
            Assert.StartsWith(number, tab.Text);

            // Edited: the budget plan of its two months, and its outlets.
            foreach (DataRow row in details.GetControl<ContractDetailsInvestments>().BudgetPlan.Rows)
                row["PLAN_SUM"] = 5000m;
            // The remaining free outlet is again row 0, because the list now holds only that one.
            addresses.viewAvailable.FocusedRowHandle = 0;
            addresses.AddFocusedOutlet();
            Assert.True(details.SaveContract());
            // Two budget months × 5000 = 10000, stored as the contract's sum by the second save.
            Assert.Equal(10000m, Convert.ToDecimal(Scalar("SELECT CONTRACT_SUM FROM CM_Contract WHERE ID = {0}", details.ContractId)));
            Assert.Equal(2, addresses.AliveAddresses.Length);
            Assert.False(addresses.IsSecondStepRequired);
            // Each successful save shows one note, so two closed boxes mean both saves passed
            // without an error box.
            Assert.Equal(2, messages.Count); // the two "saved" notes, no error
        }

        [Fact]
        public void SaveIsRefusedWithoutOutletsAndWithAnEmptyBudgetMonth()
        {
            // No term is set here, and no outlet is added before validating.
            List.comboClient.SelectedValue = 1;
            List.comboChannel.SelectedValue = 1;
            List.NewContract();
            ContractDetailsControl details = ((ContractDetailsTab)AllerelUIControl.Bruc.TabControl.SelectedTabPage).Content;
            details.GetControl<ContractDetailsCommon>().ContractNumber = "ДС-без-адресов";

            Assert.Contains("без адресов", details.ValidateContract());
            Assert.False(details.SaveContract());
            // The refused save shows one box captioned Error, which the timer closes and records.
            Assert.Equal(new[] { "Error" }, messages);
            // The number is written into the SQL text and no arguments are passed, so nothing is
            // formatted into it.
            Assert.Equal(0L, Convert.ToInt64(Scalar("SELECT COUNT(*) FROM CM_Contract WHERE CONTRACT_NUM = 'ДС-без-адресов'")));

            ContractDetailsControl saved = OpenContract("ДС-2024/003").Content;
            // The saved contract ДС-2024/003 fails validation on its planned costs, which shows
            // that a budget month is checked even for a stored contract.
            Assert.Contains("Плановые затраты", saved.ValidateContract());
        }

        [Fact]
        public void ContractNumberMustBeUniqueForTheClientAndInTheDataBase()
        {
            ContractDetailsControl details = OpenContract("ДС-2024/002").Content;
            var common = details.GetControl<ContractDetailsCommon>();
            // ValidateData returns null when nothing is wrong; the contract's own number passes.
            Assert.Null(common.ValidateData());
            common.ContractNumber = "ДС-2024/001";
            // Another contract's number, ДС-2024/001, is refused.
            Assert.Contains("уже имеется такой договор", common.ValidateData());
        }

        [Fact]
        public void StatusMovesOnlyAlongAllowedStepsAndOnlyNewContractsAreDeleted()
        {
            ContractDetailsControl details = OpenContract("ДС-2024/003").Content;
            // From its current status, contract ДС-2024/003 is offered only one next status.
            Assert.Equal(new[] { "На согласовании" }, details.comboNextStatus.Items.Cast<DataRowView>().Select(r => (string)r["NAME"]));
            // Calling the procedure directly to move contract 3 to status 6 returns 0.
            Assert.Equal(0, Convert.ToInt32(DataAccessLayer.ExecuteScalarStoredProcedure("spDW_CM_SetContractStatus",
                new System.Data.SqlClient.SqlParameter("CONTRACT_ID", 3), new System.Data.SqlClient.SqlParameter("CONTRACT_STATUS_ID", 6))));

            // The row is focused by its position in the DataView, as in OpenContract.
            List.gridView.FocusedRowHandle = ((DataView)List.GridControl.DataSource).Cast<DataRowView>().ToList().FindIndex(r => Equals(r["CONTRACT_NUM"], "ДС-2024/001"));
            // Any confirmation is answered Yes by the timer, so the contract surviving comes from
            // the module's own refusal to delete it.
            List.DeleteFocusedContract();
            Assert.Equal(1L, Convert.ToInt64(Scalar("SELECT COUNT(*) FROM CM_Contract WHERE ID = 1")));
        }
    }
}
