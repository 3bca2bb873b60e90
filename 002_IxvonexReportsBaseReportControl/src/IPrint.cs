namespace Ixvonex.Reports.BaseReportControl
{
    using DevExpress.XtraPrintingLinks;

    /// <summary>
    /// Represents the contract to collect print links for the report.
    /// </summary>
    public interface IPrint
    {
        /// <summary>
        /// Collects print links for the report
        /// </summary>
        /// <returns>
        /// Composite print link
        /// </returns>
        CompositeLink PrepareCompositeLink();
    }
}
