/*
 * Hosts a report screen whose tabs are driven by a settings form taken from a shared static list,
 * with an optional ratings tab added alongside the regular sheet tabs. The constructor takes the
 * most recently added form, builds the tabs through UpdateTabs, builds a parameter header for the
 * ratings tab and fills a combo box used to jump between tabs. Confirming the settings dialog
 * rebuilds the tabs, adds or removes the ratings tab, refreshes its header and re-sorts the tabs
 * by title. Close and save helpers check each BaseTab's DataModified flag, and export of the
 * ratings tab combines the header grid with the page's nested controls.
 */
namespace CyvaLia
{
    using Ixvonex.Reports.BaseReportControl.Utility;
    using Ixvonex.Reports.DataAccess;
    using System;
    using System.Collections.Generic;
    using System.Data;
    using System.Data.SqlClient;
    using System.Linq;
    using System.Windows.Forms;

    using DevExpress.XtraEditors;
    using DevExpress.XtraGrid.Views.Grid;
    using DevExpress.XtraPrinting;
    using DevExpress.XtraPrintingLinks;
    using DevExpress.XtraTab;
    using DevExpress.XtraGrid;

    using Ixvonex.Reports.BaseReportControl;
    using Ixvonex.Reports.M3FSMReport;
    using Ixvonex.Reports.M3FSMReport.UserControls;

    public class AllerelUIControl : BaseReportUserControl
    {
        /// <summary>
        /// Static, so every instance shares it: the value is whatever the latest constructor or
        /// confirmed settings dialog returned from AddRatings.
        /// </summary>
        static bool use_Ratings;
        /// <summary>
        /// Created once per control; when the ratings page is rebuilt, this same report is moved
        /// into the new page rather than recreated.
        /// </summary>
        RatingsReport ratingsReport = new RatingsReport();
        
        XtraTabPage ratingsReportPage;

        /// <summary>
        /// Holds the most recently constructed instance, overwritten by each constructor.
        /// </summary>
        public static AllerelUIControl ReportControl;

        #region CONSTRUCTOR
        public AllerelUIControl(int reportId)
            : base(reportId)
        {
            InitializeComponent();
            // With no registered form nothing below runs: no tabs are built and setForm stays
            // null, so the settings handler later returns at once.
            if (getForm() != null)
            {
                setForm = getForm();
                setForm.setParent(Report);
                base.off_reports = true;

                use_Ratings = setForm.AddRatings();
                if (use_Ratings)
                {
                    // The page is created before UpdateTabs so that UpdateTabs can add it to the
                    // tab control and refresh the report.
                    ratingsReportPage = new XtraTabPage();
                    ratingsReportPage.Controls.Add(ratingsReport);
                    ratingsReportPage.Tag = ratingsReport;

                    ratingsReportPage.Text = Ixvonex.Reports.Resource.Ratings;
                    ratingsReportPage.Dock = DockStyle.Fill;
                    ratingsReport.Dock = DockStyle.Fill;
                }

                UpdateTabs();

                foreach (XtraTabPage tbp in this.tabManager.TabPages)
                {
                    BaseTab tb = tbp as BaseTab;
                    if (tb != null)
                    {
                        tb.IsNeedFitToPage = new BaseTab.GetBoolean(IsNeedFitTabToOnePage);
                    }
                    // Builds the parameter header on the ratings page, which also sets headerGrid
                    // for later export.
                    if (tbp.Equals(ratingsReportPage))
                        getRateHeader(ratingsReportPage);
                }

                customSettings();
            }
            // The handlers are attached even when no form was found.
            SettingsFormClick += new MenuClickHandler(AllerelUIControl_SettingsFormClick);
            MenuCloseClick += new MenuCloseClickHandler(AllerelUIControl_CloseClick);
            PrepareExport += new PrepareExportMenuClickHandler(AllerelUIControl_PrepareExport);
            ReportControl = this;
        }

        /// <summary>
        /// Returns a link only for the ratings page; any other page gets null.
        /// </summary>
        CompositeLink AllerelUIControl_PrepareExport(object sender, XtraTabPage selectedPage, ExportToType type)
        {
            CompositeLink result = null;
            if (selectedPage == this.ratingsReportPage)
            {
                result = new CompositeLink();

                List<IPrintable> sheets = new List<IPrintable>();
                sheets.Add(headerGrid);
                // Collects controls exactly two levels below each direct child of the page, after
                // the header grid, so the header prints first.
                foreach (Control control in selectedPage.Controls)
                {
                    foreach (Control innerControl in control.Controls)
                    {
                        foreach (Control grandInnerControl in innerControl.Controls)
                        {
                            sheets.Add(grandInnerControl as IPrintable);
                        }
                    }
                }

                result = Ixvonex.Reports.BaseReportControl.Utility.TabOperationHelper.PrepareCompositeLink(type, "", sheets, true);
            }
            return result;
        }

        #endregion
        #region PROPERTIES

        /// <summary>
        /// Shared by all instances; AddForm appends and getForm reads the last entry.
        /// </summary>
        public static List<M3FSMSettingsForm> Forms;

