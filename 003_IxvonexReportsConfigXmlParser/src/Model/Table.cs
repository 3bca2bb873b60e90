/*
 * Describes one table inside a tab: its kind, how and where it is shown, its id, header and tab
 * index, the queries that feed it, and a body holding raw grid and chart markup. Kind, mode,
 * display, positions and hideheader come from XML attributes, while id, header, tabindex, queries
 * and body are child elements. Clone copies the scalar members, deep-copies the queries and shares
 * the Body instance with the original.
 */
using System;
using System.Collections.Generic;
using System.Xml.Serialization;
using System.Linq;

namespace Ixvonex.Reports.ConfigXmlParser.Model
{
    [XmlRoot("table")]
    public class Table : ICloneable
    {
        private TableType type;
        private ShowMode mode;
        private DisplayType display;
        /// <summary>
        /// Chart and grid placement both default to Bottom when the position or gridposition
        /// attribute is absent; type, mode and display fall back to their first member.
        /// </summary>
        private ChartPosition position = ChartPosition.Bottom;
        private GridPosition gridPosition = GridPosition.Bottom;
        private Guid id;
        private bool hideHeader;
        private string header;
        private int tabIndex;
        private Query[] queries;
        private Body body;

        /// <summary>
        /// The attribute text must match a TableType member name exactly, for example
        /// StoredProcedure; unknown text makes deserialization fail.
        /// </summary>
        [XmlAttribute("type")]
        public TableType Type
        {
            get
            {
                return this.type;
            }
            set
            {
                this.type = value;
            }
        }

        /// <summary>
        /// Uses the XmlEnum short names from ShowMode, so mode="grd_cht" gives GridChart; a missing
        /// mode gives Grid.
        /// </summary>
        [XmlAttribute("mode")]
        public ShowMode Mode
        {
            get
            {
                return this.mode;
            }
            set
            {
                this.mode = value;
            }
        }

        [XmlAttribute("display")]
        public DisplayType Display
        {
            get
            {
                return this.display;
            }
            set
            {
                this.display = value;
            }
        }

        [XmlAttribute("position")]
        public ChartPosition Position
        {
            get
            {
                return this.position;
            }
            set
            {
                this.position = value;
            }
        }

        [XmlAttribute("gridposition")]
        public GridPosition GridPosition
        {
            get
            {
                return this.gridPosition;
            }
            set
            {
                this.gridPosition = value;
            }
        }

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

        [XmlAttribute("hideheader")]
        public bool HideHeader
        {
            get
            {
                return this.hideHeader;
            }
            set
            {
                this.hideHeader = value;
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

        /// <summary>
        /// Read as an int element; a missing tabindex gives 0.
        /// </summary>
        [XmlElement("tabindex")]
        public int TabIndex
        {
            get
            {
                return this.tabIndex;
            }
            set
            {
                this.tabIndex = value;
            }
        }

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

        [XmlElement("body")]
        public Body Body
        {
            get
            {
                return this.body;
            }
            set
            {
                this.body = value;
            }
        }

        public object Clone()
        {
            List<Query> queryList = new List<Query>();

            // Scalars and enums are copied by value, but Body is assigned by reference, so a
            // change to GridXml on the clone's Body also shows in the original.
            Table tmpTable = new Table()
            {
                Body = this.Body,
                Mode = this.Mode,
                Display = this.Display,
                Position = this.Position,
                TabIndex = this.TabIndex,
                Id = this.Id,
                Type = this.Type,
                Header = this.Header,
                GridPosition = this.GridPosition,
                HideHeader = this.HideHeader
            };

            // Queries stay null in the copy when they are null here; otherwise each Query is
            // cloned, so edits to the copy's parameters don't reach the original.
            if (this.Queries != null)
            {
                foreach (Query q in this.Queries)
                {
                    queryList.Add((Query)q.Clone());
                }

                tmpTable.Queries = queryList.ToArray();
            }
            

            return tmpTable;
        }
    }
}
