/*
 * Tests the template module as a user with read/write access: the template list and its export,
 * the template details with their aims and tree choices, toolbar layout, adding, editing and
 * deleting aims, presentations and templates, and the effect of read-only access. Open shows the
 * module with no settings dialog. Check and Checked set and read the aim tree's checked ids.
 * Results are confirmed through DataProvider reads of the stored rows, not only through the
 * controls.
 */
extern alias MPTemplates;
using System.Data;
using System.IO;
using System.Linq;
using DevExpress.XtraTreeList.Nodes;
using DevExpress.XtraTreeList.Nodes.Operations;
using MPTemplates::CyvaLia;
using MPTemplates::SyraRix.Reports.MPTemplates;
using MPTemplates::SyraRix.Reports.MPTemplates.UserControls;
using Xunit;

namespace Tests
{
    /// <summary>MPTemplates module (part 025) against the database stand-in, as login tester (read/write access).</summary>
    [Collection("Database")]
    public class MPTemplatesTests
    {
        /// <summary>
        /// This module opens without a settings dialog, so no handler is registered before ShowUI.
        /// </summary>
        private static AllerelUIControl Open()
        {
            var ui = new AllerelUI();
            Assert.Equal(0, ui.ShowUI(1251, "Шаблоны МП"));
            return (AllerelUIControl)ui.ReportControl;
        }

        private static void Check(TemplateDetailsControl details, params int[] ids)
        {
            // Accept visits every node at every depth. Each node ends up checked exactly when its
            // ID is in the list, so earlier checks are cleared.
            details.aimTree.Nodes.Accept(new TreeListOperationDelegate(n => n.Checked = ids.Contains(System.Convert.ToInt32(n.GetValue("ID")))));
        }

        private static int[] Checked(TemplateDetailsControl details)
        {
            // CheckedIds comes back as strings. Parsing and sorting them makes the comparison
            // independent of tree order.
            return details.CheckedIds.Select(int.Parse).OrderBy(i => i).ToArray();
        }

        [Fact]
        public void TemplateListShowsEveryTemplateAndWriteAccessEnablesItsButtons()
        {
            var control = Open();
            DataTable templates = control.TemplateList.Templates;
            Assert.Contains("Выкладка ТМ в сетях", templates.Rows.Cast<DataRow>().Select(r => (string)r["Action_Name"]));
            // AimCount on the list row is the number of aims of that template.
            Assert.Equal(2, templates.Select("Action_ID = 1")[0]["AimCount"]);
            Assert.Equal(AccessLevelType.ReadWrite, (AccessLevelType)control.ExternalData.AccessLevel);
            Assert.True(control.TemplateList.buttonNew.Enabled);
            // The template list has nothing for the toolbar's Save: it is not shown.
            var save = (DevExpress.XtraBars.BarItem)typeof(Ixvonex.Reports.BaseReportControl.BaseReportUserControl).GetField("btnSave", System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Instance).GetValue(control);
            Assert.Equal(DevExpress.XtraBars.BarItemVisibility.Never, save.Visibility);

            // The list page exports its rows.
            string file = Path.Combine(Path.GetTempPath(), "templates-" + System.Guid.NewGuid() + ".csv");
            typeof(Ixvonex.Reports.BaseReportControl.BaseReportUserControl).GetMethod("ExportPage", System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Instance)
                .Invoke(control, new object[] { control.TabControl.TabPages[0], Ixvonex.Reports.BaseReportControl.ExportToType.Csv, file });
            Assert.Contains("Выкладка ТМ в сетях", File.ReadAllText(file));
            File.Delete(file);
        }