        private M3FSMSettingsForm setForm = null;

        private GridControl headerGrid;

        #endregion


        #region EVENT HANDLERS

        public static void AddForm(M3FSMSettingsForm form)
        {
            if (Forms == null)
                Forms = new List<M3FSMSettingsForm>();
            Forms.Add(form);
        }

        private void UpdateTabs()
        {
            // Rebuilds the sheet tabs from the form's parameter list, then gives each BaseTab the
            // fit-to-one-page callback.
            UpdateSheets(setForm.SheetParamsList);
            foreach (XtraTabPage tbp in this.tabManager.TabPages)
            {
                BaseTab tb = tbp as BaseTab;
                if (tb != null)
                {
                    tb.IsNeedFitToPage = new BaseTab.GetBoolean(IsNeedFitTabToOnePage);
                }
            }
            if (use_Ratings)
            {
                // The contains check keeps the ratings page from being added twice when this runs
                // again after the settings dialog.
                if (!this.TabControl.TabPages.Contains(ratingsReportPage))
                    this.TabControl.TabPages.Add(ratingsReportPage);
                ratingsReport.UpdateReport(setForm);
            }

        }

        /// <summary>
        /// Passed as the IsNeedFitToPage delegate of every BaseTab, so all tabs are fitted to one
        /// page.
        /// </summary>
        public bool IsNeedFitTabToOnePage()
        {
            return true;
        }
        /// <summary>
        /// Occures when Settings form is confirmed
        /// </summary>
        void AllerelUIControl_SettingsFormClick(object sender, XtraTabPage selectedPage)
        {
            if (setForm == null)
                return;
            if (setForm.ShowDialog() == DialogResult.OK)
            {
                // Any result other than OK leaves the tabs unchanged.
                use_Ratings = setForm.AddRatings();
                if (use_Ratings)
                {
                    // A new page is made only when the current one is not in the tab control, and
                    // the existing ratingsReport is placed in it.
                    if (!this.TabControl.TabPages.Contains(ratingsReportPage))
                    {
                        ratingsReportPage = new XtraTabPage();
                        ratingsReportPage.Controls.Add(ratingsReport);
                        ratingsReportPage.Tag = ratingsReport;
                    }

                    ratingsReportPage.Text = Ixvonex.Reports.Resource.Ratings;
                    ratingsReportPage.Dock = DockStyle.Fill;
                    ratingsReport.Dock = DockStyle.Fill;
                }
                else
                {
                    // Turning ratings off removes the page but keeps the report object for a later
                    // re-enable.
                    if (this.TabControl.TabPages.Contains(ratingsReportPage))
                        this.TabControl.TabPages.Remove(ratingsReportPage);
                }
                UpdateTabs();
                if (use_Ratings)
                    getRateHeader(ratingsReportPage);
                // Sorting runs last so the re-added ratings page is placed by its title along with
                // the rebuilt sheets.
                SortPages();
                
            }
        }


        public bool HasUnsavedData()
        {
            // True as soon as one BaseTab reports DataModified; pages of other types are ignored.
            foreach (XtraTabPage tp in this.tabManager.TabPages)
            {
                if (tp is BaseTab)
                {
                    BaseTab ot = tp as BaseTab;
                    if (ot.DataModified)
                        return true;
                }
            }
            return false;
        }

        public bool SaveUnsavedData()
        {
            bool res = true;
            // Every modified tab gets a save attempt even after one fails; the result is false if
            // any save failed.
            foreach (XtraTabPage tp in this.tabManager.TabPages)
            {
                if (tp is BaseTab)
                {
                    BaseTab ot = tp as BaseTab;
                    if (ot.DataModified)
                        if (!ot.SaveChanges())
                            res = false;
                }
            }
            return res;
        }

        /// <summary>
        /// Occures when Close button clicked
        /// </summary>
        private bool AllerelUIControl_CloseClick(object sender, XtraTabPage selectedPage)
        {
            if (selectedPage is BaseTab)
            {
                BaseTab bt = selectedPage as BaseTab;
                if (bt.DataModified)
                {
                    // Yes saves and then closes, or keeps the page open if the save fails; No closes
                    // without saving; Cancel keeps the page open.
                    DialogResult dr = MessageBox.Show(Ixvonex.Reports.Resource.SaveData, Ixvonex.Reports.Resource.DataNotSaved, MessageBoxButtons.YesNoCancel);
                    if (dr == DialogResult.Yes) // - Save data and close
                    {
                        if (bt.SaveChanges())
                        {
                            XtraMessageBox.Show(Ixvonex.Reports.Resource.DataSaved);
                        }
                        else
                            return false;
                    }
                    else if (dr == DialogResult.Cancel) // - Do not close
                        return false;
                }
            }
            // Pages that are not BaseTab, or have no changes, close without a prompt.
            return true;
        }

        #endregion // end of EVENT HANDLERS

        #region METHODS

