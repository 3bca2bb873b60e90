/*
 * Edits one template on two tabs built in code: common settings with the template's presentations,
 * and its goals with the choice each goal makes. LoadData reads the template into a
 * TemplateDetailsDTO, binds the header controls and the property grid to it, fills the
 * presentation and goal grids, shows the focused goal and enables the panels according to access.
 * Access and the template list come through the static AllerelUIControl.Bruc, which must exist
 * first. The control must sit in a tab page, because a save renames its parent.
 */
using System;
using System.Data;
using System.Drawing;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using CyvaLia;
using DevExpress.XtraEditors;
using DevExpress.XtraGrid;
using DevExpress.XtraGrid.Views.Grid;
using DevExpress.XtraTab;
using DevExpress.XtraTreeList;
using DevExpress.XtraTreeList.Nodes;
using DevExpress.XtraTreeList.Nodes.Operations;
using Ixvonex.Reports.BaseReportControl.Utility;

namespace SyraRix.Reports.MPTemplates.UserControls
{
    /// <summary>
    /// One template: its common settings with the presentations, and its goals (aims) with the
    /// KPI/SKU/equipment/questionnaire choice of the focused aim. Nothing is editable without write
    /// access; only approve access may change the approval.
    /// </summary>
    [System.ComponentModel.ToolboxItem(false)]
    public class TemplateDetailsControl : XtraUserControl
    {
        private XtraTabControl tabs;
        internal TextBox textName;
        internal ComboBox comboType;
        internal ComboBox comboLevel;
        internal ComboBox comboChannel;
        internal PropertyGrid propertyGrid;
        internal GridView documentView;
        private GridControl documentGrid;
        internal GridView aimView;
        private GridControl aimGrid;
        internal TextBox textAimName;
        internal ComboBox comboAimType;
        internal CheckBox checkAimUsed;
        internal TreeList aimTree;
        internal ComboBox comboEquipment;
        private Panel commonPanel;
        private Panel goalPanel;
        /// <summary>
        /// Holds the approval as last loaded. It is restored before a save when the user lacks
        /// approve access, which discards any change made in the property grid.
        /// </summary>
        private bool approvedLoaded;

        public TemplateDetailsControl(int templateId)
        {
            TemplateId = templateId;
            InitializeComponent();
        }

        public int TemplateId { get; private set; }

        public TemplateDetailsDTO Details { get; private set; }

        /// <summary> The aim being edited; Id -1 while it is new </summary>
        public DataTransferObjectAim Aim { get; private set; }

        public bool CanEdit
        {
            // Evaluated on every read from the shared access data, so AllerelUIControl.Bruc must
            // already be set.
            get { return TemplateListControl.CanEdit(AllerelUIControl.Bruc.ExternalData); }
        }

        public void LoadData()
        {
            // Cleared first so that a failed read falls back to a blank DTO below instead of
            // keeping the previous one. Id 0 always gives the blank one.
            Details = null;
            if (TemplateId > 0)
            {
                DataTable table = DataProvider.GetTemaplateDetails(TemplateId);
                if (table != null && table.Rows.Count > 0)
                {
                    Details = new TemplateDetailsDTO(table.Rows[0]);
                }
            }
            Details = Details ?? new TemplateDetailsDTO();
            approvedLoaded = Details.FIELD_COMMON_APPROVER;

            // Bind clears old bindings first because LoadData runs again after each save and
            // refresh with a new Details object, and WinForms rejects a second binding to the same
            // control property.
            Bind(textName, "Text", "FIELD_ACTION_NAME");
            Bind(comboType, "SelectedValue", "FIELD_ACTION_TYPE");
            Bind(comboLevel, "SelectedValue", "FIELD_ACTION_LEVEL");
            Bind(comboChannel, "SelectedValue", "FIELD_ACTION_CHANNEL");
            propertyGrid.SelectedObject = Details;

            documentGrid.DataSource = TemplateId > 0 ? DataProvider.GetDocumentList(TemplateId) : null;
            aimGrid.DataSource = TemplateId > 0 ? DataProvider.GetAimList(TemplateId) : null;
            // SetAim takes a null row as a new goal, which is what an empty or absent list gives.
            SetAim(aimView.GetDataRow(aimView.FocusedRowHandle));

            commonPanel.Enabled = CanEdit;
            // Goals are stored under the template's id, so a new template gets a usable goals tab
            // only after its first save.
            goalPanel.Enabled = CanEdit && TemplateId > 0;
            propertyGrid.Enabled = CanEdit;
        }

