/*
 * Describes one named, typed query parameter read from a param element, keeping its default value
 * as a string, and converts it into an ADO.NET SqlParameter. Query.Clone copies each parameter
 * through Clone, so any member added here must also be copied there.
 */
using System;
using System.Data;
using System.Data.SqlClient;
using System.Xml.Serialization;

namespace Ixvonex.Reports.ConfigXmlParser.Model
{
    [XmlRoot("param")]
    public class Parameter : ICloneable
    {
        private string name;
        private System.Data.SqlDbType dataType;
        private string defaultValue;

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
        [XmlElement("datatype")]
        public System.Data.SqlDbType DataType
        {
            get
            {
                return this.dataType;
            }
            set
            {
                this.dataType = value;
            }
        }
        [XmlElement("defaultvalue")]
        public  string DefaultValue
        {
            get
            {
                return this.defaultValue;
            }
            set
            {
                this.defaultValue = value;
            }
        }

        public SqlParameter ConvertToSqlParameter()
        {
            SqlParameter prm = new SqlParameter();

            prm.ParameterName = this.Name;
            prm.SqlDbType = this.DataType;
            // For BigInt or Int, a null or empty default is sent as DBNull; every other type
            // passes the string through unchanged, so an empty NVarChar default stays an empty
            // string.
            if ((this.DataType == SqlDbType.BigInt || this.DataType == SqlDbType.Int) &&
                (string.IsNullOrEmpty(Convert.ToString(this.DefaultValue))))
            {
                prm.Value = System.DBNull.Value;
            }
            else
            {
                prm.Value = this.DefaultValue;
            }

            return prm;
        }

        /// <summary>
        /// A member-by-member copy is enough here because the members are only strings and an enum,
        /// so the copy holds no mutable object shared with the original.
        /// </summary>
        public object Clone()
        {
            return new Parameter()
            {
                DataType = this.DataType,
                DefaultValue = this.DefaultValue,
                Name = this.Name,
            };
        }
    }
}
