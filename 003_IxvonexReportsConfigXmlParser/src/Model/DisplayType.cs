/*
 * Values for a table's display attribute; Everywhere is the zero default.
 */
namespace Ixvonex.Reports.ConfigXmlParser.Model
{
    public enum DisplayType
    {
        Everywhere,
        FormOnly,
        ExportDocOnly
    }
}
