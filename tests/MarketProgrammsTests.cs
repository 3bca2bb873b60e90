/*
 * Tests the market programme module in a real shown form: the activity list and its filters,
 * creating and saving activities, customer level, on-invoice items, addresses, goals, mechanics,
 * documents, plan files and read-only display. xUnit builds a new instance for every test, so each
 * test gets its own freshly opened module, and Dispose closes the form. Open focuses an activity
 * by name and opens its details tab. Scalar reads the database directly to confirm what the
 * controls saved. Saved rows stay in place after each test, so names are made unique and counts
 * are checked relative to before.
 */
extern alias MarketProgramms;
using System;
using System.Collections.Generic;
using System.Data;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using Ixvonex.Reports.BaseReportControl.Utility;
using Ixvonex.Reports.DataAccess;
using MarketProgramms::CyvaLia;
using MarketProgramms::SyraRix.Reports.MarketProgramms;
using MarketProgramms::SyraRix.Reports.MarketProgramms.Tabs;
using MarketProgramms::SyraRix.Reports.MarketProgramms.UserControls;
using Xunit;

namespace Tests
{
    /// <summary>MarketProgramms module (part 024): activity list, activity details, on-invoice items, addresses, against the database stand-in.</summary>
    [Collection("Database")]
    public class MarketProgrammsTests : IDisposable
    {
        /// <summary>
        /// A fixed size gives the hosted controls a stable layout for the grid and tab checks.
        /// </summary>
        private readonly Form form = new Form { Width = 1100, Height = 700 };
        private readonly AllerelUIControl control;

        /// <summary>
        /// The form is shown so the controls create handles and lay out. Some checks read grids and
        /// child controls that only exist once shown.
        /// </summary>
        public MarketProgrammsTests(DatabaseFixture db)
        {
            var ui = new AllerelUI();
            Assert.Equal(0, ui.ShowUI(1241, "Маркетинговые программы"));
            control = (AllerelUIControl)ui.ReportControl;
            control.Dock = DockStyle.Fill;
            form.Controls.Add(control);
            form.Show();
        }

        public void Dispose()
        {
            form.Dispose();
        }

        /// <summary>
        /// The activity list is always the first tab, and its content control is reached through
        /// the tab.
        /// </summary>
        private ActivityListControl List { get { return ((ActivityListTab)control.TabControl.TabPages[0]).Content; } }

        private ActivityDetailsControl Open(string name)
        {
            // Rows are taken in the view's order. Their index becomes the focused row handle, and
            // FindIndex gives -1 when the name is missing.
            var rows = ((DataView)List.GridControl.DataSource).Cast<DataRowView>().ToList();
            List.gridView.FocusedRowHandle = rows.FindIndex(r => Equals(r["Action_Name"], name));
            List.OpenFocusedActivity();
            // Opening an activity selects its new details tab, so the selected page is the details
            // tab.
            return ((ActivityDetailsTab)control.TabControl.SelectedTabPage).Content;
        }

        private static object Scalar(string sql, params object[] args)
        {
            // The arguments are formatted straight into the SQL text, and the query returns the
            // first column of the first row.
            return DataAccessLayer.ExecuteScalarQuery(string.Format(sql, args));
        }

        [Fact]
        public void ActivityListIsLoadedAndFiltered()
        {
            // At least four rows are expected, not an exact count, because other tests add
            // activities that stay stored.
            Assert.True(List.gridView.RowCount >= 4);
            List.comboRegion.SelectedValue = 12;
            Assert.Equal(new[] { "Бонус Тула" }, ((DataView)List.GridControl.DataSource).Cast<DataRowView>().Select(r => (string)r["Action_Name"]));
            // SelectedValue 0 clears the region filter before the text search, so only the search
            // applies.
            List.comboRegion.SelectedValue = 0;
            List.textSearch.Text = "Накладная";
            Assert.Equal(2, List.gridView.RowCount);
        }

