/*
 * Names the validation rules that can be attached to grid data.
 */
namespace Ixvonex.Reports.ConfigXmlParser.GridExtension
{
    public enum DataValidationRule
    {
        None,   //[0]
        GTE0    //[1] For numeric. GTE: >=.
    }
}
