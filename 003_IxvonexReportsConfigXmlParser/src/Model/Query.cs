/*
 * Models a named query with its SQL query type and an optional params list, as found in query
 * elements under tables and init stages. Clone builds a deep copy whose parameters can be edited
 * without affecting the parsed model.
 */
using System;
using System.Collections.Generic;
using System.Xml.Serialization;
using Ixvonex.Reports.Common;
using System.Linq;

namespace Ixvonex.Reports.ConfigXmlParser.Model
{
    [XmlRoot("query")]
    public class Query : ICloneable
    {
        private SQLQueryType sqlQueryType;
        private string name;
        private Parameter[] parameters;

        [XmlElement("sqlquerytype")]
        public SQLQueryType SqlQueryType
        {
            get
            {
                return this.sqlQueryType;
            }
            set
            {
                this.sqlQueryType = value;
            }
        }

        [XmlElement("name")]
        public string Name
        {
            get
            {
                return this.name;
            }
            set
            {
                this.name = value;
            }
        }

        [XmlArrayItem("param")]
        [XmlArray("params")]
        public Parameter[] Parameters
        {
            get
            {
                return this.parameters;
            }
            set
            {
                this.parameters = value;
            }
        }

        public object Clone()
        {
            List<Parameter> prms = new List<Parameter>();
            Query tmpQuery = new Query()
            {
                Name = this.Name,
                SqlQueryType = this.SqlQueryType,
            };
            // A null Parameters array stays null in the copy instead of becoming empty, unlike
            // Tab.Clone, which always produces a tables array.
            if (this.Parameters != null)
            {
                foreach (Parameter prm in this.Parameters)
                {
                    // Each Parameter is cloned individually, so both the array and its elements in
                    // the copy are new objects.
                    prms.Add((Parameter)prm.Clone());
                }

                tmpQuery.Parameters = prms.ToArray();
            }

            return tmpQuery;
        }
    }
}