        [Fact]
        public void NewActivityIsSavedAfterTheDateRules()
        {
            // The template is chosen before NewActivity. An unsaved activity shows only its common
            // tab.
            List.comboTemplate.SelectedValue = 3;
            List.NewActivity();
            ActivityDetailsControl details = ((ActivityDetailsTab)control.TabControl.SelectedTabPage).Content;
            Assert.Equal(1, details.tabControl.TabPages.Count);
            ActivityDetailsCommon common = details.controlCommon;
            // A GUID suffix keeps the name unique, since saved activities persist across runs and
            // duplicate names are refused.
            common.textName.Text = "Новая акция " + Guid.NewGuid().ToString("N").Substring(0, 6);
            common.levelSelector.SelectedLevelId = 3;
            // The end date is set one month before the start date, so the first save returns the
            // invalid end date message formatted with the common tab's name.
            common.dateStart.DateTime = DateTime.Today.AddMonths(2);
            common.dateEnd.DateTime = DateTime.Today.AddMonths(1);
            common.dateBase1Start.DateTime = common.dateBase1End.DateTime = DateTime.Today.AddYears(-1);
            common.dateBase2Start.DateTime = common.dateBase2End.DateTime = DateTime.Today.AddYears(-1);

            Assert.Equal(string.Format(MarketProgrammsResource("ActivityDetailsControl_SaveActivity_Common_InvalidEndDate"), MarketProgrammsResource("TabCommon")), common.SaveActivity());
            common.dateEnd.DateTime = DateTime.Today.AddMonths(4);
            Assert.Null(common.SaveActivity());

            // A successful save gives the activity an id, renames its tab, opens all six tabs,
            // adds it to the list and stores the chosen level.
            Assert.True(details.ActivityId > 0);
            Assert.Equal(common.textName.Text, details.ParentTab.Text);
            Assert.Equal(6, details.tabControl.TabPages.Count);
            Assert.Contains(((DataView)List.GridControl.DataSource).Cast<DataRowView>(), r => Equals(r["Action_Name"], common.textName.Text));
            Assert.Equal(3L, Convert.ToInt64(Scalar("SELECT Action_Level FROM MP_Action WHERE Action_ID = {0}", details.ActivityId)));
        }

        [Fact]
        public void ActivityWithAnotherActivitysNameIsRefused()
        {
            ActivityDetailsControl details = Open("Бонус Тула");
            details.controlCommon.textName.Text = "Весна в Подмосковье";
            // Renaming an activity to another activity's name is refused with a message, which
            // SaveActivity returns instead of null.
            Assert.Equal(MarketProgrammsResource("ErrorActivityWithThisNameExists"), details.controlCommon.SaveActivity());
        }

        [Fact]
        public void ChosenCustomerLevelIsSaved()
        {
            ActivityDetailsControl details = Open("Бонус Тула");
            UCSelectCustomerLevel levels = details.controlCommon.levelSelector;
            Assert.Equal(new[] { "Регион", "Страна" }, levels.comboLevel.Items.Cast<object>().Select(i => i.ToString()));
            // The selector starts on the stored level 4. Choosing the second combo entry raises
            // LevelSelected with level 5, which the save then stores.
            Assert.Equal(4, levels.SelectedLevelId);
            int chosen = 0;
            levels.LevelSelected += level => chosen = level.Id;
            levels.comboLevel.SelectedIndex = 1;
            Assert.Equal(5, chosen);
            Assert.Null(details.controlCommon.SaveActivity());
            Assert.Equal(5L, Convert.ToInt64(Scalar("SELECT Action_Level FROM MP_Action WHERE Action_ID = {0}", details.ActivityId)));
        }

