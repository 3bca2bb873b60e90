namespace Ixvonex.Reports.BaseReportControl.CommonFunctionality
{
    using System;

    /// <summary>
    ///     The report exporter interface. Is used during the report's export.
    /// </summary>
    public interface IReportExporter
    {
        int GetReportId();

        void SetReportId(int reportId);

        void SetExportType(ExportToType exportType);

        void SetExportMode(ExportModeEnum exportMode);

        string GetExportPath();

        void SetExportPath(string path);

        DateTime GetReportDate(DateTime reportDate);

        void SetReportDate(DateTime date);

        void SetDsmId(int dsmId);

        void SetSupervisorId(int svId);

        /// <summary>
        ///     Builds the report with the values set and writes it to the export path.
        /// </summary>
        void ExportRun();
    }
}