        private void Bind(Control control, string property, string field)
        {
            control.DataBindings.Clear();
            control.DataBindings.Add(property, Details, field, true, DataSourceUpdateMode.OnPropertyChanged);
        }

        #region Template

        /// <summary> Message telling what is missing, or null when the template may be saved </summary>
        internal string ValidateTemplate()
        {
            if (string.IsNullOrEmpty((Details.FIELD_ACTION_NAME ?? string.Empty).Trim()))
            {
                return "Не заполнено название шаблона";
            }
            if (Details.FIELD_ACTION_TYPE <= 0)
            {
                return "Не выбран тип активности";
            }
            return null;
        }

        /// <summary> Saves the template (inserted when new); false when nothing was saved </summary>
        internal bool SaveTemplate()
        {
            // The save button shows the ValidateTemplate message and then calls this method, so an
            // invalid template is reported once and simply not saved.
            if (!CanEdit || ValidateTemplate() != null)
            {
                return false;
            }
            if (!AllerelUIControl.Bruc.ExternalData.CheckAccessLevel(AccessLevelType.Approve))
            {
                Details.FIELD_COMMON_APPROVER = approvedLoaded;
            }
            // Example: a new template has TemplateId 0, so false asks for an insert. If 57 comes
            // back, the page adopts 57, takes the name as its caption, reloads from the database
            // and enables the goals tab.
            Details.FIELD_COMMON_TEMPLATE_ID = TemplateId;
            int id = DataProvider.SaveTemplate(Details, TemplateId > 0);
            if (id <= 0)
            {
                return false;
            }
            TemplateId = id;
            // Parent is the tab page that AllerelUIControl.AddPage made for this control.
            Parent.Text = Details.FIELD_ACTION_NAME;
            LoadData();
            AllerelUIControl.Bruc.TemplateList.LoadData();
            return true;
        }

        #endregion

        #region Presentations

        internal bool AddDocument(string fileName)
        {
            // Stores the file name without its folder and the whole file read into memory. The
            // list is reloaded only when the insert returns a positive id.
            return DataProvider.InsertDocument(TemplateId, Path.GetFileName(fileName), File.ReadAllBytes(fileName)) > 0 && Reload(documentGrid, DataProvider.GetDocumentList(TemplateId));
        }

        internal bool DeleteDocument(int docId)
        {
            // Any result of 0 or more counts as deleted.
            return DataProvider.DeleteDocument(docId) >= 0 && Reload(documentGrid, DataProvider.GetDocumentList(TemplateId));
        }

        /// <summary>
        /// Always returns true, so it can follow &amp;&amp; and make the reload depend on the
        /// database call before it.
        /// </summary>
        private static bool Reload(GridControl grid, DataTable table)
        {
            grid.DataSource = table;
            return true;
        }

        #endregion

        #region Aims

        /// <summary> Shows an aim of the list (null: a new one) in the editor with its choice tree </summary>
        internal void SetAim(DataRow row)
        {
            // A new goal defaults to the SKU type with an empty choice.
            Aim = new DataTransferObjectAim { State = AimRecordState.New, Type = (int)AimType.SKU };
            if (row != null)
            {
                Aim.Id = ConvertEx.ToInt(row["Aim_ID"]);
                Aim.Name = ConvertEx.ToString(row["Aim_Name"]);
                Aim.Type = ConvertEx.ToInt(row["AimType_Id"]);
                Aim.IsUsedInCalculations = ConvertEx.ToBool(row["isUseInCompleted"]);
                Aim.IsPeriodCalc = ConvertEx.ToBool(row["isPeriodCalcAim"]);
                Aim.State = AimRecordState.Normal;
            }
            textAimName.Text = Aim.Name;
            comboAimType.SelectedValue = Aim.Type;
            checkAimUsed.Checked = Aim.IsUsedInCalculations;
            // LoadAimChoice reads the type from comboAimType, so it must run after SelectedValue
            // is set above.
            LoadAimChoice();
        }

