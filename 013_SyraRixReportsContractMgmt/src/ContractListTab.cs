/*
 * Fixed tab that lists contracts in a ContractListControl and has no close button. LoadData hands
 * the control the table from DataProvider. The static ContractList property finds this tab among
 * the open pages so other tabs can reload it. CheckContractByClientExists searches the loaded
 * table for a repeated contract number, and exports for the selected page print the list grid in
 * the chosen format.
 */
using System;
using System.Data;
using DevExpress.XtraPrintingLinks;
using DevExpress.XtraTab;
using Ixvonex.Reports.BaseReportControl;
using SyraRix.Reports.ContractMgmt.UserControls;
using CyvaLia;
using ExportToType = Ixvonex.Reports.BaseReportControl.ExportToType;

namespace SyraRix.Reports.ContractMgmt {
    public class ContractListTab : CommonBaseTab, IPrint {

        public ContractListTab() {
            if (DesignMode) {
                return;
            }
            
            Init(new ContractListControl(this), Resource.ContractList);
            ShowCloseButton = DevExpress.Utils.DefaultBoolean.False;

            // Only export is subscribed here; the page has no close button and this class holds no
            // code that unsubscribes.
            AllerelUIControl.Bruc.ExportClick += parent_ExportClick;
        }

        public ContractListControl Content {
            get { return UserControl as ContractListControl; }
        }

        public override void LoadData(bool reloadAllTabs) {
            // Replaces the control's table with the provider's on every call.
            Content.ContractList = DataProvider.ContractList;
        }

        public static ContractListTab ContractList {
            get {
                // Returns the first list tab among the pages, or null when none is open; callers
                // check for null, as UpdateContractListTab does.
                foreach (CommonBaseTab tab in AllerelUIControl.Bruc.TabControl.TabPages) {
                    if (tab is ContractListTab) {
                        return tab as ContractListTab;
                    }
                }

                return null;
            }
        }
         
        /// <summary>
        /// True when another row with a different ID has the same client and contract number.
        /// Example: client 5, contract A'1 and current id 7 give the filter CLIENT_ID = 5 AND
        /// CONTRACT_NUM = 'A''1' AND ID &lt;&gt; 7, where doubling the quote keeps it inside the
        /// string literal. A null or empty number and a missing or empty table give false.
        /// </summary>
        public bool CheckContractByClientExists(int clientId, string contract, int currentContractId) {
            var contractList = Content.ContractList;
            
            if (!string.IsNullOrEmpty(contract) && contractList != null && contractList.Rows.Count > 0) {
                var view = new DataView(contractList) { RowFilter = string.Format("{0} = {1} AND {2} = '{3}' AND {4} <> {5}", "CLIENT_ID", clientId, "CONTRACT_NUM", contract.Replace("'", "''"), "ID", currentContractId) };
                return view.Count > 0;
            }

            return false;
        }

        public CompositeLink PrepareCompositeLink() {
            var link = new CompositeLink(new DevExpress.XtraPrinting.PrintingSystem());
            
            // The list has a single grid, so unlike the details tab no export state is prepared or
            // restored around document creation.
            link.Links.Add(new DevExpress.XtraPrinting.PrintableComponentLink { Component = Content.GridControl });
            link.CreateDocument();
            
            return link;
        }

        /// <summary>
        /// Only the selected page exports, and each case builds a new document. Excel sheets take
        /// the tab caption, PDF output is compressed, and types not listed write nothing.
        /// </summary>
        private void parent_ExportClick(object sender, XtraTabPage selectedPage, ExportToType type, string fName) {
            if (this != selectedPage) {
                return;
            }

            switch (type) {
                case ExportToType.Excel:
                    PrepareCompositeLink().PrintingSystem.ExportToXls(fName, new DevExpress.XtraPrinting.XlsExportOptions { SheetName = Text });
                    break;

                case ExportToType.Pdf:
                    PrepareCompositeLink().PrintingSystem.ExportToPdf(fName, new DevExpress.XtraPrinting.PdfExportOptions { Compressed = true });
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
    }
}