        [Fact]
        public void OnInvoiceItemsAreAddedCheckedAndDeleted()
        {
            ActivityDetailsControl details = Open("Накладная Химки");
            ActivityDetailsOnInvoice onInvoice = details.controlOnInvoice;
            // Counts are compared with this starting value, since items from other runs may
            // already exist.
            int before = onInvoice.items.Count;
            var item = new OnInvoiceModel { AimId = 41, OutletId = 5003, DateFrom = new DateTime(2027, 1, 1), DateTo = new DateTime(2027, 1, 31), DiscountSum = 500 };
            Assert.Null(onInvoice.AddItem(item));
            // A successful AddItem returns null and gives the item the id of its stored row.
            Assert.True(item.PeriodId > 0);
            Assert.Equal(500m, Convert.ToDecimal(Scalar("SELECT DiscountSum FROM MP_OnInvoiceItem WHERE Item_id = {0}", item.PeriodId)));

            // Each refused item differs in one rule: an overlapping period for the same outlet, a
            // period outside the activity, an end before the start, an outlet outside the promo
            // group, and no discount at all. None of them changes the count.
            Assert.Equal(ErrorTypes.ConfilctingPeriods, onInvoice.AddItem(new OnInvoiceModel { AimId = 41, OutletId = 5003, DateFrom = new DateTime(2027, 1, 15), DateTo = new DateTime(2027, 1, 20), DiscountPercent = 2 }));
            Assert.Equal(ErrorTypes.IncorrectPeriodTranscendsActionLimits, onInvoice.AddItem(new OnInvoiceModel { AimId = 41, OutletId = 5002, DateFrom = new DateTime(2027, 1, 15), DateTo = new DateTime(2027, 3, 1), DiscountPercent = 2 }));
            Assert.Equal(ErrorTypes.IncorrectPeriod, onInvoice.AddItem(new OnInvoiceModel { AimId = 41, OutletId = 5002, DateFrom = new DateTime(2027, 1, 15), DateTo = new DateTime(2027, 1, 1), DiscountPercent = 2 }));
            Assert.Equal(ErrorTypes.OlDoesntBelongToPromoGroup, onInvoice.AddItem(new OnInvoiceModel { AimId = 41, OutletId = 5005, DateFrom = new DateTime(2027, 1, 15), DateTo = new DateTime(2027, 1, 20), DiscountPercent = 2 }));
            Assert.Equal(ErrorTypes.IncorrectDataFormat, onInvoice.AddItem(new OnInvoiceModel { AimId = 41, OutletId = 5002, DateFrom = new DateTime(2027, 1, 15), DateTo = new DateTime(2027, 1, 20) }));
            Assert.Equal(before + 1, onInvoice.items.Count);

            // Deleting removes both the stored row and the item from the list.
            onInvoice.DeleteItem(item);
            Assert.Equal(0L, Convert.ToInt64(Scalar("SELECT COUNT(*) FROM MP_OnInvoiceItem WHERE Item_id = {0}", item.PeriodId)));
            Assert.Equal(before, onInvoice.items.Count);
        }

        [Fact]
        public void OnInvoicePeriodAddedToANewActivityShowsAtOnce()
        {
            List.comboTemplate.SelectedValue = 3;
            List.NewActivity();
            ActivityDetailsControl details = ((ActivityDetailsTab)control.TabControl.SelectedTabPage).Content;
            details.controlCommon.textName.Text = "Накладная " + Guid.NewGuid().ToString("N").Substring(0, 6);
            details.controlCommon.levelSelector.SelectedLevelId = 3;
            Assert.Null(details.controlCommon.SaveActivity());
            // The addresses join the activity's promo group, which fills the outlet combo that the
            // on-invoice item takes its aim and outlet from.
            details.controlAddresses.AddAddresses("5004,5006", string.Empty);
            ActivityDetailsOnInvoice onInvoice = details.controlOnInvoice;
            var outlet = (PromoOutletModel)onInvoice.comboOutlet.Items[0];

            Assert.Null(onInvoice.AddItem(new OnInvoiceModel { AimId = outlet.AimId, OutletId = outlet.OutletId, DateFrom = DateTime.Today, DateTo = DateTime.Today, DiscountSum = 500 }));

            // The grid shows the new period at once through its hosted DataGridView, without
            // reopening the activity.
            var shown = onInvoice.Grid.Controls.OfType<DataGridView>().Single();
            Assert.Equal(1, shown.RowCount);
            Assert.Contains("OutletName", shown.Columns.Cast<DataGridViewColumn>().Select(c => c.HeaderText));
        }

