using System.Linq;
using System.Windows.Forms;
using DevExpress.XtraGrid;
using DevExpress.XtraPrinting;
using DevExpress.XtraPrintingLinks;
using DevExpress.XtraTab;
using Ixvonex.Reports.BaseReportControl;
using SyraRix.Reports.EveryVisitInventory.DataAccess;

namespace SyraRix.Reports.EveryVisitInventory
{
    /// <summary>
    /// The report's screen: the settings dialog, then the visits' inventory in a grid tab; the exporter prepares the same
    /// report for its workbook.
    /// </summary>
    public class AllerelUIControl : BaseReportUserControl
    {
        private readonly SettingsForm _settingsForm = new SettingsForm();
        private readonly GridControl _grid = new GridControl { Dock = DockStyle.Fill };

        public AllerelUIControl()
            : base(188)
        {
            var page = new XtraTabPage { Text = "Инвентаризация" };
            page.Controls.Add(_grid);
            TabControl.TabPages.Add(page);
            SettingsFormClick += (s, p) => ReportInit();
            RefreshClick += (s, p) => LoadReport();
            // Its page is not a BaseTab, so its export goes through a link of the grid.
            PrepareExport += (s, p, type) =>
            {
                var link = new CompositeLink(new PrintingSystem());
                link.Links.Add(new PrintableComponentLink { Component = _grid });
                return link;
            };
            RenderMenuButtons();
        }

        internal GridControl Grid
        {
            get { return _grid; }
        }

        public SettingsForm GetSettingsForm()
        {
            return _settingsForm;
        }

        /// <summary>Shows the settings dialog and loads the report; 0 when loaded, 1 when the dialog was cancelled.</summary>
        public int ReportInit()
        {
            if (_settingsForm.Settings == null)
                _settingsForm.LoadDataSources(true);
            // Centred on the host's window (the form holding this control, else the last visible form shown).
            Form host = FindForm() ?? Application.OpenForms.Cast<Form>().LastOrDefault(f => f.Visible && f != _settingsForm);
            if (_settingsForm.ShowDialog(host) != DialogResult.OK)
                return 1;
            LoadReport();
            return 0;
        }

        public void LoadReport()
        {
            if (_settingsForm.Settings != null)
                _grid.DataSource = DataProvider.GetReportData(_settingsForm.Settings);
        }

        public void PrepareReportForExport()
        {
            DataProvider.PrepareExport(_settingsForm.Settings);
        }
    }
}
