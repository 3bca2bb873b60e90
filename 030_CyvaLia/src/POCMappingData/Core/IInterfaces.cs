namespace CyvaLia.POCMappingData.Core
{
    using System.Data;

    /// <summary>
    /// The flat report interface.
    /// </summary>
    internal interface IFlatReport
    {
        /// <summary>
        /// The set source.
        /// </summary>
        /// <param name="source">
        /// The source.
        /// </param>
        void SetSource(DataTable source);

        /// <summary>
        /// The show report.
        /// </summary>
        void ShowReport();
    }

    /// <summary>
    /// Report output operations; each export method writes to the file path it is given.
    /// </summary>
    internal interface IReport
    {
        void ShowPrintPreview();

        void ExportToXls(string fileName);

        void ExportToXlsx(string fileName);
    }
}
