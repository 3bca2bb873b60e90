/*
 * Hosts an Allerel report inside the base report control and adds up to four editable plan tabs
 * (products, networks, personnel, parameter settings) when the current settings form asks for plan
 * input. The constructor takes the most recently registered settings form from the static Forms
 * list, so AddForm has to be called before an instance is created. Settings changes go through the
 * settings dialog: PreparePlanTabs creates any missing plan pages, UpdateTabs adds or removes them
 * and reloads their data, and SortPages reorders the report pages. Save, close and unsaved-data
 * checks cover both the plan controls and every BaseTab page.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;

using DevExpress.XtraGrid;
using DevExpress.XtraTab;
using Ixvonex.Reports.BaseReportControl;
using Ixvonex.Reports.BaseReportControl.Utility;
using DevExpress.XtraPrintingLinks;

using SyraRix.Reports.M3KaTrade;
using SyraRix.Reports.M3KaTrade.UserControls;

namespace CyvaLia
{
    /// <summary>
    /// UI Allerel отчета
    /// </summary>
    public class AllerelUIControl : BaseReportUserControl
    {
        /// <summary>
        /// Passes -1 as the report id to the base control.
        /// </summary>
        public AllerelUIControl()
            : this(-1)
        {
        }

        /// <summary>
        /// Plan pages stay null until PreparePlanTabs runs with plan input enabled, while their
        /// controls are created once here and reused across settings changes.
        /// </summary>
        private XtraTabPage _skuPage;
        private readonly SKUPlanTree _skuPlanControl = new SKUPlanTree();

        private XtraTabPage _indicatorsPage;
        private readonly IndicatorsPlanTree _indicatorsPlanControl = new IndicatorsPlanTree();

        private XtraTabPage _networkPage;
        private readonly NetworkPlanTree _networkPlanControl = new NetworkPlanTree();

        private XtraTabPage _paramPage;
        private ParamConfiguration _paramConfig = new ParamConfiguration();

        /// <summary>
        /// If no settings form has been registered, the tab and header setup is skipped, but the
        /// save, close and settings handlers are still attached and ReportControl still points to
        /// this instance.
        /// </summary>
        public AllerelUIControl(int reportId)
            : base(reportId)
        {
            InitializeComponent();

            if (getForm() != null)
            {
                // The form is taken from the end of the static list and kept for this instance, so
                // a form registered later does not replace it.
                setForm = getForm();
                setForm.SetParent(this);

                base.off_reports = true;

                // Pages have to exist before UpdateTabs, which adds them to TabControl and loads
                // their data.
                PreparePlanTabs();

                MenuButtonsRendering += AllerelUIControl_MenuButtonsRendering;

                UpdateTabs();

                // Each BaseTab gets the fit-to-page callback, and each plan page that made it into
                // tabManager gets a header naming the DSM and the report period.
                foreach (XtraTabPage page in tabManager.TabPages)
                {
                    BaseTab baseTab = page as BaseTab;
                    if (baseTab != null)
                    {
                        baseTab.IsNeedFitToPage = IsNeedFitTabToOnePage;
                    }

                    if (page.Equals(_skuPage))
                    {
                        AddPlanHeader(_skuPage, Resource.MainHeader_SKUPlan);
                    }
                    if (page.Equals(_indicatorsPage))
                    {
                        AddPlanHeader(_indicatorsPage, Resource.MainHeader_IndicatorsPlan);
                    }
                    if (page.Equals(_networkPage))
                    {
                        AddPlanHeader(_networkPage, Resource.MainHeader_NetworkPlan);
                    }


                }

                // Runs last so the tab combo box lists every page added above.
                CustomSettings();
            }
            SettingsFormClick += AllerelUIControl_SettingsFormClick;
            MenuCloseClick += AllerelUIControl_CloseClick;
            SaveClick += AllerelUIControl_SaveClick;

            ReportControl = this;
        }

        /// <summary>
        /// Builds a three-row header: the DSM name, the report month as a full month name and
        /// four-digit year in the current culture, and the short date. The grid and view that
        /// CreateSettingSection returns through ref are not used afterwards.
        /// </summary>
        private void AddPlanHeader(XtraTabPage page, string caption)
        {
            GridControl gridControl = null;
            DevExpress.XtraGrid.Views.Grid.GridView baseView = null;

            SheetParamCollection listParams = new SheetParamCollection();

            listParams.MainHeader = caption;

            listParams.Add(new SheetParam { DisplayParamName = Resource.M3, DisplayValue = setForm.DsmName });
            listParams.Add(new SheetParam { DisplayParamName = Resource.ReportMonth, DisplayValue = setForm.ReportDate.ToString("MMMM yyyy") } );
            listParams.Add(new SheetParam { DisplayParamName = Resource.ReportDate, DisplayValue = setForm.ReportDate.ToShortDateString() });

            TabOperationHelper.CreateSettingSection(page, listParams, ref gridControl, ref baseView);
        }

        /// <summary>
        /// Saves only the plan and parameter controls that report changes. The saved message
        /// appears even when nothing was changed.
        /// </summary>
        void AllerelUIControl_SaveClick(object sender, XtraTabPage selectedpage)
        {
            if(_skuPlanControl.IsChanged)
            {
                _skuPlanControl.SaveChanges();
            }

            if(_indicatorsPlanControl.IsChanged)
            {
                _indicatorsPlanControl.SaveChanges();
            }

            if(_networkPlanControl.IsChanged)
            {
                _networkPlanControl.SaveChanges();
            }

            if (_paramConfig.IsChanged)
            {
                _paramConfig.SaveChanges();
            }

            DevExpress.XtraEditors.XtraMessageBox.Show(Resource.DataSaved);
        }

        void AllerelUIControl_MenuButtonsRendering(object sender, MenuButtonsRenderingEventArgs eventArgs)
        {
            eventArgs.ShowSaveBtn = true;
        }

        /// <summary>
        /// Does nothing without plan input. Because CreatePlanTab keeps existing pages, calling
        /// this again after each settings dialog creates no duplicate pages.
        /// </summary>
        private void PreparePlanTabs()
        {
            if (!setForm.IsPlanInput)
            {
                return;
            }

            _skuPage = CreatePlanTab(_skuPage, _skuPlanControl, "Продукция");
            _networkPage = CreatePlanTab(_networkPage, _networkPlanControl, "Сети");
            _indicatorsPage = CreatePlanTab(_indicatorsPage, _indicatorsPlanControl, "Персонал");
            _paramPage = CreatePlanTab(_paramPage, _paramConfig, "Настройка Параметров");
        }

        /// <summary>
        /// A non-null page is returned unchanged, with no new control added and its caption kept. A
        /// new page stores its control in Tag, and both fill the tab area.
        /// </summary>
        private static XtraTabPage CreatePlanTab(XtraTabPage page, UserControl userControl, string caption)
        {
            if (page == null)
            {
                page = new XtraTabPage();
                page.Controls.Add(userControl);
                page.Tag = userControl;
                page.Text = caption;
                page.Dock = DockStyle.Fill;
                userControl.Dock = DockStyle.Fill;
            }

            return page;
        }

        DevExpress.XtraPrintingLinks.CompositeLink AllerelUIControl_PrepareExport(object sender, XtraTabPage selectedPage, ExportToType type)
        {
            DevExpress.XtraPrintingLinks.CompositeLink link = null;

            return link;
        }

        /// <summary>
        /// Creates the shared list on first use. Forms are appended, and getForm reads only the
        /// last one.
        /// </summary>
        public static void AddForm(M3KaTradeSettingsForm form)
        {
            if (Forms == null)
            {
                Forms = new List<M3KaTradeSettingsForm>();
            }
            Forms.Add(form);
        }

        /// <summary>
        /// With plan input on, each plan page is added to TabControl only if it is missing, in the
        /// order products, networks, personnel, parameters. Each control then reloads for the DSM
        /// and the date part of the report date. With plan input off, any pages that are present
        /// are removed; their controls keep their data.
        /// </summary>
        private void UpdateTabs()
        {
            // Rebuilds the report sheets from the form first, so the fit-to-page callback is
            // reapplied to the pages that result.
            base.UpdateSheets(setForm.SheetParamsList);

            foreach (XtraTabPage page in tabManager.TabPages)
            {
                BaseTab baseTab = page as BaseTab;
                if (baseTab != null)
                {
                    baseTab.IsNeedFitToPage = IsNeedFitTabToOnePage;
                }
            }

            if (setForm.IsPlanInput)
            {
                if (!TabControl.TabPages.Contains(_skuPage))
                {
                    TabControl.TabPages.Add(_skuPage);
                }

                _skuPlanControl.LoadData(setForm.DsmId, setForm.ReportDate.Date);

                if (!TabControl.TabPages.Contains(_networkPage))
                {
                    TabControl.TabPages.Add(_networkPage);
                }

                _networkPlanControl.LoadData(setForm.DsmId, setForm.ReportDate.Date);

                if (!TabControl.TabPages.Contains(_indicatorsPage))
                {
                    TabControl.TabPages.Add(_indicatorsPage);
                }

                _indicatorsPlanControl.LoadData(setForm.DsmId, setForm.ReportDate.Date);

                if (!TabControl.TabPages.Contains(_paramPage))
                {
                    TabControl.TabPages.Add(_paramPage);
                }

                _paramConfig.LoadData(setForm.DsmId, setForm.ReportDate.Date);
            }
            else
            {
                if (TabControl.TabPages.Contains(_skuPage))
                {
                    TabControl.TabPages.Remove(_skuPage);
                }
                if (TabControl.TabPages.Contains(_indicatorsPage))
                {
                    TabControl.TabPages.Remove(_indicatorsPage);
                }
                if (TabControl.TabPages.Contains(_networkPage))
                {
                    TabControl.TabPages.Remove(_networkPage);
                }
                if (TabControl.TabPages.Contains(_paramPage))
                {
                    TabControl.TabPages.Remove(_paramPage);
                }
            }
        }

        /// <summary>
        /// Passed as a delegate to every BaseTab. Because it returns true, each tab is fitted to
        /// one page.
        /// </summary>
        public bool IsNeedFitTabToOnePage()
        {
            return true;
        }

        /// <summary>
        /// Runs only when a form exists and the dialog returns OK. Cancelling leaves the tabs as
        /// they were.
        /// </summary>
        void AllerelUIControl_SettingsFormClick(object sender, XtraTabPage selectedPage)
        {
            if (setForm != null && setForm.ShowDialog() == DialogResult.OK)
            {
                PreparePlanTabs();
                UpdateTabs();
                SortPages();
            }
        }

        /// <summary>
        /// Проверка наличия несохраненных данных
        /// </summary>
        public bool HasUnsavedData()
        {
            // Plan and parameter controls are checked before any report tab, and the first change
            // found returns true.
            if (_skuPlanControl.IsChanged || _indicatorsPlanControl.IsChanged || _networkPlanControl.IsChanged || _paramConfig.IsChanged) return true;
            foreach (XtraTabPage page in tabManager.TabPages)
            {
                if (page is BaseTab)
                {
                    BaseTab baseTab = page as BaseTab;
                    if (baseTab.DataModified) return true;
                }
            }
            return false;
        }

        /// <summary>
        /// Попытка сохранить изменения
        /// </summary>
        public bool SaveUnsavedData()
        {
            // Only BaseTab saves affect the result. The four plan and parameter saves run first,
            // and their results are not checked.
            bool result = true;
            if (_skuPlanControl.IsChanged) _skuPlanControl.SaveChanges();
            if (_indicatorsPlanControl.IsChanged) _indicatorsPlanControl.SaveChanges();
            if (_networkPlanControl.IsChanged) _networkPlanControl.SaveChanges();
            if (_paramConfig.IsChanged) _paramConfig.SaveChanges();
            foreach (XtraTabPage page in tabManager.TabPages)
            {
                if (page is BaseTab)
                {
                    BaseTab baseTab = page as BaseTab;
                    if (baseTab.DataModified && !baseTab.SaveChanges()) result = false;
                }
            }
            return result;
        }

        /// <summary>
        /// Returning true lets the report close and false keeps it open. Only the selected page is
        /// checked, and only when it is a BaseTab. No closes without saving, and Cancel keeps the
        /// report open.
        /// </summary>
        private bool AllerelUIControl_CloseClick(object sender, XtraTabPage selectedPage)
        {
            if (selectedPage is BaseTab)
            {
                BaseTab baseTab = selectedPage as BaseTab;

                if (baseTab.DataModified)
                {
                    DialogResult result = MessageBox.Show(Resource.SaveData, Resource.DataNotSaved, MessageBoxButtons.YesNoCancel);

                    if (result == DialogResult.Yes)
                    {
                        // If the save fails the report stays open.
                        if (baseTab.SaveChanges())
                        {
                            DevExpress.XtraEditors.XtraMessageBox.Show(Resource.DataSaved);
                        }
                        else
                            return false;
                    }
                    else if (result == DialogResult.Cancel)
                    {
                        return false;
                    }
                }
            }

            return true;
        }

        /// <summary>
        /// Returns the most recently added form, or null when the list is missing or empty.
        /// </summary>
        private M3KaTradeSettingsForm getForm()
        {
            if (Forms != null && Forms.Count > 0)
            {
                return Forms[Forms.Count - 1];
            }
            return null;
        }

        /// <summary>
        /// Removes this instance's form from the shared list whenever a child control is removed,
        /// then continues with the base handling.
        /// </summary>
        protected override void OnControlRemoved(ControlEventArgs e)
        {
            if (Forms != null)
            {
                Forms.Remove(setForm);
            }
            base.OnControlRemoved(e);
        }

        /// <summary>
        /// Static, so it points to the last constructed instance. Forms is shared by every
        /// instance.
        /// </summary>
        public static AllerelUIControl ReportControl;
        public static List<M3KaTradeSettingsForm> Forms;
        M3KaTradeSettingsForm setForm;

        /// <summary>
        /// Shows the tab selector and fills it once. Pages added later by UpdateTabs are not added
        /// to the combo box.
        /// </summary>
        private void CustomSettings()
        {
            cmbTab.Visible = true;
            lblTab.Visible = true;

            cmbTab.SelectedIndexChanged += SelectedIndexChanged;

            FillComboBox();
        }

        private void FillComboBox()
        {
            cmbTab.Properties.Items.Clear();

            // Copies the page collection to a list first, then adds one item per page, with the
            // page itself in Id and its caption as text. The first page's caption is then shown.
            List<XtraTabPage> list = new List<XtraTabPage>(tabManager.TabPages);

            foreach (XtraTabPage tab in list)
            {
                cmbTab.Properties.Items.Add(new ComboBoxItem
                {
                    Id = tab,
                    Text = tab.Text
                }
                );
            }

            if (cmbTab.Properties.Items.Count > 0)
                cmbTab.Text = ((ComboBoxItem)cmbTab.Properties.Items[0]).Text;

        }

        /// <summary>
        /// Switches tabManager to the page stored in the chosen item's Id.
        /// </summary>
        private void SelectedIndexChanged(object sender, EventArgs e)
        {
            tabManager.SelectedTabPage = (XtraTabPage)((ComboBoxItem)cmbTab.SelectedItem).Id;
        }

        /// <summary>
        ///  сортировка таб страниц в алфавитном порядке (после позиции 150, т.е. после XtraTabPages добавленных в конструкторе)
        /// </summary>
        private void SortPages()
        {
            // Sorting is skipped while plan input is on, so plan pages keep their added order.
            if (setForm.IsPlanInput)
            {
                return;
            }
            List<XtraTabPage> lTabPageList = new List<XtraTabPage>();

            foreach (XtraTabPage page in tabManager.TabPages)
            {
                lTabPageList.Add(page);
            }

            XtraTabPage lMinPage;
            // A selection sort by caption. Because ties use >=, the last of several equal captions
            // is chosen. For example, B, A, C becomes A, B, C: at i = 0 the minimum goes from B to
            // A, and A is moved to the front.
            for (int i = 0; i < lTabPageList.Count; i++)
            {
                lMinPage = lTabPageList[i];
                for (int j = i; j < lTabPageList.Count; j++)
                {
                    if (lMinPage.Text.CompareTo(lTabPageList[j].Text) >= 0) lMinPage = lTabPageList[j];
                }
                lTabPageList.Remove(lMinPage);
                lTabPageList.Insert(i, lMinPage);
            }

            // Each page is moved to 150 plus its sorted index, so position 150 is where the sorted
            // block begins.
            lTabPageList.ForEach(page => tabManager.TabPages.Move(150 + lTabPageList.IndexOf(page), page));
        }

        /// <summary>
        /// Освобождение используемых ресурсов.
        /// </summary>
        /// <param name="disposing">истинно, если управляемый ресурс должен быть удален; иначе ложно.</param>
        protected override void Dispose(bool disposing)
        {
            // The container is created in InitializeComponent and is released only on an explicit
            // dispose.
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        private System.ComponentModel.IContainer components;

        #region Component Designer generated code

        /// <summary>
        /// Обязательный метод для поддержки конструктора - не изменяйте
        /// содержимое данного метода при помощи редактора кода.
        /// </summary>
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            base.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font; 
        }

        #endregion
    }
}
