/*
 * Provides the fixed, non-closable tab that lists activities and exports that list. The
 * constructor hosts an ActivityListControl through the base Init under a resource caption and
 * subscribes to the shared export event. Data loads inside a wait window. Every export builds a
 * new printable document from the list grid before writing it in the requested format.
 */
using System.Windows.Forms;
using DevExpress.Data;
using DevExpress.XtraPrinting;
using SyraRix.Reports.MarketProgramms.UserControls;
using Ixvonex.Reports.BaseReportControl;
using DevExpress.XtraPrintingLinks;

namespace SyraRix.Reports.MarketProgramms.Tabs
{
    public class ActivityListTab : CommonBaseTab, IPrint
    {
        #region Properties
        /// <summary>
        /// Typed view of the base UserControl; it is null when the hosted control is not an
        /// ActivityListControl.
        /// </summary>
        public ActivityListControl Content
        {
            get { return UserControl as ActivityListControl; }
        }

        #endregion

        #region Constructors
        public ActivityListTab(BaseReportUserControl bruc)
            : base()
        {
            // Nothing is set up in the designer or when no report control is supplied.
            if (!DesignMode && bruc != null)
            {
                Init(bruc, new ActivityListControl(this), Resource.ActivitytList);
                ShowCloseButton = DevExpress.Utils.DefaultBoolean.False;     // cannot close this tab

                // The export handler is attached for the tab's lifetime; this class never detaches
                // it.
                Bruc.ExportClick += new BaseReportUserControl.ExportMenuClickHandler(parent_ExportClick);
            }
        }
        #endregion

        #region Methods
        public override void LoadData()
        {
            // The finally block closes the wait window even when loading throws. The exception
            // still propagates to the caller.
            Ixvonex.Reports.Common.WaitWindow.WaitManager.StartWait();
            try
            {
                Content.LoadData();
            }
            finally
            {
                Ixvonex.Reports.Common.WaitWindow.WaitManager.StopWait();
            }
        }

        /// <summary>
        /// The document is created before the link is returned, so the caller can export through
        /// PrintingSystem directly. One link wraps the list grid as currently displayed.
        /// </summary>
        public CompositeLink PrepareCompositeLink()
        {
            CompositeLink compositeLink = new CompositeLink(new PrintingSystem());
            LinkCollection links = compositeLink.Links;

            PrintableComponentLink pclTotals = new PrintableComponentLink();
            pclTotals.Component = Content.GridControl;
            links.Add(pclTotals);
            compositeLink.CreateDocument();

            return compositeLink;
        }

        private void parent_ExportClick(object sender, DevExpress.XtraTab.XtraTabPage selectedPage, ExportToType type, string fName)
        {
            // The export event is shared by all tabs, so only the selected one responds, and
            // unlisted formats produce no file. PDF output is compressed and the Excel sheet is
            // named after the tab caption.
            if (this == selectedPage)
            {
                switch (type)
                {
                    case ExportToType.Text:
                        {
                            PrepareCompositeLink().PrintingSystem.ExportToText(fName);
                            break;
                        }
                    case ExportToType.Rtf:
                        {
                            PrepareCompositeLink().PrintingSystem.ExportToRtf(fName);
                            break;
                        }
                    case ExportToType.Pdf:
                        {
                            PrepareCompositeLink().PrintingSystem.ExportToPdf(fName, new PdfExportOptions() { Compressed = true });
                            break;
                        }
                    case ExportToType.Excel:
                        {
                            PrepareCompositeLink().PrintingSystem.ExportToXls(fName, new XlsExportOptions() { SheetName = this.Text });
                            break;
                        }
                    case ExportToType.Image:
                        {
                            PrepareCompositeLink().PrintingSystem.ExportToImage(fName);
                            break;
                        }
                    case ExportToType.Xlsx:
                        {
                            PrepareCompositeLink().PrintingSystem.ExportToXlsx(fName);
                            break;
                        }
                    case ExportToType.Html:
                        {
                            PrepareCompositeLink().PrintingSystem.ExportToHtml(fName);
                            break;
                        }
                    case ExportToType.MHT:
                        {
                            PrepareCompositeLink().PrintingSystem.ExportToMht(fName);
                            break;
                        }
                    case ExportToType.CSV:
                        {
                            PrepareCompositeLink().PrintingSystem.ExportToCsv(fName);
                            break;
                        }
                }
            }
        }
        #endregion
    }
}
