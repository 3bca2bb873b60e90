/*
 * How a table is shown. The XML mode attribute uses the XmlEnum short names, for example grd_cht
 * for GridChart.
 */
using System.Xml.Serialization;

namespace Ixvonex.Reports.ConfigXmlParser.Model
{
    public enum ShowMode
    {
        [XmlEnum(Name = "grd")]
        Grid,
        [XmlEnum(Name = "cht")]
        Chart,
        [XmlEnum(Name = "grd_cht")]
        GridChart,
        [XmlEnum(Name = "inv")]
        Invisible,
        [XmlEnum(Name = "main")]
        MainTable
    }
}
