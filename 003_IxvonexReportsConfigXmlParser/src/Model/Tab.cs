/*
 * One tab of a report, holding its tables plus a header, an id, a display order and a fit-to-page
 * printing flag. Clone yields a deep copy that rebuilds each Table through Table.Clone, so a Tab
 * and its tables can be duplicated without touching the deserialized model.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Xml.Serialization;

namespace Ixvonex.Reports.ConfigXmlParser.Model
{
    public class Tab : ICloneable
    {
        public Tab()
        {
            // Set explicitly to false, the same as the bool default; this value applies when
            // printingfittopage is absent.
            this.PrintingFitToPage = false;
        }
        private int order;
        private Guid id;
        private string header;

        private Table[] tables;

        [XmlAttribute("printingfittopage")]
        public bool PrintingFitToPage { get; set; }
        [XmlAttribute("order")]
        public int Order
        {
            get
            {
                return this.order;
            }

            set
            {
                this.order = value;
            }
        }

        /// <summary>
        /// Read from an id element, so text that isn't a valid GUID makes deserialization fail.
        /// </summary>
        [XmlElement("id")]
        public Guid Id
        {
            get
            {
                return this.id;
            }

            set
            {
                this.id = value;
            }
        }

        [XmlElement("header")]
        public string Header
        {
            get
            {
                return this.header;
            }

            set
            {
                this.header = value;
            }
        }

        [XmlArray("tables")]
        [XmlArrayItem("table")]
        public Table[] Tables
        {
            get
            {
                return this.tables;
            }
            set
            {
                this.tables = value;
            }
        }

        /// <summary>
        /// Copies header, id, order and fit-to-page printing, and clones each table.
        /// </summary>
        public object Clone()
        {
            List<Table> tableList = new List<Table>();

            Tab tmpTab = new Tab()
            {
                Header = this.Header,
                Id = this.Id,
                Order = this.Order,
                PrintingFitToPage = this.PrintingFitToPage
            };

            // A null Tables array becomes an empty array in the copy, whereas Table.Clone and
            // Query.Clone keep null child arrays null.
            if (this.Tables != null)
            {
                foreach (Table tbl in this.Tables)
                {
                    tableList.Add((Table)tbl.Clone());
                }
            }

            tmpTab.Tables = tableList.ToArray();

            return tmpTab;
        }
    }
}