        [Fact]
        public void AddressesAreAddedAndConfirmedOnesKept()
        {
            ActivityDetailsControl details = Open("Весна в Подмосковье");
            ActivityDetailsAddresses addresses = details.controlAddresses;
            // ErrorCode comes back 1, yet outlet 5004 is stored, joins the promo group, and raises
            // the outlet counts in the goals grid and the list to 3.
            AddressDTO added = addresses.AddAddresses("5004, 9999", "новые");
            Assert.Equal(1, added.ErrorCode);
            Assert.Equal(1L, Convert.ToInt64(Scalar("SELECT COUNT(*) FROM MP_ActionOutlet WHERE Action_ID = 1 AND OL_id = 5004")));
            Assert.True(details.controlOnInvoice.IsInPromoGroup(new OnInvoiceModel { OutletId = 5004 }));
            Assert.Equal(3, ((DataTable)details.controlGoals.BandedGrid.DataSource).Rows[0]["Outlets"]);
            Assert.Equal(3, List.ActivityList.Select("Action_ID = 1")[0]["Outlet_Qnt"]);

            // Of the two outlets asked for, one stays stored, and the call reports ErrorCode 2.
            AddressDTO deleted = addresses.DeleteAddresses(new[] { "5001", "5004" }.ToList());
            Assert.Equal(2, deleted.ErrorCode);
            Assert.Equal(1L, Convert.ToInt64(Scalar("SELECT COUNT(*) FROM MP_ActionOutlet WHERE Action_ID = 1 AND OL_id IN (5001, 5004)")));
        }

        [Fact]
        public void GoalsShowPlanAndFactByMonth()
        {
            ActivityDetailsControl details = Open("Весна в Подмосковье");
            var goals = (DataTable)details.controlGoals.BandedGrid.DataSource;
            // Goal rows come one per month as year-month strings, in order, with the plan and fact
            // volumes of each month.
            Assert.Equal(new[] { "2026-11", "2026-12", "2027-01", "2027-02" }, goals.Rows.Cast<DataRow>().Select(r => (string)r["YearMonth"]));
            Assert.Equal(81m, Convert.ToDecimal(goals.Rows[1]["PlanVolume"]));
            Assert.Equal(73m, Convert.ToDecimal(goals.Rows[0]["FactVolume"]));
        }

        [Fact]
        public void ActivityWithConfirmedOutletsIsNotDeleted()
        {
            // The refused delete returns ErrorCode 2 and leaves the activity row in place.
            ActivityDetailsDTO result = List.DeleteActivity(3);
            Assert.Equal(2, result.ErrorCode);
            Assert.Equal(1L, Convert.ToInt64(Scalar("SELECT COUNT(*) FROM MP_Action WHERE Action_ID = 3")));
        }

        [Fact]
        public void MechanicIsAddedEditedAndDeleted()
        {
            ActivityDetailsMechanics mechanics = Open("Бонус Тула").controlMechanics;
            Assert.Null(mechanics.SaveMechanic(new MechanicInfo { ProductCnID = 1, PriceTypeID = 1, Price = 900, BonusProductID = 3, CorrectionVCoef = 1.2m, MaxDiscount = 5 }));
            // SaveMechanic returns no id, so the new row is read back as the largest matching ID.
            int id = Convert.ToInt32(Scalar("SELECT MAX(ID) FROM PG_Mechanics WHERE Action_ID = 2 AND isBonus = 1 AND BonusProduct_ID = 3"));
            Assert.Contains(((DataTable)mechanics.gridView.GridControl.DataSource).Rows.Cast<DataRow>(), r => Convert.ToInt32(r["ID"]) == id);

            var edited = new MechanicInfo { ID = id, ProductCnID = 2, PriceTypeID = 3, Price = 950, BonusProductID = 4 };
            // The edited mechanic with price type 3 is refused until a competitor product is
            // given. The next save then stores both the competitor and the price type.
            Assert.StartsWith("Не указан продукт конкурента", mechanics.SaveMechanic(edited));
            edited.ConcurrentCnID = 1;
            Assert.Null(mechanics.SaveMechanic(edited));
            Assert.Equal(1L, Convert.ToInt64(Scalar("SELECT ConcurrentCn_ID FROM PG_Mechanics WHERE ID = {0} AND PriceType_ID = 3", id)));

            mechanics.DeleteMechanic(id);
            Assert.Equal(0L, Convert.ToInt64(Scalar("SELECT COUNT(*) FROM PG_Mechanics WHERE ID = {0}", id)));
        }