        [Fact]
        public void TemplateDetailsShowTheAimsWithTheirSkuAndKpiChoice()
        {
            // OpenTemplate takes the template id and the page caption, and returns the details
            // control of the page it opens.
            var details = Open().OpenTemplate(1, "Скидка");
            Assert.Equal("Скидка на ящик (весна)", details.Details.FIELD_ACTION_NAME);
            Assert.True(details.Details.FIELD_COMMON_APPROVER);
            // SelectAim loads one aim into the editor, and the tree's checked ids follow that
            // aim's stored choice.
            details.SelectAim(1);
            Assert.Equal(new[] { 101, 102 }, Checked(details));
            details.SelectAim(2);
            Assert.Equal((int)AimType.KPI, details.Aim.Type);
            Assert.Equal(new[] { 11, 12 }, Checked(details));
            // Counts each top-level node plus its direct children. For a single root with five
            // children, for example, that gives 1 + 5 = 6.
            Assert.Equal(6, details.aimTree.Nodes.Cast<TreeListNode>().Sum(n => 1 + n.Nodes.Count));
        }

        /// <summary>The toolbar's buttons on the strip, left to right: none drawn over another.</summary>
        private static void AssertToolbarSideBySide(AllerelUIControl control)
        {
            // DoEvents lets pending layout messages run, so the item bounds read next are final.
            System.Windows.Forms.Application.DoEvents();
            // Only items that are available and placed on the main strip are compared. Overflowed
            // and hidden items have no place in the row.
            var shown = control.Controls.OfType<System.Windows.Forms.ToolStrip>().Single().Items.Cast<System.Windows.Forms.ToolStripItem>()
                .Where(i => i.Available && i.Placement == System.Windows.Forms.ToolStripItemPlacement.Main).Select(i => i.Bounds).ToList();
            // Zip pairs each item with the next one. A gap below zero means the right item starts
            // before the left one ends, that is, they overlap.
            Assert.All(shown.Zip(shown.Skip(1), (left, right) => right.Left - left.Right), gap => Assert.True(gap >= 0));
        }

        [Fact]
        public void TheToolbarIsLaidOutWhenShownAndOnATemplatePage()
        {
            var control = Open();
            // The form is shown at a fixed width, so the strip's layout and the overlap check do
            // not depend on the screen.
            using (var form = new System.Windows.Forms.Form { Width = 1092 })
            {
                control.Dock = System.Windows.Forms.DockStyle.Fill;
                form.Controls.Add(control);
                form.Show();
                AssertToolbarSideBySide(control);
                // Opening a template page changes the toolbar, so the layout is checked again
                // after it.
                control.OpenTemplate(1, "Скидка");
                AssertToolbarSideBySide(control);
            }
        }

        [Fact]
        public void AnAimIsAddedEditedAndDeleted()
        {
            var details = Open().OpenTemplate(2, "Выкладка");
            // SetAim(null) starts a new, unsaved aim. After the type is chosen, LoadAimChoice
            // reloads the tree for that type, so the checks apply to its nodes.
            details.SetAim(null);
            details.comboAimType.SelectedValue = (int)AimType.KPI;
            details.LoadAimChoice();
            Check(details, 21, 22);
            // The name is required: nothing is saved without it.
            Assert.Equal("Не заполнено название цели", details.ValidateAim());
            // With the name error present, SaveAim returns false and the aim gets no Id.
            Assert.False(details.SaveAim());
            details.textAimName.Text = "POSM и цена";
            Assert.True(details.SaveAim());
            // The first successful save gives the aim its database Id, which the later reads and
            // the delete use.
            int aimId = details.Aim.Id;
            Assert.True(aimId > 0);
            Assert.Equal(new[] { 21, 22 }, Checked(details));

            details.textAimName.Text = "POSM";
            Check(details, 21);
            Assert.True(details.SaveAim());
            // Reading the aim list back from the database proves the rename. ItemCount drops to 1
            // after node 22 was unchecked.
            DataRow row = DataProvider.GetAimList(2).Select("Aim_ID = " + aimId)[0];
            Assert.Equal("POSM", row["Aim_Name"]);
            Assert.Equal(1, row["ItemCount"]);

            // Deleting moves the editor to the aim the list focuses next, so the editor and the
            // focused row must name the same Aim_ID.
            details.DeleteAim(aimId);
            // The editor shows the aim that the list focuses after the deleted (last) one.
            Assert.True(details.Aim.Id > 0);
            Assert.Equal(details.Aim.Id, System.Convert.ToInt32(details.aimView.GetRowCellValue(details.aimView.FocusedRowHandle, "Aim_ID")));
            Assert.Empty(DataProvider.GetAimList(2).Select("Aim_ID = " + aimId));
            // No tree choice stays selected for the deleted aim.
            Assert.Empty(DataProvider.GetKPITree(aimId).Select("IS_SELECTED = true"));
        }

