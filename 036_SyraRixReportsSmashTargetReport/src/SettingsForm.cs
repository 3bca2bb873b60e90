/*
 * Modal dialog where the user picks a start and end period and ticks territory leaves in a tree
 * before a report is generated. The constructor fills both period pickers and the tree from
 * DataAccessProvider, then pre-ticks every leaf whose CAN_MODIFY value is true. Each tick runs one
 * handler that pushes the state down to child nodes, recomputes parent states and enables the
 * confirm button. On confirm, validated choices are copied into the public properties and the
 * dialog closes with OK. If the dialog is hidden without OK after an earlier OK, the controls are
 * reset to the last accepted choices.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Data;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;
using Ixvonex.Reports.BaseReportControl.Utility;
using SyraRix.Reports.SmashTargetReport.DataProvider;
using SyraRix.Reports.SmashTargetReport.Properties;
using SyraRix.Reports.SmashTargetReport.Utility;
using DevExpress.Utils;
using DevExpress.XtraEditors;
using DevExpress.XtraEditors.Controls;
using DevExpress.XtraTreeList.Columns;
using DevExpress.XtraTreeList.Nodes;
using DevExpress.XtraTreeList.Nodes.Operations;

namespace SyraRix.Reports.SmashTargetReport
{
    public class SettingsForm : DevExpress.XtraEditors.XtraForm
    {
        private IContainer components;
        private SimpleButton btnYes;
        private SimpleButton btnCancel;
        private ImageCollection imCollection;
        private LabelControl labelControl1;
        private LabelControl labelControl2;
        private LookUpEdit lookUpEditPeriodFrom;
        private LookUpEdit lookUpEditPeriodTo;
        private DevExpress.XtraTreeList.TreeList treeList;
        private TreeListColumn treeListData;
        private TreeListColumn treeListID;
        private TreeListColumn treeListModifyable;

        public SettingsForm()
        {
            // Controls must exist before LoadData binds data to them.
            InitializeComponent();
            LoadData();
        }

        /// <summary>
        /// Holds the Target_ID of a period, not a date; set only when confirm passes validation.
        /// </summary>
        public int PeriodEnd { get; private set; }
        public int PeriodStart { get; private set; }
        /// <summary>
        /// Null until the first successful confirm; SettingsForm_VisibleChanged uses null to skip
        /// restoring.
        /// </summary>
        public int[] SelectedIds { get; private set; }

        private void LoadData()
        {
            var periodsDataTable = DataAccessProvider.Periods;
            lookUpEditPeriodFrom.Properties.DataSource = periodsDataTable;
            lookUpEditPeriodTo.Properties.DataSource = periodsDataTable;
            // Prefers the first row flagged isCurrent = 1; with no such row both pickers fall back
            // to the first row, so the table is expected to hold at least one row.
            var currentMonthDates = periodsDataTable.AsEnumerable()
                .Where(d => d.Field<int>("isCurrent") == 1)
                .Select(d => d.Field<int>("Target_ID"))
                .ToArray();
            if (currentMonthDates.Length > 0)
            {
                lookUpEditPeriodFrom.EditValue = lookUpEditPeriodTo.EditValue = currentMonthDates[0];
            }
            else
            {
                lookUpEditPeriodFrom.EditValue =
                        lookUpEditPeriodTo.EditValue = periodsDataTable.Rows[0].Field<int>("Target_ID");
            }

            treeList.DataSource = DataAccessProvider.Territory;
            treeList.ExpandAll();
            // The handler is called by hand after each tick so parent states are recomputed as if
            // the user had ticked the leaf.
            treeList.NodesIterator.DoOperation(node =>
            {
                if (!node.HasChildren && node[treeListModifyable].ToBool())
                {
                    node.Checked = true;
                    treeList_AfterCheckNode(treeList, new DevExpress.XtraTreeList.NodeEventArgs(node));
                }
            });
            treeList.CollapseAll();
            // Nodes in this collection are roots at level 0, so the tree ends up with only the
            // root nodes expanded.
            foreach (TreeListNode topNode in treeList.Nodes)
                topNode.Expanded = topNode.Level == 0;

            btnYes.Enabled = GetSelectedIds().Count > 0;
        }

        private bool ValidateData()
        {
            var isValid = true;
            var message = String.Empty;

            // Compares the Target_start dates of the chosen rows rather than the ids.
            if (Convert.ToDateTime(lookUpEditPeriodFrom.GetColumnValue("Target_start")) >
                Convert.ToDateTime(lookUpEditPeriodTo.GetColumnValue("Target_start")))
            {
                // Each message resource is formatted with the message built so far and a newline
                // as arguments, so one box can report both problems.
                message = String.Format(
                        Resources.Settings_PeriodEnd_LessThan_PeriodStart, message, Environment.NewLine);
            }
            if (GetSelectedIds().Count == 0)
            {
                message = String.Format(
                        Resources.Settings_NothingSelectedInTree, message, Environment.NewLine);
            }

            if (!String.IsNullOrEmpty(message))
            {
                MessageBox.Show(message, Resources.Settings_ErrorBoxHeader, MessageBoxButtons.OK,
                        MessageBoxIcon.Error);
                isValid = false;
            }

            return isValid;
        }

        private void btnYes_Click(object sender, EventArgs e)
        {
            if (ValidateData())
            {
                PeriodEnd = (int)lookUpEditPeriodTo.EditValue;
                PeriodStart = (int)lookUpEditPeriodFrom.EditValue;
                SelectedIds = GetSelectedIds().ToArray();
                // Setting DialogResult closes a modal form; on failed validation the dialog stays
                // open.
                DialogResult = DialogResult.OK;
            }
        }

        /// <summary>
        /// Runs the operation over every node with the ID column and returns the list it gathers.
        /// </summary>
        private List<int> GetSelectedIds()
        {
            var o = new GetFinalCheckedLeafNodesOperation(treeListID);
            treeList.NodesIterator.DoOperation(o);
            return o.SelectedIds;
        }

        private void treeList_AfterCheckNode(object sender, DevExpress.XtraTreeList.NodeEventArgs e)
        {
            // A leaf that cannot be modified is unticked again, so it never counts as selected.
            if (!e.Node.HasChildren && e.Node.Checked && !e.Node[treeListModifyable].ToBool())
            {
                e.Node.Checked = false;
            }

            SetChildNodesStatus(e.Node);
            var topNode = e.Node.RootNode;
            // Example: a root with leaves A ticked and B unticked ends up unticked; once B is
            // ticked too, the root becomes ticked.
            topNode.Checked = SetNodesState(topNode);
            btnYes.Enabled = GetSelectedIds().Count > 0;
        }

        private void SetChildNodesStatus(TreeListNode node)
        {
            foreach (TreeListNode child in node.Nodes)
            {
                // Leaves whose CAN_MODIFY is false are skipped and keep their own state.
                if ((child.HasChildren) || child.GetValue(treeListModifyable).ToBool())
                {
                    child.Checked = node.Checked;
                    SetChildNodesStatus(child);
                }
            }
        }

        /// <summary>
        /// A node's state becomes true only when all of its children are ticked. Every inner node
        /// below it is rewritten along the way, and a leaf simply reports its own state.
        /// </summary>
        private static bool SetNodesState(TreeListNode topNode)
        {
            if (!topNode.HasChildren)
            {
                return topNode.Checked;
            }

            var result = true;

            foreach (TreeListNode child in topNode.Nodes)
            {
                child.Checked = SetNodesState(child);
                result = result && child.Checked;
            }
            return result;
        }

        private void SettingsForm_VisibleChanged(object sender, EventArgs e)
        {
            // Acts only when the form is hidden, a confirm has happened before and this closing
            // was not an OK.
            if (Visible || SelectedIds == null || DialogResult == DialogResult.OK) return;

            lookUpEditPeriodTo.EditValue = PeriodEnd;
            lookUpEditPeriodFrom.EditValue = PeriodStart;
            treeList.NodesIterator.DoOperation(node => node.Checked = false);
            // Re-ticks only the saved leaves and runs the handler for each, so parents and the
            // button match the restored selection; DATA_ID is cast to int here.
            treeList.NodesIterator.DoOperation(node =>
                                               {
                                                   if (!node.HasChildren &&
                                                       SelectedIds.Contains((int)node[treeListID]))
                                                   {
                                                       node.Checked = true;
                                                       treeList_AfterCheckNode(treeList,
                                                               new DevExpress.XtraTreeList.NodeEventArgs(node));
                                                   }
                                               });
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing && components != null)
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// The lookups display DateName and return Target_ID; the tree nests rows by PARENT_ID and
        /// shows only DATA. The hidden DATA_ID and CAN_MODIFY columns are still read by the
        /// handlers wired at the end.
        /// </summary>
        private void InitializeComponent()
        {
            components = new Container();
            var resources = new ComponentResourceManager(typeof(SettingsForm));
            btnYes = new SimpleButton();
            imCollection = new ImageCollection(components);
            btnCancel = new SimpleButton();
            labelControl1 = new LabelControl();
            labelControl2 = new LabelControl();
            lookUpEditPeriodFrom = new LookUpEdit();
            lookUpEditPeriodTo = new LookUpEdit();
            treeList = new DevExpress.XtraTreeList.TreeList();
            treeListData = new TreeListColumn();
            treeListID = new TreeListColumn();
            treeListModifyable = new TreeListColumn();
            ((ISupportInitialize)imCollection).BeginInit();
            ((ISupportInitialize)lookUpEditPeriodFrom.Properties).BeginInit();
            ((ISupportInitialize)lookUpEditPeriodTo.Properties).BeginInit();
            ((ISupportInitialize)treeList).BeginInit();
            SuspendLayout();

            btnYes.Anchor = AnchorStyles.Bottom | AnchorStyles.Right;
            btnYes.ImageIndex = 0;
            btnYes.ImageList = imCollection;
            btnYes.Location = new Point(71, 305);
            btnYes.Name = "btnYes";
            btnYes.Size = new Size(148, 23);
            btnYes.TabIndex = 1;
            btnYes.Text = "Сгенерировать отчет";
            btnYes.Click += btnYes_Click;

            imCollection.ImageStream = (ImageCollectionStreamer)resources.GetObject("imCollection.ImageStream");
            imCollection.Images.SetKeyName(0, "check_24.png");
            imCollection.Images.SetKeyName(1, "close_24.png");

            btnCancel.Anchor = AnchorStyles.Bottom | AnchorStyles.Right;
            btnCancel.DialogResult = DialogResult.Cancel;
            btnCancel.ImageIndex = 1;
            btnCancel.ImageList = imCollection;
            btnCancel.Location = new Point(225, 305);
            btnCancel.Name = "btnCancel";
            btnCancel.Size = new Size(72, 23);
            btnCancel.TabIndex = 2;
            btnCancel.Text = "Отмена";

            labelControl1.Appearance.Font = new Font("Tahoma", 8.25F, FontStyle.Bold);
            labelControl1.Appearance.Options.UseFont = true;
            labelControl1.Location = new Point(12, 15);
            labelControl1.Name = "labelControl1";
            labelControl1.Size = new Size(53, 13);
            labelControl1.TabIndex = 3;
            labelControl1.Text = "Период с";

            labelControl2.Appearance.Font = new Font("Tahoma", 8.25F, FontStyle.Bold);
            labelControl2.Appearance.Options.UseFont = true;
            labelControl2.Location = new Point(177, 15);
            labelControl2.Name = "labelControl2";
            labelControl2.Size = new Size(14, 13);
            labelControl2.TabIndex = 4;
            labelControl2.Text = "по";

            lookUpEditPeriodFrom.Location = new Point(71, 12);
            lookUpEditPeriodFrom.Name = "lookUpEditPeriodFrom";
            lookUpEditPeriodFrom.Properties.Buttons.AddRange(new[]
            {
                new EditorButton(ButtonPredefines.Combo)
            });
            lookUpEditPeriodFrom.Properties.Columns.AddRange(new[]
            {
                new LookUpColumnInfo("Target_ID", "Target_ID", 20, FormatType.None, "", false, HorzAlignment.Default),
                new LookUpColumnInfo("DateName", "DateName"),
                new LookUpColumnInfo("isCurrent", "isCurrent", 20, FormatType.None, "", false, HorzAlignment.Default)
            });
            lookUpEditPeriodFrom.Properties.DisplayMember = "DateName";
            lookUpEditPeriodFrom.Properties.DropDownRows = 12;
            lookUpEditPeriodFrom.Properties.NullText = "<Не задано>";
            lookUpEditPeriodFrom.Properties.PopupFormMinSize = new Size(100, 0);
            lookUpEditPeriodFrom.Properties.ShowFooter = false;
            lookUpEditPeriodFrom.Properties.ShowHeader = false;
            lookUpEditPeriodFrom.Properties.ValueMember = "Target_ID";
            lookUpEditPeriodFrom.Size = new Size(100, 20);
            lookUpEditPeriodFrom.TabIndex = 5;

            lookUpEditPeriodTo.Location = new Point(197, 12);
            lookUpEditPeriodTo.Name = "lookUpEditPeriodTo";
            lookUpEditPeriodTo.Properties.Buttons.AddRange(new[]
            {
                new EditorButton(ButtonPredefines.Combo)
            });
            lookUpEditPeriodTo.Properties.Columns.AddRange(new[]
            {
                new LookUpColumnInfo("Target_ID", "Target_ID", 20, FormatType.None, "", false, HorzAlignment.Default),
                new LookUpColumnInfo("DateName", "DateName"),
                new LookUpColumnInfo("isCurrent", "isCurrent", 20, FormatType.None, "", false, HorzAlignment.Default)
            });
            lookUpEditPeriodTo.Properties.DisplayMember = "DateName";
            lookUpEditPeriodTo.Properties.DropDownRows = 12;
            lookUpEditPeriodTo.Properties.NullText = "<Не задано>";
            lookUpEditPeriodTo.Properties.PopupFormMinSize = new Size(100, 0);
            lookUpEditPeriodTo.Properties.ShowFooter = false;
            lookUpEditPeriodTo.Properties.ShowHeader = false;
            lookUpEditPeriodTo.Properties.ValueMember = "Target_ID";
            lookUpEditPeriodTo.Size = new Size(100, 20);
            lookUpEditPeriodTo.TabIndex = 6;

            treeList.Anchor = AnchorStyles.Top | AnchorStyles.Bottom | AnchorStyles.Left | AnchorStyles.Right;
            treeList.Columns.AddRange(new[] { treeListData, treeListID, treeListModifyable });
            treeList.Location = new Point(12, 38);
            treeList.Name = "treeList";
            treeList.OptionsMenu.EnableColumnMenu = false;
            treeList.OptionsMenu.EnableFooterMenu = false;
            treeList.OptionsView.ShowCheckBoxes = true;
            treeList.OptionsView.ShowColumns = false;
            treeList.OptionsView.ShowIndicator = false;
            treeList.ParentFieldName = "PARENT_ID";
            treeList.Size = new Size(285, 261);
            treeList.TabIndex = 7;
            treeList.AfterCheckNode += treeList_AfterCheckNode;

            treeListData.Caption = "DATA";
            treeListData.FieldName = "DATA";
            treeListData.Name = "treeListData";
            treeListData.OptionsColumn.AllowEdit = false;
            treeListData.Visible = true;
            treeListData.VisibleIndex = 0;
            treeListData.Width = 91;

            treeListID.Caption = "DATA_ID";
            treeListID.FieldName = "DATA_ID";
            treeListID.Name = "treeListID";
            treeListID.OptionsColumn.AllowEdit = false;

            treeListModifyable.Caption = "treeListColumn1";
            treeListModifyable.FieldName = "CAN_MODIFY";
            treeListModifyable.Name = "treeListModifyable";

            AutoScaleDimensions = new SizeF(6F, 13F);
            AutoScaleMode = AutoScaleMode.Font;
            ClientSize = new Size(309, 340);
            Controls.Add(treeList);
            Controls.Add(lookUpEditPeriodTo);
            Controls.Add(lookUpEditPeriodFrom);
            Controls.Add(labelControl2);
            Controls.Add(labelControl1);
            Controls.Add(btnCancel);
            Controls.Add(btnYes);
            FormBorderStyle = FormBorderStyle.FixedDialog;
            Name = "SettingsForm";
            StartPosition = FormStartPosition.CenterScreen;
            Text = "Smash Target Report";
            VisibleChanged += SettingsForm_VisibleChanged;
            ((ISupportInitialize)imCollection).EndInit();
            ((ISupportInitialize)lookUpEditPeriodFrom.Properties).EndInit();
            ((ISupportInitialize)lookUpEditPeriodTo.Properties).EndInit();
            ((ISupportInitialize)treeList).EndInit();
            ResumeLayout(false);
            PerformLayout();
        }
    }
}
