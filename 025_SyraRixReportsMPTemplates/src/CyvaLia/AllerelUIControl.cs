/*
 * Hosts the module in a tab control. The first page holds the template list and cannot be closed,
 * and each opened template gets a page of its own. The constructor registers the instance in the
 * static Bruc, reads the access levels into ExternalData and loads the list, and template pages
 * reach both through Bruc. Refresh and export act on the page passed in, and refresh picks its
 * action from the type of that page's first control.
 */
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using System.Windows.Forms;
using DevExpress.XtraTab;
using Ixvonex.Reports.BaseReportControl;
using SyraRix.Reports.MPTemplates;
using SyraRix.Reports.MPTemplates.UserControls;

namespace CyvaLia
{
    /// <summary>
    /// Main control of the module: the template list as the first page, one page per opened
    /// template; the user's access is read once and shared by all pages.
    /// </summary>
    [ToolboxItem(false)]
    public class AllerelUIControl : BaseReportUserControl
    {
        /// <summary>
        /// Every new instance overwrites this, so template pages use the last one built. It must be
        /// set before any TemplateDetailsControl reads CanEdit.
        /// </summary>
        public static AllerelUIControl Bruc { get; private set; }

        public CommonBaseExternalData ExternalData { get; private set; }

        public TemplateListControl TemplateList { get; private set; }

        public AllerelUIControl(int reportId)
            : base(reportId)
        {
            Bruc = this;
            // Access is read once here, not on each check.
            ExternalData = new CommonBaseExternalData { AccessLevel = DataProvider.AccessLevel, UserLevel = DataProvider.UserLevel };
            TemplateList = new TemplateListControl();
            AddPage(TemplateList, "Шаблоны").ShowCloseButton = DevExpress.Utils.DefaultBoolean.False;
            TemplateList.LoadData();

            RefreshClick += (s, page) => {
                if (page != null && page.Controls.Count > 0 && page.Controls[0] is TemplateListControl) {
                    TemplateList.LoadData();
                } else if (page != null && page.Controls.Count > 0 && page.Controls[0] is TemplateDetailsControl) {
                    ((TemplateDetailsControl)page.Controls[0]).LoadData();
                }
            };
            // A page exports the rows of its grids (the template list; a template's presentations and aims).
            PrepareExport += (s, page, type) => page == null ? null
                : Ixvonex.Reports.BaseReportControl.Utility.TabOperationHelper.PrepareCompositeLink(type, page.Text, Grids(page).ToList(), true);
            MenuButtonsRendering += (s, args) => {
                args.ShowParametersBtn = false;
                args.ShowExportAllBtn = false;
                args.ShowPrintAllBtn = false;
                args.ShowPrintBtn = false;
            };
        }

        /// <summary> Opens a template (0: a new one) in its own page, or selects the page already open </summary>
        public TemplateDetailsControl OpenTemplate(int templateId, string name)
        {
            // A page matches only when its first control is a details control for the same
            // positive id. Opening template 12 twice selects the first page, while id 0 always
            // opens a new blank page.
            foreach (XtraTabPage page in TabControl.TabPages) {
                var open = page.Controls.Count > 0 ? page.Controls[0] as TemplateDetailsControl : null;
                if (open != null && templateId > 0 && open.TemplateId == templateId) {
                    TabControl.SelectedTabPage = page;
                    return open;
                }
            }
            var details = new TemplateDetailsControl(templateId);
            AddPage(details, name);
            details.LoadData();
            return details;
        }

        /// <summary>
        /// Walks the controls depth first and yields a grid before the grids nested inside it,
        /// following the order of each Controls collection.
        /// </summary>
        private static IEnumerable<DevExpress.XtraPrinting.IPrintable> Grids(Control parent)
        {
            foreach (Control control in parent.Controls)
            {
                var grid = control as DevExpress.XtraGrid.GridControl;
                if (grid != null)
                    yield return grid;
                foreach (var inner in Grids(control))
                    yield return inner;
            }
        }

                /// <summary>
                /// Fills the page with the content and selects it, so a newly opened template comes
                /// to the front.
                /// </summary>
                private XtraTabPage AddPage(Control content, string text)
        {
            var page = new XtraTabPage { Text = text };
            content.Dock = DockStyle.Fill;
            page.Controls.Add(content);
            TabControl.TabPages.Add(page);
            TabControl.SelectedTabPage = page;
            return page;
        }
    }
}
