/*
 * Transforms between null and zero; Default shares NoTransform's underlying value.
 */
namespace Ixvonex.Reports.ConfigXmlParser.GridExtension
{
    public enum NullZeroTransform
    {
        NoTransform,
        NullToZero,
        ZeroToNull,
        Default = NoTransform
    }
}