        [Fact]
        public void AnEquipmentAimNeedsItsClass()
        {
            var details = Open().OpenTemplate(3, "Холодильники");
            details.SelectAim(4);
            Assert.Equal(1, details.comboEquipment.SelectedValue);
            // Clearing the equipment class leaves the aim with nothing chosen, so validation
            // fails. Choosing class 2 saves it, and the stored row shows it.
            details.comboEquipment.SelectedIndex = -1;
            Assert.Equal("Не выбраны элементы цели", details.ValidateAim());
            details.comboEquipment.SelectedValue = 2;
            Assert.True(details.SaveAim());
            Assert.Equal(2, DataProvider.GetIPTRAim(4).Rows[0]["EquipmentClass_ID"]);
        }

        [Fact]
        public void APresentationIsAddedAndDeleted()
        {
            var details = Open().OpenTemplate(2, "Выкладка");
            string file = Path.Combine(Path.GetTempPath(), "mpt_test.txt");
            // A three-byte file is enough to compare the stored document byte for byte.
            File.WriteAllBytes(file, new byte[] { 1, 2, 3 });
            Assert.True(details.AddDocument(file));
            var docs = (DataTable)details.documentView.GridControl.DataSource;
            // The document row is found by file name, so the temp file's name must be unique among
            // the template's documents.
            int docId = (int)docs.Select("Presentation_FileName = 'mpt_test.txt'")[0]["Presentation_ID"];
            Assert.Equal(new byte[] { 1, 2, 3 }, DataProvider.GetDocument(docId));
            Assert.True(details.DeleteDocument(docId));
            Assert.Empty(DataProvider.GetDocumentList(2).Select("Presentation_ID = " + docId));
            File.Delete(file);
        }

        [Fact]
        public void ANewTemplateNeedsANameAndOnlyAnUnapprovedOneIsDeleted()
        {
            var control = Open();
            // Template id 0 opens an empty template that has no row yet. Its TemplateId is only
            // used after the save.
            var details = control.OpenTemplate(0, "Новый шаблон");
            details.Details.FIELD_ACTION_TYPE = 2;
            Assert.Equal("Не заполнено название шаблона", details.ValidateTemplate());
            Assert.False(details.SaveTemplate());
            details.Details.FIELD_ACTION_NAME = "Летняя акция";
            // Read/write access may not approve: the approval stays as loaded.
            details.Details.FIELD_COMMON_APPROVER = true;
            Assert.True(details.SaveTemplate());
            DataRow row = control.TemplateList.Templates.Select("Action_ID = " + details.TemplateId)[0];
            Assert.Equal("Летняя акция", row["Action_Name"]);
            Assert.Equal(false, row["isApproved"]);

            // Deleting existing template 1 is refused. The template just created is deleted and
            // then missing from the list.
            Assert.False(control.TemplateList.DeleteTemplate(1));
            Assert.True(control.TemplateList.DeleteTemplate(details.TemplateId));
            Assert.Empty(control.TemplateList.Templates.Select("Action_ID = " + details.TemplateId));
        }

        [Fact]
        public void ReadOnlyAccessChangesNothing()
        {
            var control = Open();
            // Access is lowered after the module opened, and before the template page reads it.
            control.ExternalData.AccessLevel = (int)AccessLevelType.ReadOnly;
            var details = control.OpenTemplate(2, "Выкладка");
            Assert.False(details.CanEdit);
            details.SelectAim(3);
            details.textAimName.Text = "Другое имя";
            Assert.False(details.SaveAim());
            // The database still holds the old aim name, so the refused save changed nothing.
            Assert.Equal("Темное в сетях", DataProvider.GetAimList(2).Select("Aim_ID = 3")[0]["Aim_Name"]);
            // Reloading the list applies the lowered access, and the delete button turns off.
            control.TemplateList.LoadData();
            Assert.False(control.TemplateList.buttonDelete.Enabled);
        }
    }
}
