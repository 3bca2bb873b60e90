namespace Ixvonex.Reports.BaseReportControl
{
    /// <summary>
    /// File formats a report tab is exported to, and the printer. The reports spell some formats
    /// two ways (Pdf and PDF, Xls and Excel, Bmp and Image, Txt and Text...): those names share
    /// one value, so ToString may give either name.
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
        Print,
        PrintPreview,
        HTML = Html,
        MHT = Mht,
        PDF = Pdf,
        RTF = Rtf,
        TXT = Txt,
        Text = Txt,
        XLS = Xls,
        Excel = Xls,
        XLSX = Xlsx,
        Image = Bmp,
        CSV = Csv,
        Printer = Print
    }
}
