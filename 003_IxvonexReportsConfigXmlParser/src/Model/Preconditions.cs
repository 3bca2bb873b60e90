/*
 * Groups two initialization stages of a report, each an Init with its own queries, read from the
 * preinit and oninit elements. Either one stays null when its element is missing.
 */
using System.Xml.Serialization;

namespace Ixvonex.Reports.ConfigXmlParser.Model
{
    public class Preconditions
    {
        private Init preInit;
        private Init onInit;

        [XmlElement("preinit")]
        public Init PreInit
        {
            get
            {
                return this.preInit;
            }
            set
            {
                this.preInit = value;
            }
        }


        [XmlElement("oninit")]
        public Init OnInit
        {
            get
            {
                return this.onInit;
            }
            set
            {
                this.onInit = value;
            }
        }
    }
}
