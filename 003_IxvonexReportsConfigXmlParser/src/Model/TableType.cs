/*
 * Kinds a table can have, set by its type attribute; Undefined is the default.
 */
using System.Xml.Serialization;

namespace Ixvonex.Reports.ConfigXmlParser.Model
{
    public enum TableType
    {
        Undefined,
        Plan,
        Fact,
        All,
        Regular,
        Pivot,
        Simple,
        Editabled,
        StoredProcedure,
        ActivitiesOfTypedActivity,
        DailyMerch,
    }
}
