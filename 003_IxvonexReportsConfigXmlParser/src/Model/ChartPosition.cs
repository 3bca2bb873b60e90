/*
 * Sides where a table's chart can sit; Table defaults to Bottom.
 */
using System.Xml.Serialization;

namespace Ixvonex.Reports.ConfigXmlParser.Model
{
    public enum ChartPosition
    {
        Left,
        Top,
        Right,
        Bottom
    }
}