        [Fact]
        public void MechanicEditorsShowTheFocusedMechanic()
        {
            ActivityDetailsMechanics mechanics = Open("Весна в Подмосковье").controlMechanics;
            // The editors show the focused mechanic. After mechanic 2 is deleted with row 1
            // focused, they show the same product and price.
            Assert.Equal(new object[] { "1", 950m }, new object[] { mechanics.textProduct.Text, mechanics.numPrice.Value });
            mechanics.gridView.FocusedRowHandle = 1;
            mechanics.DeleteMechanic(2);
            Assert.Equal(new object[] { "1", 950m }, new object[] { mechanics.textProduct.Text, mechanics.numPrice.Value });
        }

        [Fact]
        public void DocumentIsUploadedDownloadedAndDeleted()
        {
            ActivityDetailsDocuments documents = Open("Накладная Химки").controlDocuments;
            // A unique file name in Cyrillic tests that such names pass through upload and lookup.
            // The copy path receives the download.
            string file = Path.Combine(Path.GetTempPath(), "Условия " + Guid.NewGuid().ToString("N") + ".txt"), copy = file + ".copy";
            File.WriteAllText(file, "скидка 5%");
            documents.Upload(file);
            DataRow row = ((DataTable)documents.gridView.GridControl.DataSource).Rows.Cast<DataRow>().Single(r => (string)r["Presentation_FileName"] == Path.GetFileName(file));
            int id = Convert.ToInt32(row["Presentation_ID"]);

            documents.Download(id, copy);
            // The downloaded copy must match the original byte for byte.
            Assert.Equal(File.ReadAllBytes(file), File.ReadAllBytes(copy));
            documents.Delete(id);
            Assert.Equal(0L, Convert.ToInt64(Scalar("SELECT COUNT(*) FROM MPT_Presentation WHERE Presentation_ID = {0}", id)));
            File.Delete(file);
            File.Delete(copy);
        }

        [Fact]
        public void DocumentOfAnUnknownActivityIsRefused()
        {
            // ThrowsAny accepts any exception type and only checks that its message names the
            // missing template.
            var error = Assert.ThrowsAny<Exception>(() => DataProvider.InsertDocument(-1, "x.txt", new byte[] { 1 }));
            Assert.Contains("Шаблон не найден", error.Message);
        }

        [Fact]
        public void PlanFileIsCheckedAndItsGoodRowsLoaded()
        {
            ActivityDetailsGoals goals = Open("Весна в Подмосковье").controlGoals;
            // A line with no value gives no XML. Lines may use ';' or a tab, empty lines are
            // skipped, and a comma decimal such as 30,5 is stored as 30.5.
            Assert.Null(ActivityDetailsGoals.PlanXml(new[] { "5001" }));
            string xml = ActivityDetailsGoals.PlanXml(new[] { "5001;60", "", "5003\t10", "5002;30,5" });

            // CheckPlan reports the outlet outside the promo group. LoadPlan then loads the two
            // good rows and skips that one.
            Assert.Equal(new[] { "ТТ не входит в промо группу" }, goals.CheckPlan("2027-01", xml).Select(r => (string)r["ErrorMessage"]));
            DataRow counts = goals.LoadPlan("2027-01", xml);
            Assert.Equal(new[] { 2, 1 }, new[] { Convert.ToInt32(counts["Loaded"]), Convert.ToInt32(counts["Skipped"]) });
            Assert.Equal(30.5m, Convert.ToDecimal(Scalar("SELECT PlanVolume FROM MP_AimPlan WHERE Action_ID = 1 AND OL_id = 5002 AND PlanMonth = '2027-01-01'")));
        }

