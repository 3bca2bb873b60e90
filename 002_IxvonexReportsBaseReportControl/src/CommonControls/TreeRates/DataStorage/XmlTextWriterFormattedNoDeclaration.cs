/*
 * XmlTextWriter that writes no XML declaration, because WriteStartDocument does nothing.
 */
using System.IO;
using System.Xml;

namespace Ixvonex.Reports.BaseReportControl.CommonControls.TreeRates.DataStorage
{
    class XmlTextWriterFormattedNoDeclaration : XmlTextWriter
    {
        public XmlTextWriterFormattedNoDeclaration(TextWriter w) : base(w) {}

        public override void WriteStartDocument() {}
    }
}
