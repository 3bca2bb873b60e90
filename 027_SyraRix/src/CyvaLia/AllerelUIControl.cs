namespace CyvaLia
{
    using System;
    using System.Collections.Generic;
    using System.ComponentModel;
    using System.Data;
    using System.Drawing;
    using System.Windows.Forms;
    using DevExpress.XtraEditors.Repository;
    using DevExpress.XtraGrid;
    using DevExpress.XtraGrid.Columns;
    using DevExpress.XtraGrid.Views.Base;
    using DevExpress.XtraGrid.Views.BandedGrid;
    using DevExpress.XtraGrid.Views.Grid;
    using DevExpress.XtraTab;
    using Ixvonex.Reports.BaseReportControl;
    using SyraRix.EVDATRA.KaTradeM1M2Daily;
    using SyraRix.EVDATRA.KaTradeM1M2Daily.Properties;

    /// <summary>
    /// Represents the report user control.
    /// </summary>
    public class AllerelUIControl : BaseReportUserControl
    {
        /// <summary>
        /// Report control instance.
        /// </summary>
        public static AllerelUIControl ReportControl;

        /// <summary>
        /// List of form instance.
        /// </summary>
        private static List<SettingsForm> forms;

        /// <summary>
        /// Days Report form.
        /// </summary>
        private SettingsForm setForm;

        /// <summary>
        /// IContainer instance.
        /// </summary>
        private IContainer components;

        /// <summary>
        /// This holds the views of the adjusted M1 daily tabs, keyed by sheet id, so that their
        /// handlers can be detached before a tab is adjusted again. Dictionary.Add throws on a
        /// duplicate id, so an entry must be removed before the same tab is adjusted a second time.
        /// </summary>
        private Dictionary<Guid, BandedGridView> m1DaViews = new Dictionary<Guid, BandedGridView>();

        /// <summary>
        /// Initializes a new instance of the AllerelUIControl class.
        /// </summary>
        /// <param name="reportId">
        /// Report identifier.
        /// </param>
        public AllerelUIControl(int reportId) : base(reportId)
        {
            this.InitializeComponent();

            PrintingMarginOffest = 60;
            Load += this.AllerelUIControl_Load;
            RefreshClick += this.AllerelUIControl_RefreshClick;
            SettingsFormClick += this.AllerelUIControl_SettingsFormClick;
            // The most recently constructed instance becomes the static ReportControl.
            ReportControl = this;
        }

        /// <summary>
        /// if IsNeedFitTabToOnePage return <b>true</b>, will try to fit each tab to one page.
        /// </summary>
        /// <returns>
        /// Returns true for all sheets.
        /// </returns>
        public bool IsNeedFitTabToOnePage()
        {
            return true;
        }

        /// <summary>
        /// Processes the event of removing control from main form.
        /// </summary>
        /// <param name="e">
        /// The e.
        /// </param>
        protected override void OnControlRemoved(ControlEventArgs e)
        {
            if (forms != null)
            {
                forms.Remove(setForm);
            }

            base.OnControlRemoved(e);
        }

        /// <summary>
        /// Adjusts the tab with M1 daily info.
        /// </summary>
        /// <param name="baseTabPage">Current tab page.</param>
        private void AdjustM1DailikTab(BaseTab baseTabPage)
        {
            if (baseTabPage.Length > 0)
            {
                BaseGridControl page = baseTabPage.GetGrid(0);
                // The grid is given a fixed height of 20 pixels per row plus 400. For example, 10
                // rows give 600. Setting the minimum and maximum to the same height stops the
                // layout from resizing it.
                int height = ((DataTable)(page.GridControl.DataSource)).Rows.Count * 20 + 400;
                page.Height = height;
                page.MinimumSize = new Size(0, height);
                page.MaximumSize = new Size(0, height);

                BandedGridView gridView = (BandedGridView)page.GridControl.DefaultView;
                // One memo editor is registered in the grid's repository and shared by the name
                // and delivery address columns, so long texts can wrap.
                var memoEdit = new RepositoryItemMemoEdit();
                memoEdit.BeginInit();
                page.GridControl.RepositoryItems.Add(memoEdit);
                memoEdit.EndInit();

                for (int i = 0; i < gridView.Columns.Count; i++)
                {
                    var column = gridView.Columns[i];

                    // Only visible columns get the memo editor.
                    if (column.Visible)
                    {
                        if (column.FieldName.Equals("OLName") || 
                            column.FieldName.Equals("OLDeliveryAddress"))
                        {
                            column.ColumnEdit = memoEdit;
                        }
                    }
                }

                gridView.AppearancePrint.Lines.BackColor = Color.Black;
                gridView.AppearancePrint.Lines.BackColor2 = Color.Black;

                gridView.Appearance.HorzLine.BackColor = Color.Black;
                gridView.Appearance.HorzLine.BackColor2 = Color.Black;
                gridView.Appearance.VertLine.BackColor = Color.Black;
                gridView.Appearance.VertLine.BackColor2 = Color.Black;

                // These handlers are attached on every adjustment. The refresh handler detaches
                // them first so that they do not fire twice.
                gridView.CustomColumnDisplayText += this.DailikPage_CustomColumnDisplayText;
                gridView.RowCellStyle += this.DailikPage_RowCellStyle;

                // The view is recorded so that a later refresh can find it and detach its
                // handlers.
                this.m1DaViews.Add(baseTabPage.SheetStructure.Id, gridView);

                baseTabPage.Refresh();
            }
        }

        /// <summary>
        /// Adds AutoScroll if necessary
        /// </summary>
        /// <param name="baseTabPage">Current TabPage</param>     
        private void AdjustTabForScrolls(BaseTab baseTabPage)
        {
            int maxWidth = 0;

            // The widest total of visible column widths is taken across the grids that do not
            // auto-size their columns. Grids with auto width are ignored.
            for (int j = 0; j < baseTabPage.Length; j++)
            {
                GridView gv = (GridView)baseTabPage.GetGrid(j).GridControl.DefaultView;

                if (!gv.OptionsView.ColumnAutoWidth)
                {
                    int sum = 0;
                    foreach (GridColumn column in gv.VisibleColumns)
                    {
                        sum += column.Width;
                    }

                    if (sum > maxWidth)
                    {
                        maxWidth = sum;
                    }
                }
            }

            if (maxWidth > 0)
            {
                baseTabPage.AutoScroll = true;
                // Four pixels are added to the widest total. For example, columns of 300 and 500
                // give a minimum scroll width of 804.
                baseTabPage.AutoScrollMinSize = new Size(maxWidth + 4, 0);
            }
        }

        /// <summary>
        /// Setups tab for combobox.
        /// </summary>
        private void CustomSettings()
        {
            this.cmbTab.Visible = true;
            this.lblTab.Visible = true;
            this.cmbTab.SelectedIndexChanged += this.SelectedIndexChanged;
            this.FillComboBox();
        }

        /// <summary>
        /// Fills combobox with tabs.
        /// </summary>
        private void FillComboBox()
        {
            this.cmbTab.Properties.Items.Clear();
            var xtraTabPageList = new List<XtraTabPage>(this.tabManager.TabPages);

            foreach (var page in xtraTabPageList)
            {
                this.cmbTab.Properties.Items.Add(new ComboBoxItem { Id = page, Text = page.Text });
            }

            try
            {
                // The first tab is preselected. When there are no tabs, indexing throws and the
                // exception is swallowed below.
                this.cmbTab.Text = ((ComboBoxItem)this.cmbTab.Properties.Items[0]).Text;
            }
            catch (IndexOutOfRangeException)
            {
                // there is no pages, do nothing
            }
            catch (ArgumentOutOfRangeException)
            {
                // there is no pages, do nothing
            }
        }

        /// <summary>
        /// Gets form instance.
        /// </summary>
        /// <returns>Form.</returns>
        private SettingsForm GetForm()
        {
            if (forms != null && forms.Count > 0)
            {
                // The most recently added form is the one used.
                return forms[forms.Count - 1];
            }

            return null;
        }

        /// <summary>
        /// Popolate additional pages.
        /// </summary>
        private void PopulateAdditionalPages()
        {
            for (int i = 0; i < this.tabManager.TabPages.Count; i++)
            {
                if (!(this.tabManager.TabPages[i] is BaseTab))
                {
                    continue;
                }

                BaseTab tab = (BaseTab)this.tabManager.TabPages[i];

                // Only tabs whose sheet id appears in the form's M1 daily tab list get the daily
                // formatting.
                if (this.setForm.M1DaTabs.IndexOf(tab.SheetStructure.Id) > -1)
                {
                    this.AdjustM1DailikTab(tab);
                }

                this.AdjustTabForScrolls(tab);

                tab.IsNeedFitToPage = this.IsNeedFitTabToOnePage;
                tab.AlwaysScrollActiveControlIntoView = false;
            }
        }

        /// <summary>
        /// The dailik page_ custom column display text.
        /// </summary>
        /// <param name="sender">The sender.</param>
        /// <param name="e">The e.</param>
        private void DailikPage_CustomColumnDisplayText(
            object sender, 
            CustomColumnDisplayTextEventArgs e)
        {
            // A color column is one whose caption parses as an integer. Its text is blanked so
            // that only the cell background carries the value.
            if (!IsColorColumn(e.Column))
            {
                return;
            }

            e.DisplayText = string.Empty;
        }

        /// <summary>
        /// The dailik page_ row cell style.
        /// </summary>
        /// <param name="sender">The sender.</param>
        /// <param name="e">The e.</param>
        private void DailikPage_RowCellStyle(
            object sender, 
            RowCellStyleEventArgs e)
        {
            if (!IsColorColumn(e.Column))
            {
                return;
            }

            var gridView = (BandedGridView)sender;
            GridControl grid = gridView.GridControl;
            var dataTable = (DataTable)grid.DataSource;
            // The row handle is mapped to the data source index so the right row is read when the
            // view is sorted or filtered.
            DataRow dataRow = dataTable.Rows[gridView.GetDataSourceRowIndex(e.RowHandle)];

            // A null value keeps the default appearance.
            if (dataTable.Columns.Contains(e.Column.FieldName) && dataRow.IsNull(e.Column.FieldName))
            {
                return;
            }

            // Field<int> requires the column to hold integers. A zero value paints the cell
            // Gainsboro.
            if (dataTable.Columns.Contains(e.Column.FieldName) && dataRow.Field<int>(e.Column.FieldName) == 0)
            {
                e.Appearance.BackColor = Color.Gainsboro;
                e.Appearance.BackColor2 = Color.Gainsboro;
            }
        }

        /// <summary>
        /// The selected index changed.
        /// </summary>
        /// <param name="sender">The sender.</param>
        /// <param name="e">The e.</param>
        private void SelectedIndexChanged(object sender, EventArgs e)
        {
            // Choosing the "All" entry leaves the current tab as it is.
            if (!this.cmbTab.Text.Equals(Resources.All))
            {
                this.tabManager.SelectedTabPage =
                    (XtraTabPage)((ComboBoxItem)this.cmbTab.SelectedItem).Id;
            }
        }

        /// <summary>
        /// The allerel_ load.
        /// </summary>
        /// <param name="sender">The sender.</param>
        /// <param name="e">The e.</param>
        private void AllerelUIControl_Load(object sender, EventArgs e)
        {
            // Without a registered form, the control loads with no sheets and no tab combobox.
            if (GetForm() != null)
            {
                this.setForm = GetForm();
                this.setForm.SetParent(this);
                this.off_reports = true; // this mean that report hasn't data in Off_Reports
                this.UpdateSheets(this.setForm.SheetParamsList);
                this.PopulateAdditionalPages();
                this.CustomSettings();
            }
        }

        /// <summary>
        /// The allerel_ refresh click.
        /// </summary>
        /// <param name="sender">The sender.</param>
        /// <param name="selectedpage">The selectedpage.</param>
        private void AllerelUIControl_RefreshClick(object sender, XtraTabPage selectedpage)
        {
            BaseTab baseTabPage = selectedpage as BaseTab;

            if (baseTabPage == null)
            {
                return;
            }

            // On refresh, the old handlers are detached and the entry is removed before the tab is
            // adjusted again, because the adjustment subscribes the handlers and adds the entry
            // anew.
            if (this.m1DaViews.ContainsKey(baseTabPage.SheetStructure.Id))
            {
                this.m1DaViews[baseTabPage.SheetStructure.Id].CustomColumnDisplayText -= this.DailikPage_CustomColumnDisplayText;
                this.m1DaViews[baseTabPage.SheetStructure.Id].RowCellStyle -= this.DailikPage_RowCellStyle;
                this.m1DaViews.Remove(baseTabPage.SheetStructure.Id);
                this.AdjustM1DailikTab(baseTabPage);
            }

            // The scroll size is recomputed for every refreshed tab, whether or not it is an M1
            // daily tab.
            this.AdjustTabForScrolls(baseTabPage);
            baseTabPage.IsNeedFitToPage = this.IsNeedFitTabToOnePage;
        }

        /// <summary>
        /// The allerel_ settings form click.
        /// </summary>
        /// <param name="sender">The sender.</param>
        /// <param name="selectedPage">The selected page.</param>
        private void AllerelUIControl_SettingsFormClick(object sender, XtraTabPage selectedPage)
        {
            bool result = this.setForm != null;

            if (result)
            {
                // UpdateSheets rebuilds the tabs, so the stored views are cleared before the tabs
                // are repopulated.
                if (this.setForm.ShowDialog() == DialogResult.OK)
                {
                    // cleanup our RefreshClick's state-variable
                    this.m1DaViews.Clear();

                    this.UpdateSheets(this.setForm.SheetParamsList);
                    this.PopulateAdditionalPages();
                    this.FillComboBox();
                }
            }
        }

        /// <summary>
        /// Adds the form.
        /// </summary>
        /// <param name="form">The form.</param>
        public static void AddForm(SettingsForm form)
        {
            // The shared list is created lazily on the first registration.
            if (forms == null)
            {
                forms = new List<SettingsForm>();
            }

            forms.Add(form);
        }

        /// <summary>
        /// Checks if the specified grid columns is a column with colors.
        /// </summary>
        /// <param name="column">Column.</param>
        /// <returns>The value, which indicates whether the specified column is a color column.</returns>
        private static bool IsColorColumn(GridColumn column)
        {
            int isColorColumn;
            return int.TryParse(column.Caption, out isColorColumn);
        }

        /// <summary>
        /// The dispose.
        /// </summary>
        /// <param name="disposing">The disposing.</param>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (this.components != null))
            {
                this.components.Dispose();
            }

            base.Dispose(disposing);
        }

        /// <summary>
        /// The initialize component.
        /// </summary>
        [System.Diagnostics.CodeAnalysis.SuppressMessage(
            "StyleCop.CSharp.DocumentationRules", 
            "SA1648:InheritDocMustBeUsedWithInheritingDocumentation", 
            Justification = "The code is generated in the program code.")]
        private void InitializeComponent()
        {
            this.components = new Container();
            this.AutoScaleMode = AutoScaleMode.Font;
        }
    }
}