        [Fact]
        public void AddressStatusIsChangedWithDeclineReason()
        {
            ActivityDetailsAddresses addresses = Open("Накладная Химки").controlAddresses;
            // ErrorCode 1 comes back for the two outlets, and outlet 5003's row shows the refusal
            // status and its decline reason.
            ErrorableDTO result = addresses.SetStatus(new List<string> { "5003", "5005" }, 3, 1);
            Assert.Equal(1, result.ErrorCode);
            DataRow row = ((DataTable)addresses.Grid.DataSource).Rows.Cast<DataRow>().Single(r => Convert.ToInt64(r["OL_id"]) == 5003);
            Assert.Equal(new object[] { "Отказ", "Нет интереса у владельца" }, new[] { row["ActivationStatus"], row["DeclineReason"] });
        }

        [Fact]
        public void OutletsChosenInTheAddressesFilterAreAdded()
        {
            ActivityDetailsAddresses addresses = Open("Накладная Химки").controlAddresses;
            addresses.panel.ReadOnly = false;   // as for a user who may edit the page
            ComboBox research = addresses.manageAddresses.comboResearch;
            research.SelectedIndex = research.Items.Cast<object>().ToList().FindIndex(i => i.ToString() == "Пивные бары и кафе");
            addresses.manageAddresses.PreviewResearch();
            // ChooseOutlets(true) hands the previewed research outlets to the addresses page,
            // which adds them to its grid.
            addresses.manageAddresses.ChooseOutlets(true);
            Assert.Contains(((DataTable)addresses.Grid.DataSource).Rows.Cast<DataRow>(), r => Convert.ToInt64(r["OL_id"]) == 5007);
        }

        [Fact]
        public void OnInvoiceItemsAreImportedAndExported()
        {
            ActivityDetailsOnInvoice onInvoice = Open("Накладная Химки").controlOnInvoice;
            // The first line is an exported line imported again. Exactly one line is refused. The
            // 5003 line is stored with sum 700, and the export shows the outlet name from the
            // database rather than the imported one.
            List<string> refused = onInvoice.Import(new[] { onInvoice.ExportLines()[0], "5003;Магазин;41;2026-12-01;2026-12-15;700;0", "5005;Кафе;41;2026-12-01;2026-12-15;100;0", "5002;Бар;41;2027-01-01;2027-01-31;0;0" });
            Assert.Equal(1, refused.Count);
            Assert.StartsWith("3: ", refused[0]);
            Assert.Contains(onInvoice.items, i => i.OutletId == 5003 && i.DiscountSum == 700);
            Assert.Contains(onInvoice.ExportLines(), l => l.StartsWith("5003;Магазин Продукты;41;2026-12-01;2026-12-15;700"));
            Assert.DoesNotContain(onInvoice.items, i => i.OutletId == 5002 && i.DateFrom == new DateTime(2027, 1, 1));
        }

        [Fact]
        public void UserWithoutWriteAccessSeesTheActivityReadOnly()
        {
            // The tests' login is an M2 (LDB) user, who holds no position.
            ActivityDetailsControl details = Open("Бонус Тула");
            // The channel of the opened activity is shown as text in the common tab.
            Assert.Equal("Off trade", details.controlCommon.comboChanel.Text);
            foreach (CommonBaseTab page in details.tabControl.TabPages)
            {
                // Every read-only-capable editor on every tab must report ReadOnly. NotEmpty on
                // documents shows the search does find editors, so Assert.All does not pass on an
                // empty set.
                Assert.All(Editors(page.UserControl), editor => Assert.True(editor.ReadOnly));
            }
            Assert.NotEmpty(Editors(details.controlDocuments));
            Assert.False(List.buttonDelete.Enabled);
        }

        private static IEnumerable<IControlReadOnly> Editors(Control control)
        {
            // The search recurses into children and stops at the first IControlReadOnly on each
            // branch, so editors nested inside one are not listed.
            return control.Controls.Cast<Control>().SelectMany(c => c is IControlReadOnly ? new[] { (IControlReadOnly)c } : Editors(c));
        }

        private static string MarketProgrammsResource(string key)
        {
            // Messages are read by key from the module's resource set, so expectations match the
            // strings the controls return under the current UI culture.
            return new System.Resources.ResourceManager("SyraRix.Reports.MarketProgramms.Resource", typeof(AllerelUI).Assembly).GetString(key);
        }
    }
}
