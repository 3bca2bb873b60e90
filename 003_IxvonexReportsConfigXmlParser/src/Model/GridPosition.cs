/*
 * Sides for a table's grid placement; Table defaults this to Bottom.
 */
namespace Ixvonex.Reports.ConfigXmlParser.Model
{
    public enum GridPosition
    {
        Left,
        Top,
        Right,
        Bottom
    }
}