        /// <summary> Loads the tree (or equipment list) the aim's type chooses from, with the aim's choice marked </summary>
        internal void LoadAimChoice()
        {
            int type = ConvertEx.ToInt(comboAimType.SelectedValue);
            bool equipment = type == (int)AimType.IPTR;
            comboEquipment.Visible = equipment;
            aimTree.Visible = !equipment;
            if (equipment)
            {
                DataTable chosen = DataProvider.GetIPTRAim(Aim.Id);
                // The value is -1 when the goal has no equipment yet, which ValidateAim treats as
                // nothing chosen.
                comboEquipment.SelectedValue = chosen != null && chosen.Rows.Count > 0 ? chosen.Rows[0]["EquipmentClass_ID"] : -1;
                return;
            }
            DataTable tree;
            switch ((AimType)type)
            {
                case AimType.KPI: tree = DataProvider.GetKPITree(Aim.Id); break;
                case AimType.MustStock: tree = DataProvider.GetMustStockTree(Aim.Id); break;
                // Questionnaire trees also get the type id. SKU and any type not listed here fall
                // to the SKU tree.
                case AimType.Questionnaire: tree = DataProvider.GetQPQTree(Aim.Id, type); break;
                default: tree = DataProvider.GetSKUTree(Aim.Id); break;
            }
            // Columns are cleared so that those of the previous type's tree do not stay. Of the
            // new columns, only NAME is shown.
            aimTree.Columns.Clear();
            aimTree.DataSource = tree;
            foreach (var column in aimTree.Columns.Cast<DevExpress.XtraTreeList.Columns.TreeListColumn>())
            {
                column.Visible = column.FieldName == "NAME";
            }
            // Checks each node whose IS_SELECTED is true, so the tree opens with the goal's saved
            // choice.
            aimTree.Nodes.Accept(new TreeListOperationDelegate(n => n.Checked = ConvertEx.ToBool(n.GetValue("IS_SELECTED"))));
            aimTree.ExpandAll();
        }

        /// <summary> Ids of the checked tree items </summary>
        internal string[] CheckedIds
        {
            get
            {
                var ids = new System.Collections.Generic.List<string>();
                aimTree.Nodes.Accept(new TreeListOperationDelegate(n => { if (n.Checked) ids.Add(ConvertEx.ToString(n.GetValue("ID"))); }));
                return ids.ToArray();
            }
        }

        internal string ValidateAim()
        {
            if (string.IsNullOrEmpty(textAimName.Text.Trim()))
            {
                return "Не заполнено название цели";
            }
            // Equipment goals need an equipment id above 0, and all other types need at least one
            // checked node.
            if (ConvertEx.ToInt(comboAimType.SelectedValue) == (int)AimType.IPTR ? ConvertEx.ToInt(comboEquipment.SelectedValue) <= 0 : CheckedIds.Length == 0)
            {
                return "Не выбраны элементы цели";
            }
            return null;
        }

        /// <summary> Saves the aim in the editor and its choice; false when nothing was saved </summary>
        internal bool SaveAim()
        {
            if (!CanEdit || ValidateAim() != null)
            {
                return false;
            }
            // Works on a copy so that Aim keeps the loaded values for the Equals comparison. A
            // loaded goal becomes Updated only when the copy differs.
            var edited = new DataTransferObjectAim(Aim) { Name = textAimName.Text.Trim(), Type = ConvertEx.ToInt(comboAimType.SelectedValue), IsUsedInCalculations = checkAimUsed.Checked };
            if (Aim.State != AimRecordState.New)
            {
                edited.State = edited.Equals(Aim) ? AimRecordState.Normal : AimRecordState.Updated;
            }
            int aimId = DataProvider.UpdateAim(TemplateId, edited.Name, edited.Type, edited.IsUsedInCalculations, edited.IsPeriodCalc, edited.Id,
                                               edited.FactCalcPeriod, edited.FactCalcWay, edited.IsUseAimValue, edited.IsInReverseExecution, edited.IsAccPerfOfTargetVal);
            // A failed goal save returns before any choice is written.
            if (aimId <= 0)
            {
                return false;
            }
            // Example: checked nodes 12 and 15 give "12,15" and a table named row with one ID row
            // each. ConvertEx.ToSqlXmlAll turns that table into the XML the KPI and SKU saves
            // take.
            edited.SelectedIdList = string.Join(",", CheckedIds);
            var selected = new DataTable("row");
            selected.Columns.Add("ID");
            foreach (string id in CheckedIds)
            {
                selected.Rows.Add(id);
            }
            edited.SelectedXmlList = ConvertEx.ToSqlXmlAll(selected);
            int ret;
            switch ((AimType)edited.Type)
            {
                case AimType.IPTR: ret = DataProvider.UpdateIPTRAim(aimId, ConvertEx.ToInt(comboEquipment.SelectedValue)); break;
                case AimType.KPI: ret = DataProvider.UpdateKPIAim(aimId, edited.SelectedXmlList); break;
                // Questionnaire goals save only the first checked id, and ValidateAim has made
                // sure there is one.
                case AimType.Questionnaire: ret = DataProvider.UpdateQPQAim(aimId, edited.Type, CheckedIds[0]); break;
                default: ret = DataProvider.UpdateSKUAim(aimId, edited.SelectedXmlList); break;
            }
            // The list is reloaded and the goal refocused even when the choice save failed. The
            // return value reports only that save.
            aimGrid.DataSource = DataProvider.GetAimList(TemplateId);
            SelectAim(aimId);
            return ret >= 0;
        }

