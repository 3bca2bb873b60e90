namespace Ixvonex.Reports.BaseReportControl
{
    /// <summary>
    /// File formats a report tab is exported to.
    /// </summary>
    public enum ExportToType
    {
        Html,
        Mht,
        Pdf,
        Rtf,
        Txt,
        Xls,
        Xlsx,
        Bmp,
        Csv,
        Excel,
        Image,
        Text
    }
}
