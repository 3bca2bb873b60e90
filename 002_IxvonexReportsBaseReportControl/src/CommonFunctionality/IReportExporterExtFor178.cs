namespace Ixvonex.Reports.BaseReportControl.CommonFunctionality
{
    using System.Collections.Generic;

    /// <summary>
    ///     The report exporter interface. Is used during the report's export.
    /// </summary>
    public interface IReportExporterExtFor178 : IReportExporter
    {
        /// <summary>
        /// Sets the selected RMs
        /// </summary>
        /// <param name="ids"></param>
        void SetRMsIds(List<int> ids);
    }
}
