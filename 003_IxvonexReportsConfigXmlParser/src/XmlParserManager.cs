/*
 * Turns report configuration XML into a Report: it first flattens each grid and chart element's
 * markup into text, then deserializes the result with XmlSerializer; null or empty input gives a
 * default Report.
 */
using System.IO;
using System.Xml;
using Ixvonex.Reports.ConfigXmlParser.Model;
using System.Xml.Serialization;

namespace Ixvonex.Reports.ConfigXmlParser
{
    public static class XmlParserManager
    {
        public static Report ConvertXmlToModel(string xml)
        {
            if (string.IsNullOrEmpty(xml))
            {
                return new Report();
            }

            var serializer = new XmlSerializer(typeof(Report));
            var doc = new XmlDocument();
            // With the resolver disabled, external DTDs and entities are not fetched during
            // loading.
            doc.XmlResolver = null;

            doc.LoadXml(xml);

            var elements = doc.GetElementsByTagName("grid");
            foreach (XmlNode node in elements)
            {
                // Setting InnerText to the inner markup escapes it, so the serializer reads the
                // whole subtree into a string property.
                node.InnerText = node.InnerXml;
            }

            elements = doc.GetElementsByTagName("chart");
            foreach (XmlNode node in elements)
            {
                node.InnerText = node.InnerXml;
            }

            var input = new System.IO.StringReader(doc.OuterXml);
            using (var reader = XmlReader.Create(input))
            {
                return (Report)serializer.Deserialize(reader);
            }
        }
    }
}
