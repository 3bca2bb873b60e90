/*
 * Closable tab that shows one contract's details through a ContractDetailsControl and exports
 * whichever sub-view that control currently shows. The constructor hosts the control via Init,
 * then subscribes to the shared control's export event and the tab control's close-button event.
 * The close handler removes the page and drops both subscriptions, so a closed tab stops reacting
 * to exports. Export requests for the selected page build a print document from the current
 * sub-view's grid or tree list and write it in the requested format.
 */
using System;
using DevExpress.XtraBars;
using DevExpress.XtraPrinting;
using DevExpress.XtraPrintingLinks;
using DevExpress.XtraTab;
using Ixvonex.Reports.BaseReportControl;
using SyraRix.Reports.ContractMgmt.UserControls;
using CyvaLia;
using ExportToType = Ixvonex.Reports.BaseReportControl.ExportToType;

namespace SyraRix.Reports.ContractMgmt {
    public class ContractDetailsTab : CommonBaseTab, IPrint {
        /// <summary>
        /// Every details tab subscribes to the shared export and close events and
        /// unsubscribes when its page is closed.
        /// </summary>
        public ContractDetailsTab(string tabName, CommonBaseExternalData data) {
            if (!DesignMode) {
                ShowCloseButton = DevExpress.Utils.DefaultBoolean.True;
                Init(new ContractDetailsControl(this, data), tabName);

                // Subscribed per instance; these are the handlers that TabControl_CloseButtonClick
                // later removes.
                AllerelUIControl.Bruc.ExportClick += parent_ExportClick;
                AllerelUIControl.Bruc.TabControl.CloseButtonClick += TabControl_CloseButtonClick;
            }
        }

        public ContractDetailsControl Content {
            get { return UserControl as ContractDetailsControl; }
        }

        private void parent_ToolButtonVisibilityCheck(object sender, XtraTabPage selectedPage) {
            if (this == selectedPage) {
                var it = sender as BarItem;
                if (it != null) {
                    it.Visibility = BarItemVisibility.Always;
                }
            }
        }

        /// <summary>
        /// Passes the reload request to the hosted control; nothing happens when no
        /// ContractDetailsControl is loaded.
        /// </summary>
        public override void LoadData(bool reloadAllTabs) {
            if (Content != null) {
                Content.LoadData(reloadAllTabs);
            }
        }

        /// <summary>
        /// Each supported sub-view is put into export state and its grid or tree list is added as a
        /// printable link. The document is created while that state holds, and the view is then
        /// restored. For any other sub-view the returned link has no child links.
        /// </summary>
        public CompositeLink PrepareCompositeLink() {
            var link = new CompositeLink(new PrintingSystem());

            if (Content.CurrentBaseControl is ContractDetailsAddresses) {
                var control = Content.CurrentBaseControl as ContractDetailsAddresses;

                control.PrepareToExport();
                link.Links.Add(new PrintableComponentLink { Component = control.GridControl });
                link.CreateDocument();
                control.RestoreAfterExport();
            } else if (Content.CurrentBaseControl is ContractDetailsControlGroup) {
                var control = Content.CurrentBaseControl as ContractDetailsControlGroup;

                control.PrepareToExport();
                link.Links.Add(new PrintableComponentLink { Component = control.GridControl });
                link.CreateDocument();
                control.RestoreAfterExport();
            } else if (Content.CurrentBaseControl is ContractDetailsConditions) {
                var control = Content.CurrentBaseControl as ContractDetailsConditions;

                control.PrepareToExport();
                link.Links.Add(new PrintableComponentLink { Component = control.TreeList });
                link.CreateDocument();
                control.RestoreAfterExport();
            }

            return link;
        }

        /// <summary>
        /// Every tab receives each export event, and only the selected page acts. Each case builds
        /// a fresh document; Excel names the sheet after the tab caption and PDF output is
        /// compressed. Types not listed write nothing.
        /// </summary>
        private void parent_ExportClick(object sender, XtraTabPage selectedPage, ExportToType type, string fName) {
            if (this != selectedPage) {
                return;
            }

            switch (type) {
                case ExportToType.Excel:
                    PrepareCompositeLink().PrintingSystem.ExportToXls(fName,new XlsExportOptions {SheetName = Text});
                    break;

                case ExportToType.Pdf:
                    PrepareCompositeLink().PrintingSystem.ExportToPdf(fName, new PdfExportOptions {Compressed = true});
                    break;

                case ExportToType.Rtf:
                    PrepareCompositeLink().PrintingSystem.ExportToRtf(fName);
                    break;

                case ExportToType.Txt:
                    PrepareCompositeLink().PrintingSystem.ExportToText(fName);
                    break;

                case ExportToType.Html:
                    PrepareCompositeLink().PrintingSystem.ExportToHtml(fName);
                    break;

                case ExportToType.Csv:
                    PrepareCompositeLink().PrintingSystem.ExportToCsv(fName);
                    break;

                case ExportToType.Image:
                    PrepareCompositeLink().PrintingSystem.ExportToImage(fName);
                    break;

                case ExportToType.Xlsx:
                    PrepareCompositeLink().PrintingSystem.ExportToXlsx(fName);
                    break;

                case ExportToType.Mht:
                    PrepareCompositeLink().PrintingSystem.ExportToMht(fName);
                    break;
            }
        }

        private void TabControl_CloseButtonClick(object sender, EventArgs e) {
            // The close event is shared by all pages, so the argument is checked for this page
            // before unsubscribing. Without the unsubscribe, the closed tab would still be called
            // on every export.
            var arg = e as DevExpress.XtraTab.ViewInfo.ClosePageButtonEventArgs;
            if (arg != null && arg.Page == this) {
                AllerelUIControl.Bruc.ExportClick -= parent_ExportClick;
                AllerelUIControl.Bruc.TabControl.CloseButtonClick -= TabControl_CloseButtonClick;
                AllerelUIControl.Bruc.TabControl.TabPages.Remove(this);
            }
        }
    }
}
