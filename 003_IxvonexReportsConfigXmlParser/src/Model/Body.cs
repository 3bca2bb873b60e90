/*
 * Carries a table body's grid and chart content as plain strings. XmlParserManager turns the child
 * markup of grid and chart elements into text before deserializing, so these strings receive that
 * markup.
 */
using System.Xml.Serialization;

namespace Ixvonex.Reports.ConfigXmlParser.Model
{
    [XmlRoot("body")]
    public class Body
    {
        private string gridXml;
        private string chartXml;

        [XmlElement("grid")]
        public string GridXml
        {
            get
            {
                return this.gridXml;
            }
            set
            {
                this.gridXml = value;
            }
        }


        [XmlElement("chart")]
        public string ChartXml
        {
            get
            {
                return this.chartXml;
            }
            set
            {
                this.chartXml = value;
            }
        }
    }
}
