/*
 * Holds the queries for one initialization stage, read from a queries element of query children; a
 * missing queries element leaves the array null.
 */
using System.Xml.Serialization;

namespace Ixvonex.Reports.ConfigXmlParser.Model
{
    public class Init
    {
        private Query[] queries;

        [XmlArray("queries")]
        [XmlArrayItem("query")]
        public Query[] Queries
        {
            get
            {
                return this.queries;
            }
            set
            {
                this.queries = value;
            }
        }
    }
}
