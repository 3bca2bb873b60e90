/*
 * Drives the morning meeting controllers and views end to end. Each test builds a view and hands
 * it to its controller, then hosts it through Open so the controller loads from the database. It
 * then edits through the controller or the grid, saves, reloads with LoadData(true) and reads back
 * the result. Plan screens are checked through the grid's DataTable by staff name, the set and SKU
 * screens through their model lists, and the settings screens through Items after SaveData.
 * UserContext.Roles is static state read when a screen opens, so every test starts from the
 * planner role and the role tests replace it before opening their views.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Data.SqlClient;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Windows.Forms;
using SyraRix.Context;
using SyraRix.Core.Common.Controller;
using SyraRix.Reports.MorningMeeting.Controller;
using SyraRix.Reports.MorningMeeting.DataAccess;
using SyraRix.Reports.MorningMeeting.Model;
using SyraRix.Reports.MorningMeeting.Utils;
using SyraRix.Reports.MorningMeeting.View;
using Xunit;

namespace Tests
{
    /// <summary>
    /// The morning meeting screens (part 023) against the database stand-in: the test login has
    /// the planner role, the first country and M3 (Россия, Иванов) are chosen.
    /// </summary>
    [Collection("Database")]
    public class MorningMeetingTests
    {
        /// <summary>
        /// xUnit builds a new instance for every test, so this resets the static role list before
        /// each one. Without it, a test that switches to the viewer or admin role would leave later
        /// screens read-only or writable depending on run order.
        /// </summary>
        public MorningMeetingTests()
        {
            UserContext.Roles = new List<RoleModel> { new RoleModel { RoleId = 2, RoleName = "MM_Planner" } };
        }

        /// <summary>
        /// Gives the view a parent form and creates its controls before LoadData, so the grid has a
        /// binding context when the data is bound. The controller comes back as its own type, so
        /// tests can call screen-specific members such as EditPlan or SwapItems.
        /// </summary>
        private static T Open<T>(T controller) where T : BaseViewController
        {
            var form = new Form();
            form.Controls.Add((Control)controller.GetView());
            form.CreateControl();
            controller.LoadData();
            return controller;
        }

        /// <summary>
        /// Casts the grid's data source to the DataTable the plan controllers bind; a grid bound to
        /// anything else makes the cast throw.
        /// </summary>
        private static DataTable Rows(BasePlanView view)
        {
            return (DataTable)view.Grid.DataSource;
        }

        /// <summary>
        /// Single makes the lookup fail when no row, or more than one row, carries the given
        /// StaffName, so every plan check is pinned to exactly one staff member.
        /// </summary>
        private static DataRow Row(BasePlanView view, string staffName)
        {
            return Rows(view).Rows.Cast<DataRow>().Single(r => (string)r["StaffName"] == staffName);
        }

        [Fact]
        public void Startup_OpensTheScreensInTabs()
        {
            var startup = new SyraRix.Reports.MorningMeeting.MorningMeetingStartup();
            // ShowUI returns 0 when the screens open. The tab captions are compared in order, so
            // adding or reordering a screen changes this list.
            Assert.Equal(0, startup.ShowUI(23, "Утренние совещания"));
            Assert.Equal(new[] { "Общие планы", "Планы по сетям", "Планы по продуктам", "Наборы продуктов", "Списки СКЮ",
                "Общие настройки", "Настройки страны", "Маркет. программы", "Фокусные цели", "Рейтинги", "Подцели CAPS" },
                ((TabControl)startup.ReportControl).TabPages.Cast<TabPage>().Select(p => p.Text));
            startup.CloseUI();
        }

        [Fact]
        public void GeneralPlan_IsLoadedEditedAndSaved()
        {
            var view = new GeneralPlanView();
            var controller = Open(new GeneralPlanController(view));
            // Headers join band and column with " / ", and the staff column comes first.
            Assert.Equal(new[] { "Сотрудник", "Планы / Объём, гл", "Планы / АКБ", "Планы / Визиты" }, view.Grid.Columns.Cast<DataGridViewColumn>().Select(c => c.HeaderText));
            Assert.Equal(3, Rows(view).Rows.Count);
            Assert.Equal(120.5m, Row(view, "Сидоров С.")["Col1"]);

            // Writing into the grid cell, rather than calling EditPlan, checks that a direct grid
            // edit is recorded as exactly one pending item in EditedItems.
            var row = view.Grid.Rows.Cast<DataGridViewRow>().Single(r => (string)r.Cells["StaffName"].Value == "Попов А.");
            row.Cells["Col3"].Value = 410m;
            Assert.Single(controller.EditedItems);
            controller.SaveData();
            // LoadData(true) rereads from the database, so the assertions below see what SaveData
            // stored. The emptied EditedItems shows the saved edit was cleared.
            controller.LoadData(true);

            Assert.Equal(410m, Row(view, "Попов А.")["Col3"]);
            Assert.Empty(controller.EditedItems);
        }

        [Fact]
        public void NetworksPlan_ColumnsGoUnderTheirNetworkAndAreSaved()
        {
            var view = new NetworksPlanView();
            var controller = Open(new NetworksPlanController(view));
            // The first column is the staff name and is skipped; each network contributes a volume
            // column and an active base column, in network order.
            Assert.Equal(new[] { "Ашан / Объём", "Ашан / АКБ", "Магнит / Объём", "Магнит / АКБ" }, view.Grid.Columns.Cast<DataGridViewColumn>().Skip(1).Select(c => c.HeaderText));

            // Staff 102 edited in column 12 surfaces as Col2 of that staff's row after the reload.
            // Col3 is read too, to show the neighbouring value survives the save.
            controller.EditPlan(102, 12, 9m);
            controller.SaveData();
            controller.LoadData(true);

            Assert.Equal(9m, Row(view, "Кузнецов К.")["Col2"]);
            Assert.Equal(15m, Row(view, "Кузнецов К.")["Col3"]);
        }

        [Fact]
        public void ProductsPlan_BandsComeFromTheMappedNamesAndValuesAreSaved()
        {
            var view = new ProductsPlanView();
            var controller = Open(new ProductsPlanController(view));
            // Band captions come from the mapped product names and each column caption keeps its
            // mapped suffix; the last band is the distribution push column.
            Assert.Equal(new[] { "Стелла / Стелла_Vol", "Стелла / Стелла_Distr", "Бад / Бад_Vol", "Total / Total_Vol", "Дистр пуш / DistrPush СКЮ" },
                view.Grid.Columns.Cast<DataGridViewColumn>().Skip(1).Select(c => c.HeaderText));

            // A null value clears the plan, which reads back after the reload as DBNull.Value
            // rather than zero.
            controller.EditPlan(101, 21, null);
            controller.EditPlan(103, 23, 7.5m);
            controller.SaveData();
            controller.LoadData(true);

            Assert.Equal(DBNull.Value, Row(view, "Сидоров С.")["Col1"]);
            Assert.Equal(7.5m, Row(view, "Попов А.")["Col3"]);
        }

        [Fact]
        public void ProductGroups_AreLoadedWithTheirProductsAndANewSetIsSaved()
        {
            var view = new ProductGroupView();
            var controller = Open(new ProductGroupController(view));
            // Set 1 is checked by the ids it holds, sorted because the stored order of IdList is
            // not fixed.
            var premium = controller.ProductGroups.Single(g => g.SKUGroupId == 1);
            Assert.Equal(new[] { 2, 5 }, premium.IdList.OrderBy(i => i));
            Assert.Equal(new[] { "Премиум", "Мейнстрим" }, view.Grid.Rows.Cast<DataGridViewRow>().Select(r => r.Cells[0].Value));

            // AddSkuGroup makes the new set current, so SetSelectedIdList and the name change
            // apply to it. After the save, the reload gives it a positive database id, the two
            // chosen ids and sort order 41.
            controller.AddSkuGroup();
            controller.SetSelectedIdList("8,10");
            controller.CurrentProductGroup.SKUGroupName = "Мейнстрим бренды";
            controller.SaveData();
            controller.LoadData(true);

            var saved = controller.ProductGroups.Single(g => g.SKUGroupName == "Мейнстрим бренды");
            Assert.True(saved.SKUGroupId > 0);
            Assert.Equal(new[] { 8, 10 }, saved.IdList.OrderBy(i => i));
            Assert.Equal(41, saved.SortOrder);
        }

        [Fact]
        public void SkuList_IsLoadedAndANewSkuTakesTheProductOfItsFirstNode()
        {
            var view = new SKUListView();
            var controller = Open(new SKUListController(view));
            Assert.Equal(new[] { "Стелла Артуа", "Клинское" }, view.Grid.Rows.Cast<DataGridViewRow>().Select(r => r.Cells[0].Value));
            // SKU set 2 holds the single node id 8.
            Assert.Equal(new[] { 8 }, controller.SKUListItems.Single(s => s.SKUGroupId == 2).IdList);

            // The new SKU gets only the node list "5", and the save fills its product from that
            // first node, read back as product 502 with that product's name. The lookup by M3 10,
            // order 41 and list type 1 must match exactly one item.
            controller.AddSkuGroup();
            controller.SetSelectedIdList("5");
            controller.SaveData();
            controller.LoadData(true);

            var saved = controller.SKUListItems.Single(s => s.M3Id == 10 && s.SortOrder == 41 && s.ListType == 1);
            Assert.Equal(502, saved.ProductCnId);
            Assert.Equal("Бад", saved.SKUGroupName);
        }

        [Fact]
        public void Roles_PlannerEditsPlansButNotSettings()
        {
            // Reads the role list of the test login, which holds both planner and viewer. With it
            // the plan grid stays editable, while the SKU list grid is read-only and its tree
            // disabled.
            UserContext.Roles = DataProvider.GetUserRoles();
            Assert.Equal(new[] { "MM_Planner", "MM_Viewer" }, UserContext.Roles.Select(r => r.RoleName));
            var planView = new GeneralPlanView();
            Open(new GeneralPlanController(planView));
            var skuView = new SKUListView();
            Open(new SKUListController(skuView));
            Assert.False(planView.Grid.ReadOnly);
            Assert.True(skuView.Grid.ReadOnly);
            Assert.False(skuView.Tree.Enabled);

            // With the viewer role alone the same plan screen opens read-only, so editability
            // follows the roles present when the view is opened.
            UserContext.Roles = new List<RoleModel> { new RoleModel { RoleId = 3, RoleName = "MM_Viewer" } };
            var viewerView = new GeneralPlanView();
            Open(new GeneralPlanController(viewerView));
            Assert.True(viewerView.Grid.ReadOnly);
        }

        [Fact]
        public void NegativePlan_IsRefusedAndKeptForCorrection()
        {
            var view = new GeneralPlanView();
            var controller = Open(new GeneralPlanController(view));

            // A plan of -5 is refused by the database with a SqlException whose message names the
            // negative value. The edit stays in EditedItems so it can be corrected, and the reload
            // shows the stored 340 unchanged.
            controller.EditPlan(101, 2, -5m);
            var error = Assert.Throws<SqlException>(() => controller.SaveData());
            Assert.Contains("отрицательным", error.Message);
            Assert.Single(controller.EditedItems);
            controller.LoadData(true);
            Assert.Equal(340m, Row(view, "Сидоров С.")["Col2"]);
        }

        [Fact]
        public void SkuWithoutProduct_IsNotSavedAndStaysDirty()
        {
            var controller = Open(new SKUListController(new SKUListView()));
            controller.AddSkuGroup();
            var item = controller.CurrentSKUListItem;

            // The new item still has ProductCnId -1 because no node was chosen. SaveData passes
            // over it without throwing and leaves it dirty, and nothing with the default name
            // reaches the database.
            controller.SaveData();

            Assert.True(item.IsDirty);
            Assert.Equal(-1, item.ProductCnId);
            controller.LoadData(true);
            Assert.DoesNotContain(controller.SKUListItems, s => s.SKUGroupName == "Новая цель");
        }

        [Fact]
        public void SkuList_IsCopiedToAnotherM3()
        {
            var controller = Open(new SKUListController(new SKUListView()));

            // The copy takes the filter's current date and the target M3 ids as strings. After the
            // reload, M3 11 holds list-type-1 SKUs with products 501, 503 and 504.
            controller.CopySku(controller.FilterController.Date, new List<string> { "11" });
            controller.LoadData(true);

            var copied = controller.SKUListItems.Where(s => s.M3Id == 11 && s.ListType == 1).Select(s => s.ProductCnId).ToList();
            Assert.Contains(501, copied);
            Assert.Contains(503, copied);
            Assert.Contains(504, copied);
        }

        [Fact]
        public void DeleteSkuGroup_NeedsACurrentItemAndDropsAnUnusedSet()
        {
            var controller = Open(new ProductGroupController(new ProductGroupView()));
            // With no current item DeleteSkuGroup returns -100 and deletes nothing. Set 3 is used
            // by nothing, so deleting it returns 0 and it is gone after the reload.
            controller.CurrentIndex = -1;
            Assert.Equal(-100, controller.DeleteSkuGroup());

            controller.CurrentIndex = controller.ProductGroups.FindIndex(g => g.SKUGroupId == 3);
            Assert.Equal(0, controller.DeleteSkuGroup());
            controller.LoadData(true);
            Assert.DoesNotContain(controller.ProductGroups, g => g.SKUGroupId == 3);
        }

        [Fact]
        public void SwapItems_ASetMovedUpAndBackTakesNoOtherSetsOrder()
        {
            var controller = Open(new ProductGroupController(new ProductGroupView()));
            var groups = controller.ProductGroups;
            int first = groups.FindIndex(g => g.SKUGroupId == 1);

            // Moving set 1 up past its neighbour and then back must restore both positions and an
            // ascending sort order, so a swap changes only the two items involved.
            controller.SwapItems(first, first + 1, true);
            controller.SwapItems(first, first + 1, false);

            Assert.Equal(new[] { 1, 2 }, groups.Skip(first).Take(2).Select(g => g.SKUGroupId));
            Assert.True(groups[first].SortOrder < groups[first + 1].SortOrder);
        }

        [Fact]
        public void SwapItems_AnSkuMovedUpAndBackKeepsItsPlace()
        {
            var controller = Open(new SKUListController(new SKUListView()));
            var items = controller.SKUListItems;
            int first = items.FindIndex(s => s.SKUGroupId == 1);

            controller.SwapItems(first, first + 1, true);
            controller.SwapItems(first, first + 1, false);

            Assert.Equal(new[] { 1, 2 }, items.Skip(first).Take(2).Select(s => s.SKUGroupId));
            Assert.True(items[first].SortOrder < items[first + 1].SortOrder);
        }

        [Fact]
        public void SwapItems_AnSkuMovedUpBetweenConsecutiveOrdersKeepsItsPlace()
        {
            var controller = Open(new SKUListController(new SKUListView()));
            var items = controller.SKUListItems;
            // Gives the first three SKUs sort orders 1, 2 and 3 with no gap, so the swap cannot
            // make room by picking a value in between.
            for (int i = 0; i < 3; i++)
                items[i].SortOrder = i + 1;

            // Swapping positions 1 and 2 upward must leave the orders at the three positions as 1,
            // 2, 3. The items trade places while the sequence stays strictly ascending, without
            // duplicates.
            controller.SwapItems(1, 2, true);

            Assert.Equal(new[] { 1, 2, 3 }, items.Take(3).Select(s => s.SortOrder));
        }

        [Fact]
        public void PlanImport_SavesTheValidRowsAndReportsTheBadOne()
        {
            var view = new GeneralPlanView();
            var controller = Open(new GeneralPlanController(view));
            // The format keeps a literal day of 01, giving the first day of the current month as
            // dd.MM.yyyy text.
            var month = DateTime.Today.ToString("01.MM.yyyy");
            var file = Path.GetTempFileName();
            // The file is semicolon separated with a header line and uses a decimal comma, so
            // "275,5" must load as 275.5. The row with KPI "Продажи" names no plan column.
            File.WriteAllLines(file, new[] { "StaffID;StaffName;KPI;Date;Plan",
                "102;Кузнецов К.;Визиты;" + month + ";450", "103;Попов А.;АКБ;" + month + ";275,5", "102;Кузнецов К.;Продажи;" + month + ";1" });

            // ImportPlans saves the valid rows and returns the rejected ones. The bad row comes
            // back with Id 4, matching its place as the fourth line with the header counted, and
            // its KPI as ColumnName. Visits land in Col3 and active base in Col2, following the
            // general plan's column order.
            var invalid = controller.ImportPlans(PlanFileReader.Read(file));
            File.Delete(file);

            Assert.Equal(4, invalid.Single().Id);
            Assert.Equal("Продажи", invalid.Single().ColumnName);
            Assert.Equal(450m, Row(view, "Кузнецов К.")["Col3"]);
            Assert.Equal(275.5m, Row(view, "Попов А.")["Col2"]);
        }

        [Fact]
        public void ProductGroupToolbar_KeepsTheCurrentRow()
        {
            var view = new ProductGroupView();
            Open(new ProductGroupController(view));
            // Puts the current cell on the second row, so the refresh has a non-default position
            // to keep.
            view.Grid.CurrentCell = view.Grid.Rows[1].Cells[0];

            view.RefreshData();

            Assert.Equal(1, view.Grid.CurrentRow.Index);
        }

        [Fact]
        public void GeneralSettings_AreSavedPerM3()
        {
            var controller = Open(new GeneralSettingsController(new SettingsView()));
            // One settings item exists per M3, with ids 10 and 11 in that order.
            Assert.Equal(new[] { 10, 11 }, controller.Items.Select(s => s.M3Id));
            Assert.Equal(10, controller.Items[0].AmountOfTheWorstOLs);

            controller.Items[1].AmountOfFocusOLs = 7;
            // Only the time of day is compared after the save, so the date part of this value does
            // not matter. TimeOfLastVisit was never set and is expected to stay DateTime.MinValue.
            controller.Items[1].TimeOfFirstVisit = new DateTime(2000, 1, 1, 9, 15, 0);
            controller.SaveData();

            Assert.Equal(7, controller.Items[1].AmountOfFocusOLs);
            Assert.Equal(new TimeSpan(9, 15, 0), controller.Items[1].TimeOfFirstVisit.TimeOfDay);
            Assert.Equal(DateTime.MinValue, controller.Items[1].TimeOfLastVisit);
            // The first M3's text setting is read after the save to show the other M3 keeps its
            // values.
            Assert.Equal("Стелла Артуа в каждой точке", controller.Items[0].FocusByDSM);
        }

        [Fact]
        public void CountrySettings_AreSaved()
        {
            var controller = Open(new CountrySettingsController(new SettingsView()));
            // Country settings form a single item. After AkbCalcMethodId is changed and saved, an
            // untouched field, SalesGracePeriod 5, is checked to survive.
            Assert.Equal(30, controller.Items.Single().PackageDistributionPeriod);

            controller.Items[0].AkbCalcMethodId = 2;
            controller.SaveData();

            Assert.Equal(2, controller.Items.Single().AkbCalcMethodId);
            Assert.Equal(5, controller.Items.Single().SalesGracePeriod);
        }

        [Fact]
        public void MarketPrograms_OfTheM3AreReplacedOnSave()
        {
            var controller = Open(new MarketProgramsController(new SettingsView()));
            Assert.Equal(new[] { 1 }, controller.Items.Select(p => p.ActionId));

            // AddItem appends a program after the loaded one. SaveData replaces the M3's list, and
            // both programs come back with their names.
            controller.AddItem();
            controller.Items[1].ActionId = 2;
            controller.SaveData();

            Assert.Equal(new[] { "Лето с Бад", "Стелла: бокал в подарок" }, controller.Items.Select(p => p.ActionName));
        }

        [Fact]
        public void FocusGoals_AreSavedWithTheDetailsOfTheirType()
        {
            var controller = Open(new FocusGoalsController(new SettingsView()));
            Assert.Equal("Полка Стелла Артуа на уровне глаз", controller.Items.Single(g => g.TargetId == 1).Description);
            Assert.Equal(502, controller.Items.Single(g => g.TargetId == 2).ProductId);

            // The added goal is the third item and keeps the default name "Новая цель", while the
            // second goal's product changes from 502 to 501.
            controller.AddItem();
            controller.Items[2].Description = "Холодильник у входа";
            controller.Items[1].ProductId = 501;
            controller.SaveData();

            Assert.Equal(3, controller.Items.Count);
            Assert.Equal("Холодильник у входа", controller.Items.Single(g => g.TargetName == "Новая цель").Description);
            Assert.Equal(501, controller.Items.Single(g => g.TargetId == 2).ProductId);
        }

        [Fact]
        public void FocusGoals_ALookupLeftUnchosenKeepsItsValue()
        {
            // The admin role makes the grid editable, and showing the form creates the cell
            // editing controls. BeginEdit and EndEdit then open and close the KpiId lookup on rows
            // 1 and 0 without choosing a value, and every KpiId must stay as loaded.
            UserContext.Roles = new List<RoleModel> { new RoleModel { RoleId = 1, RoleName = "MM_Admin" } };
            var view = new SettingsView();
            var controller = Open(new FocusGoalsController(view));
            view.FindForm().Show();
            var loaded = controller.Items.Select(g => g.KpiId).ToList();

            foreach (var row in new[] { 1, 0 })
            {
                view.Grid.CurrentCell = view.Grid.Rows[row].Cells["KpiId"];
                view.Grid.BeginEdit(true);
                view.Grid.EndEdit();
            }

            Assert.Equal(loaded, controller.Items.Select(g => g.KpiId));
        }

        [Fact]
        public void Ratings_AreAddedSavedAndDeleted()
        {
            var view = new SettingsView();
            var controller = Open(new RatingsController(view));
            Assert.Equal("1,1", controller.Items.Single(r => r.KpiTypeId == 2).Values);

            // The added rating is third. After saving it is found by ColumnId 2 with weight 0.25,
            // then deleted through the grid's current row, leaving 2 items after the reload.
            controller.AddItem();
            controller.Items[2].ColumnId = 2;
            controller.Items[2].Weight = 0.25m;
            controller.SaveData();
            var added = controller.Items.Single(r => r.ColumnId == 2);
            Assert.Equal(0.25m, added.Weight);

            view.Grid.CurrentCell = view.Grid.Rows[controller.Items.IndexOf(added)].Cells[0];
            controller.DeleteItem();
            controller.LoadData(true);
            Assert.Equal(2, controller.Items.Count);
        }

        [Fact]
        public void Ratings_DeleteTakesTheRowChosenByItsHeader()
        {
            var view = new SettingsView();
            var controller = Open(new RatingsController(view));
            var loaded = controller.Items.ToList();
            controller.AddItem();
            // The current cell is on row 0 while the row header selects the added row at index
            // loaded.Count. DeleteItem must remove the selected row, so the list equals the loaded
            // items again.
            view.Grid.CurrentCell = view.Grid.Rows[0].Cells[0];
            view.Grid.Rows[loaded.Count].Selected = true;

            controller.DeleteItem();

            Assert.Equal(loaded, controller.Items);
        }

        [Fact]
        public void CapsSubtargets_AreBoundOnSaveAndByAutoMappingAndUnboundByDelete()
        {
            UserContext.Roles = new List<RoleModel> { new RoleModel { RoleId = 1, RoleName = "MM_Admin" } };
            var view = new SettingsView();
            var controller = Open(new CapsSubtargetsController(view));
            // Only the first subtarget is bound at load. Saving rebinds it to column 2, and
            // AutoMapping then fills only the unbound ones, giving 2, 2, 3.
            Assert.Equal(new int?[] { 1, null, null }, controller.Items.Select(s => s.ColumnId));

            controller.Items[0].ColumnId = 2;
            controller.SaveData();
            Assert.Equal(new int?[] { 2, null, null }, controller.Items.Select(s => s.ColumnId));
            controller.AutoMapping();

            Assert.Equal(new int?[] { 2, 2, 3 }, controller.Items.Select(s => s.ColumnId));

            view.Grid.CurrentCell = view.Grid.Rows[1].Cells["ColumnId"];
            // OnKeyDown is protected, so reflection raises a Delete key press on the grid. With
            // the current cell in ColumnId of row 1, this unbinds that subtarget while the save
            // keeps the others.
            typeof(Control).GetMethod("OnKeyDown", BindingFlags.NonPublic | BindingFlags.Instance).Invoke(view.Grid, new object[] { new KeyEventArgs(Keys.Delete) });
            controller.SaveData();
            Assert.Equal(new int?[] { 2, null, 3 }, controller.Items.Select(s => s.ColumnId));
        }
    }
}
