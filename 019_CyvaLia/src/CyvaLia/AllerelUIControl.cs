/*
 * Hosts a report whose sheets are rebuilt from the parameters chosen in a settings dialog. The
 * constructor creates the dialog and the action plan tab and hooks the settings-click event.
 * ReportInit and that event both show the dialog and, on OK, feed its ListSheetParams to the base
 * sheets and to the action plan tab. They then give the grids of the tab titled "Анализ" an editor
 * that exports cell values.
 */
using System.ComponentModel;
using System.Windows.Forms;
using Ixvonex.Reports.BaseReportControl;
using Ixvonex.Reports.IPTRA;

namespace CyvaLia
{
    /// <summary>
    /// Report launch control.
    /// </summary>
    public class AllerelUIControl: BaseReportUserControl
    {
        /// <summary>
        /// Created once and shown again on every request, so both entry points read ListSheetParams
        /// from the same instance.
        /// </summary>
        IPTRASettingsForm formSettings;
        ActionPlanTab customTabActionPlan;

        /// <summary>
        /// Initialize a new instance of <see cref="AllerelUIControl"/> class.
        /// </summary>
        /// <param name="reportId"></param>
        public AllerelUIControl(int reportId) : base(reportId)
        {
            InitializeComponent();

            formSettings = new IPTRASettingsForm(Report);
            customTabActionPlan = new ActionPlanTab(this, reportId);
            SettingsFormClick += AllerelUIControl_SettingsFormClick;
        }

        /// <summary>
        /// Returns 0 when the user confirms the dialog and the sheets were updated, and 1 on any
        /// other dialog result, with nothing updated.
        /// </summary>
        public int ReportInit()
        {
            if (this.formSettings.ShowDialog() == DialogResult.OK)
            {
                UpdateAllSheets();
                return 0;
            }
            else
                return 1;
        }

        void AllerelUIControl_SettingsFormClick(object sender, DevExpress.XtraTab.XtraTabPage selectedPage)
        {
            if (this.formSettings.ShowDialog() == DialogResult.OK)
            {
                UpdateAllSheets();
            }
        }

        private void UpdateAllSheets()
        {
            UpdateSheets(this.formSettings.ListSheetParams);
            this.customTabActionPlan.UpdateSheet(this.formSettings.ListSheetParams);
            // Runs last, so the editor is attached to the grids as the two updates above leave
            // them.
            SetExportOptionsForAnalisysTab();
        }

        private void SetExportOptionsForAnalisysTab()
        {
            // Tabs are matched by exact caption, and matching pages that are not BaseTab are
            // skipped.
            for (int i = 0; i < tabManager.TabPages.Count; i++)
            {
                if (tabManager.TabPages[i].Text != "Анализ")
                    continue;
                BaseTab tab = tabManager.TabPages[i] as BaseTab;
                if (tab == null)
                    continue;
                for (int j = 0; j < tab.Length; j++)
                {
                    var grid = tab.GetGrid(j);
                    // One editor is made per grid and registered in that grid's repository before
                    // columns use it. ExportMode.Value makes export write cell values rather than
                    // display text.
                    var editor = new DevExpress.XtraEditors.Repository.RepositoryItemTextEdit();
                    editor.BeginInit();
                    editor.ExportMode = DevExpress.XtraEditors.Repository.ExportMode.Value;
                    grid.GridControl.RepositoryItems.Add(editor);
                    editor.EndInit();

                    // The cast throws InvalidCastException if a grid's default view is not a
                    // GroupBandedView.
                    Ixvonex.Reports.ConfigXmlParser.GridExtension.GroupBandedView view =
                        (Ixvonex.Reports.ConfigXmlParser.GridExtension.GroupBandedView) grid.GridControl.DefaultView;

                    for (int k = 0; k < view.Columns.Count; k++)
                    {
                        var column = view.Columns[k];
                        // Hidden columns keep whatever editor they had.
                        if (column.Visible)
                        {
                            column.ColumnEdit = editor;
                        }
                    }
                }
            }
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region Component Designer generated code
        /// <summary>
        /// Required designer variable.
        /// </summary>
        private IContainer components = null;

        /// <summary>
        /// Required method for Designer support - do not modify
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
        }
        #endregion
    }
}
