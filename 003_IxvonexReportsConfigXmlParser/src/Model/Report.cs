/*
 * Root of the report configuration. XmlParserManager deserializes a report element into this
 * class; its attributes set the skin, the export flags and the printing margin, and its child
 * elements hold the preconditions and tabs. Field initializers and the constructor supply defaults
 * that stay in force when an attribute is omitted, because XmlSerializer only assigns the members
 * that are present in the input. Tabs and Preconditions remain null when their elements are
 * absent, and empty XML input yields a Report carrying only these defaults.
 */
using System.Xml.Serialization;

namespace Ixvonex.Reports.ConfigXmlParser.Model
{
    [XmlRoot("report")]
    public class Report
    {
        public Report()
        {
            // Default margin of 120, kept when the printingmargin attribute is absent.
            this.PrintingMargin = 120;
        }

        private Preconditions preconditions;
        /// <summary>
        /// Default skin, used only when skinname is absent; an attribute that is present but empty
        /// gives an empty string, not this default.
        /// </summary>
        private string skinName = "Caramel";
        private bool exportHtml;
        private bool exportMht;
        /// <summary>
        /// Export flags default to on for PDF, RTF, XLS and XLSX and off for the rest. An attribute
        /// overrides its default only when present, and its value must be an XML boolean: true,
        /// false, 1 or 0.
        /// </summary>
        private bool exportPdf = true;
        private bool exportRtf = true;
        private bool exportTxt;
        private bool exportXls = true;
        private bool exportCsv;
        private bool exportImage;
        private bool exportXlsx = true;

        /// <summary>
        /// Filled from the tabs element; null if that element is missing.
        /// </summary>
        private Tab[] tabs;

        [XmlElement("preconditions")]
        public Preconditions Preconditions
        {
            get
            {
                return this.preconditions;
            }
            set
            {
                this.preconditions = value;
            }
        }

        [XmlAttribute("skinname")]
        public string SkinName
        {
            get
            {
                return this.skinName;
            }

            set
            {
                this.skinName = value;
            }
        }

        [XmlAttribute("exporthtml")]
        public bool ExportHtml
        {
            get
            {
                return this.exportHtml;
            }
            set
            {
                this.exportHtml = value;
            }
        }
        [XmlAttribute("exportmht")]
        public bool ExportMht
        {
            get
            {
                return this.exportMht;
            }
            set
            {
                this.exportMht = value;
            }
        }
        [XmlAttribute("exportpdf")]
        public bool ExportPdf
        {
            get
            {
                return this.exportPdf;
            }
            set
            {
                this.exportPdf = value;
            }
        }
        [XmlAttribute("exportrtf")]
        public bool ExportRtf
        {
            get
            {
                return this.exportRtf;
            }
            set
            {
                this.exportRtf = value;
            }
        }
        [XmlAttribute("exporttxt")]
        public bool ExportTxt
        {
            get
            {
                return this.exportTxt;
            }
            set
            {
                this.exportTxt = value;
            }
        }
        [XmlAttribute("exportxls")]
        public bool ExportXls
        {
            get
            {
                return this.exportXls;
            }
            set
            {
                this.exportXls = value;
            }
        }
        [XmlAttribute("exportcsv")]
        public bool ExportCsv
        {
            get
            {
                return this.exportCsv;
            }
            set
            {
                this.exportCsv = value;
            }
        }
        [XmlAttribute("exportimage")]
        public bool ExportImage
        {
            get
            {
                return this.exportImage;
            }
            set
            {
                this.exportImage = value;
            }
        }

        [XmlAttribute("exportxlsx")]
        public bool ExportXlsx
        {
            get
            {
                return this.exportXlsx;
            }
            set
            {
                this.exportXlsx = value;
            }
        }

        /// <summary>
        /// This is an auto-property, so its default comes from the constructor above.
        /// </summary>
        [XmlAttribute("printingmargin")]
        public int PrintingMargin { get; set; }

        [XmlArray("tabs")]
        [XmlArrayItem("tab")]
        public Tab[] Tabs
        {
            get
            {
                return this.tabs;
            }
            set
            {
                this.tabs = value;
            }
        }
    }
}
