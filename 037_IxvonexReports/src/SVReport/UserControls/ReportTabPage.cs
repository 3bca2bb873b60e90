using DevExpress.XtraPrinting;
using DevExpress.XtraPrintingLinks;
using DevExpress.XtraTab;
using Ixvonex.Reports.BaseReportControl;
using Ixvonex.Reports.UserControls;

namespace Ixvonex.Reports.SVReport.UserControls
{
    /// <summary>
    /// The tab of one SV report; it prints and exports the period header and the report's content.
    /// </summary>
    public class ReportTabPage : XtraTabPage, IPrint
    {
        public ReportTabPage(ReportBase report, string text)
        {
            Report = report;
            Text = text;
            report.ParentTabPage = this;
            Controls.Add(report);
        }

        public ReportBase Report { get; private set; }

        public CompositeLink PrepareCompositeLink()
        {
            CompositeLink compositeLink = new CompositeLink(new PrintingSystem());
            if (Report.ExportHeaderGrid && Report.HeaderGrid != null)
            {
                compositeLink.Links.Add(new PrintableComponentLink { Component = Report.HeaderGrid });
            }
            compositeLink.Links.Add(new PrintableComponentLink { Component = (IPrintable)Report.ContentControl });
            compositeLink.CreateDocument();
            return compositeLink;
        }
    }
}
