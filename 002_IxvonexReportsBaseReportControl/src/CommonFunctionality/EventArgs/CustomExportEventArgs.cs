namespace Ixvonex.Reports.BaseReportControl.CommonFunctionality.EventArgs
{
    using DevExpress.XtraTab;

    /// <summary>
    ///     Export asked for from the toolbar; a handler that exports itself sets Handled so the base
    ///     export does not run.
    /// </summary>
    public class CustomExportEventArgs : System.EventArgs
    {
        public CustomExportEventArgs(ExportToType exportType, XtraTabPage exportPage)
        {
            ExportType = exportType;
            ExportPage = exportPage;
        }

        public ExportToType ExportType { get; private set; }

        public XtraTabPage ExportPage { get; private set; }

        public bool Handled { get; set; }
    }
}