        internal void DeleteAim(int aimId)
        {
            DataProvider.DeleteAim(aimId);
            aimGrid.DataSource = DataProvider.GetAimList(TemplateId);
            // The focus stays on a row that is still there (the new last one when the last was deleted).
            aimView.FocusedRowHandle = Math.Min(aimView.FocusedRowHandle, aimView.RowCount - 1);
            SetAim(aimView.GetDataRow(aimView.FocusedRowHandle));
        }

        internal void SelectAim(int aimId)
        {
            // The loop runs through all rows, so the last match wins. With no match, the focus
            // stays where it was.
            for (int i = 0; i < aimView.RowCount; i++)
            {
                if (ConvertEx.ToInt(aimView.GetRowCellValue(i, "Aim_ID")) == aimId)
                {
                    aimView.FocusedRowHandle = i;
                }
            }
            SetAim(aimView.GetDataRow(aimView.FocusedRowHandle));
        }

        #endregion

        private void Warn(string message)
        {
            if (message != null)
            {
                // A null message means there is nothing to report, which lets the buttons pass a
                // Validate result straight in.
                XtraMessageBox.Show(message, Application.ProductName, MessageBoxButtons.OK, MessageBoxIcon.Warning);
            }
        }

        private bool Confirm(string message)
        {
            return XtraMessageBox.Show(message, Application.ProductName, MessageBoxButtons.YesNo, MessageBoxIcon.Question) == DialogResult.Yes;
        }

        private static ComboBox Combo(DataTable table, string value, string display)
        {
            return new ComboBox { Width = 160, DropDownStyle = ComboBoxStyle.DropDownList, DataSource = table, ValueMember = value, DisplayMember = display };
        }

        private static SimpleButton Button(string text, EventHandler click)
        {
            var button = new SimpleButton { Text = text, Width = 110 };
            button.Click += click;
            return button;
        }

        private static Label Caption(string text)
        {
            return new Label { Text = text, AutoSize = true, Margin = new Padding(6, 6, 2, 0) };
        }

