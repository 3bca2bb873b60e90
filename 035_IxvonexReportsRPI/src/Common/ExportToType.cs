namespace Ixvonex.Reports.RPI.Common
{
    /// <summary>
    /// Export file types; the lowered member name is the file extension (see FileHelper)
    /// </summary>
    public enum ExportToType
    {
        Xls
    }
}