        /// <returns>The last added form</returns>
        private M3FSMSettingsForm getForm()
        {
            // Null when no form was registered; otherwise the last one added.
            if (Forms != null && Forms.Count > 0)
            {
                return Forms[Forms.Count - 1];
            }
            return null;
        }

        protected override void OnControlRemoved(ControlEventArgs e)
        {
            // Removing any child control drops this control's form from the shared list, if the
            // list exists.
            if (Forms != null)
                Forms.Remove(setForm);
            base.OnControlRemoved(e);
        }

        /// <summary>
        /// Shows the tab selector and wires it up before filling it with the current tabs.
        /// </summary>
        void customSettings()
        {
            this.cmbTab.Visible = true;
            this.lblTab.Visible = true;
            this.cmbTab.SelectedIndexChanged += new EventHandler(SelectedIndexChanged);
            FillComboBox();
        }

        void FillComboBox()
        {
            this.cmbTab.Properties.Items.Clear();
            // Copies the pages into a list first, so the combo box order matches the tab order at
            // this moment.
            List<XtraTabPage> tabPages = new List<XtraTabPage>(this.tabManager.TabPages);
            foreach (XtraTabPage pg in tabPages)
            {
                // Each item stores its page in Id, which SelectedIndexChanged casts back to select
                // that tab.
                this.cmbTab.Properties.Items.Add(
                    new ComboBoxItem() 
                    { 
                        Id = pg,
                        Text = pg.Text.ToString()
                    });
            }
            // Only the text is set here; no selected index is assigned.
            if (this.cmbTab.Properties.Items.Count > 0)
                this.cmbTab.Text = ((ComboBoxItem)cmbTab.Properties.Items[0]).Text;
        }

        private void SelectedIndexChanged(object sender, EventArgs e)
        {
            // Switches the visible tab to the page stored with the chosen item.
            this.tabManager.SelectedTabPage = (XtraTabPage)((ComboBoxItem)cmbTab.SelectedItem).Id;
        }

        void SortPages()
        {
            XtraTabPage temp = new XtraTabPage();
            List<XtraTabPage> lst_ = new List<XtraTabPage>();
            foreach (XtraTabPage pg_ in this.tabManager.TabPages)
            {
                lst_.Add(pg_);
            }

            // Selection sort by tab title: for each i the scan keeps the smallest title from i
            // onward, taking the later page on ties, then moves it to i. For titles B, A, C: at
            // i=0 the scan picks A, giving A, B, C; the later passes change nothing.
            for (int i = 0; i < lst_.Count; i++)
            {
                temp = lst_[i];
                for (int j = i; j < lst_.Count; j++)
                {
                    // string.CompareTo is culture-sensitive, so title order follows the current
                    // culture.
                    if (temp.Text.CompareTo(lst_[j].Text) >= 0)
                    {
                        temp = lst_[j];
                    }
                }
                lst_.Remove(temp);
                lst_.Insert(i, temp);
            }
            lst_.ForEach(pg_ =>
            {
                // Each page is moved to its sorted index plus the same offset, applied in sorted
                // order.
                tabManager.TabPages.Move(150 + lst_.IndexOf(pg_), pg_);
            });
        }

        private Control getRateHeader(XtraTabPage pg)
        {
            // Receives the header's grid view from CreateSettingSection; only headerGrid is kept.
            GridView grid = null;
            SheetParamCollection param = new SheetParamCollection();
            param.MainHeader = Ixvonex.Reports.Resource.MainHeader;

            param.Add(new SheetParam()
            {
                DisplayParamName = Ixvonex.Reports.Resource.M3,
                DisplayValue = this.setForm.DsmName
            });


            param.Add(new SheetParam()
            {
                DisplayParamName = Ixvonex.Reports.Resource.ReportDay,
                DisplayValue = this.setForm.CurrentDate.ToShortDateString()
            });
            param.Add(new SheetParam()
            {
                DisplayParamName = Ixvonex.Reports.Resource.ReportMounth,
                DisplayValue = this.setForm.CurrentDate.ToString("MM yyyy")
            });
            param.Add(new SheetParam()
            {
                DisplayParamName = Ixvonex.Reports.Resource.WorkDays,
                DisplayValue = this.setForm.WorkDays
            });

            param.Add(new SheetParam()
            {
                DisplayParamName = Ixvonex.Reports.Resource.WorkDay,
                DisplayValue = this.setForm.WorkDay
            });

            param.Add(new SheetParam()
            {
                DisplayParamName = Ixvonex.Reports.Resource.ReportDate,
                DisplayValue = this.setForm.ReportDate.ToShortDateString()
            });
            // Fills this.headerGrid by reference, which PrepareExport later puts first in the
            // ratings export.
            TabOperationHelper.CreateSettingSection(pg, param, ref this.headerGrid, ref grid);
            return headerGrid;
        }
        #endregion // end of METHODS

        protected override void Dispose(bool disposing)
        {
            // Releases designer components only on an explicit dispose, not from the finalizer.
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region Component Designer generated code

        private System.ComponentModel.IContainer components;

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
