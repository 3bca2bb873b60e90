using System;
using System.Collections.Generic;
using System.Data;
using System.Data.SqlClient;
using System.Linq;
using System.Windows.Forms;
using SyraRix.Context;
using SyraRix.Core.Common.Controller;
using SyraRix.Reports.MorningMeeting.Controller;
using SyraRix.Reports.MorningMeeting.DataAccess;
using SyraRix.Reports.MorningMeeting.Model;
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
        public MorningMeetingTests()
        {
            UserContext.Roles = new List<RoleModel> { new RoleModel { RoleId = 2, RoleName = "MM_Planner" } };
        }

        private static T Open<T>(T controller) where T : BaseViewController
        {
            var form = new Form();
            form.Controls.Add((Control)controller.GetView());
            form.CreateControl();
            controller.LoadData();
            return controller;
        }

        private static DataTable Rows(BasePlanView view)
        {
            return (DataTable)view.Grid.DataSource;
        }

        private static DataRow Row(BasePlanView view, string staffName)
        {
            return Rows(view).Rows.Cast<DataRow>().Single(r => (string)r["StaffName"] == staffName);
        }

        [Fact]
        public void Startup_OpensTheFiveScreensInTabs()
        {
            var startup = new SyraRix.Reports.MorningMeeting.MorningMeetingStartup();
            Assert.Equal(0, startup.ShowUI(23, "Утренние совещания"));
            Assert.Equal(new[] { "Общие планы", "Планы по сетям", "Планы по продуктам", "Наборы продуктов", "Списки СКЮ" },
                ((TabControl)startup.ReportControl).TabPages.Cast<TabPage>().Select(p => p.Text));
            startup.CloseUI();
        }

        [Fact]
        public void GeneralPlan_IsLoadedEditedAndSaved()
        {
            var view = new GeneralPlanView();
            var controller = Open(new GeneralPlanController(view));
            Assert.Equal(new[] { "Сотрудник", "Планы / Объём, гл", "Планы / АКБ", "Планы / Визиты" }, view.Grid.Columns.Cast<DataGridViewColumn>().Select(c => c.HeaderText));
            Assert.Equal(3, Rows(view).Rows.Count);
            Assert.Equal(120.5m, Row(view, "Сидоров С.")["Col1"]);

            var row = view.Grid.Rows.Cast<DataGridViewRow>().Single(r => (string)r.Cells["StaffName"].Value == "Попов А.");
            row.Cells["Col3"].Value = 410m;
            Assert.Single(controller.EditedItems);
            controller.SaveData();
            controller.LoadData(true);

            Assert.Equal(410m, Row(view, "Попов А.")["Col3"]);
            Assert.Empty(controller.EditedItems);
        }

        [Fact]
        public void NetworksPlan_ColumnsGoUnderTheirNetworkAndAreSaved()
        {
            var view = new NetworksPlanView();
            var controller = Open(new NetworksPlanController(view));
            Assert.Equal(new[] { "Ашан / Объём", "Ашан / АКБ", "Магнит / Объём", "Магнит / АКБ" }, view.Grid.Columns.Cast<DataGridViewColumn>().Skip(1).Select(c => c.HeaderText));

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
            Assert.Equal(new[] { "Стелла / Стелла_Vol", "Стелла / Стелла_Distr", "Бад / Бад_Vol", "Total / Total_Vol", "Дистр пуш / DistrPush СКЮ" },
                view.Grid.Columns.Cast<DataGridViewColumn>().Skip(1).Select(c => c.HeaderText));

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
            var premium = controller.ProductGroups.Single(g => g.SKUGroupId == 1);
            Assert.Equal(new[] { 2, 5 }, premium.IdList.OrderBy(i => i));
            Assert.Equal(new[] { "Премиум", "Мейнстрим" }, view.Grid.Rows.Cast<DataGridViewRow>().Select(r => r.Cells[0].Value));

            controller.AddSkuGroup();
            controller.SetSelectedIdList("8,10");
            controller.CurrentProductGroup.SKUGroupName = "Мейнстрим бренды";
            controller.SaveData();
            controller.LoadData(true);

            var saved = controller.ProductGroups.Single(g => g.SKUGroupName == "Мейнстрим бренды");
            Assert.True(saved.SKUGroupId > 0);
            Assert.Equal(new[] { 8, 10 }, saved.IdList.OrderBy(i => i));
            Assert.Equal(3, saved.SortOrder);
        }

        [Fact]
        public void SkuList_IsLoadedAndANewSkuTakesTheProductOfItsFirstNode()
        {
            var view = new SKUListView();
            var controller = Open(new SKUListController(view));
            Assert.Equal(new[] { "Стелла Артуа", "Клинское" }, view.Grid.Rows.Cast<DataGridViewRow>().Select(r => r.Cells[0].Value));
            Assert.Equal(new[] { 8 }, controller.SKUListItems.Single(s => s.SKUGroupId == 2).IdList);

            controller.AddSkuGroup();
            controller.SetSelectedIdList("5");
            controller.SaveData();
            controller.LoadData(true);

            var saved = controller.SKUListItems.Single(s => s.M3Id == 10 && s.SortOrder == 3 && s.ListType == 1);
            Assert.Equal(502, saved.ProductCnId);
            Assert.Equal("Бад", saved.SKUGroupName);
        }

        [Fact]
        public void Roles_PlannerEditsPlansButNotSettings()
        {
            UserContext.Roles = DataProvider.GetUserRoles();
            Assert.Equal(new[] { "MM_Planner", "MM_Viewer" }, UserContext.Roles.Select(r => r.RoleName));
            var planView = new GeneralPlanView();
            Open(new GeneralPlanController(planView));
            var skuView = new SKUListView();
            Open(new SKUListController(skuView));
            Assert.False(planView.Grid.ReadOnly);
            Assert.True(skuView.Grid.ReadOnly);
            Assert.False(skuView.Tree.Enabled);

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
            controller.CurrentIndex = -1;
            Assert.Equal(-100, controller.DeleteSkuGroup());

            controller.CurrentIndex = controller.ProductGroups.FindIndex(g => g.SKUGroupId == 3);
            Assert.Equal(0, controller.DeleteSkuGroup());
            controller.LoadData(true);
            Assert.DoesNotContain(controller.ProductGroups, g => g.SKUGroupId == 3);
        }

        [Fact]
        public void SwapItems_MovesASetBetweenItsNewNeighbours()
        {
            var controller = Open(new ProductGroupController(new ProductGroupView()));
            var groups = controller.ProductGroups;
            int first = groups.FindIndex(g => g.SKUGroupId == 1);
            int second = groups.FindIndex(g => g.SKUGroupId == 2);

            controller.SwapItems(first, second, true);

            Assert.Equal(2, groups[first].SKUGroupId);
            Assert.Equal(0, groups[first].SortOrder);
        }
    }
}