        /// <summary>
        /// Builds the UI in code. Within each parent the control added last is docked first, so the
        /// top panels are added last to take the top edge and the Fill controls are added first to
        /// take what is left. The combo lists come from DataProvider once, when the control is
        /// built.
        /// </summary>
        private void InitializeComponent()
        {
            tabs = new XtraTabControl { Dock = DockStyle.Fill };
            var common = new XtraTabPage { Text = "Общие" };
            var goals = new XtraTabPage { Text = "Цели" };
            tabs.TabPages.Add(common);
            tabs.TabPages.Add(goals);

            textName = new TextBox { Width = 220 };
            comboType = Combo(DataProvider.ActionTypeList, "ActionType_ID", "ActionType_Name");
            comboLevel = Combo(DataProvider.ActionLevelList, "Level_ID", "Level_Name");
            comboChannel = Combo(DataProvider.ChannelList, "ChanelType_id", "ChanelType");
            commonPanel = new FlowLayoutPanel { Dock = DockStyle.Top, Height = 34 };
            commonPanel.Controls.AddRange(new Control[] { Caption("Название"), textName, Caption("Тип"), comboType, Caption("Уровень"), comboLevel,
                Caption("Канал"), comboChannel, Button("Сохранить", (s, e) => { Warn(ValidateTemplate()); SaveTemplate(); }) });
            propertyGrid = new PropertyGrid { Dock = DockStyle.Fill, ToolbarVisible = false, HelpVisible = false };
            documentGrid = new GridControl { Dock = DockStyle.Fill };
            documentView = new GridView(documentGrid);
            documentView.OptionsBehavior.Editable = false;
            documentGrid.MainView = documentView;
            var documentButtons = new FlowLayoutPanel { Dock = DockStyle.Top, Height = 34 };
            documentButtons.Controls.AddRange(new Control[] {
                Caption("Презентации"),
                Button("Добавить", (s, e) => { using (var dialog = new OpenFileDialog()) if (TemplateId > 0 && dialog.ShowDialog() == DialogResult.OK) AddDocument(dialog.FileName); }),
                Button("Сохранить как", (s, e) => {
                    DataRow row = documentView.GetDataRow(documentView.FocusedRowHandle);
                    if (row == null) return;
                    using (var dialog = new SaveFileDialog { FileName = ConvertEx.ToString(row["Presentation_FileName"]) })
                        if (dialog.ShowDialog() == DialogResult.OK) File.WriteAllBytes(dialog.FileName, DataProvider.GetDocument(ConvertEx.ToInt(row["Presentation_ID"])) ?? new byte[0]);
                }),
                Button("Удалить", (s, e) => {
                    DataRow row = documentView.GetDataRow(documentView.FocusedRowHandle);
                    if (row != null && CanEdit && Confirm("Удалить презентацию \"" + row["Presentation_FileName"] + "\"?")) DeleteDocument(ConvertEx.ToInt(row["Presentation_ID"]));
                }) });
            var documents = new Panel { Dock = DockStyle.Bottom, Height = 150 };
            documents.Controls.Add(documentGrid);
            documents.Controls.Add(documentButtons);
            common.Controls.Add(propertyGrid);
            common.Controls.Add(documents);
            common.Controls.Add(commonPanel);

            aimGrid = new GridControl { Dock = DockStyle.Left, Width = 420 };
            aimView = new GridView(aimGrid);
            aimView.OptionsBehavior.Editable = false;
            aimGrid.MainView = aimView;
            aimView.FocusedRowChanged += (s, e) => SetAim(aimView.GetDataRow(e.FocusedRowHandle));
            textAimName = new TextBox { Width = 200 };
            comboAimType = Combo(DataProvider.GoalTypesList, "AimType_ID", "AimType_Name");
            comboAimType.SelectionChangeCommitted += (s, e) => LoadAimChoice();
            checkAimUsed = new CheckBox { Text = "Учитывать в выполнении", AutoSize = true };
            comboEquipment = Combo(DataProvider.GetIPTRList(), "EquipmentClass_ID", "EquipmentClassName");
            comboEquipment.Dock = DockStyle.Top;
            aimTree = new TreeList { Dock = DockStyle.Fill, KeyFieldName = "ID", ParentFieldName = "PARENT_ID" };
            aimTree.OptionsView.ShowCheckBoxes = true;
            goalPanel = new FlowLayoutPanel { Dock = DockStyle.Top, Height = 64 };
            goalPanel.Controls.AddRange(new Control[] { Caption("Цель"), textAimName, Caption("Тип цели"), comboAimType, checkAimUsed,
                Button("Новая цель", (s, e) => SetAim(null)),
                Button("Сохранить цель", (s, e) => { Warn(ValidateAim()); SaveAim(); }),
                Button("Удалить цель", (s, e) => { if (Aim.Id > 0 && Confirm("Удалить цель \"" + Aim.Name + "\"?")) DeleteAim(Aim.Id); }) });
            var choice = new Panel { Dock = DockStyle.Fill };
            choice.Controls.Add(aimTree);
            choice.Controls.Add(comboEquipment);
            goals.Controls.Add(choice);
            goals.Controls.Add(aimGrid);
            goals.Controls.Add(goalPanel);

            Controls.Add(tabs);
            Size = new Size(1000, 600);
        }
    }
}
