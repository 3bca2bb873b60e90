/*
 * Immutable record of one global lookup row. It holds a table name, a field name, an LKey with its
 * LValue, notes, a DLM and a status, all fixed by the constructor.
 */
using System;

namespace Ixvonex.Reports.RPI.DataProvider.Entities
{
    /// <summary>
    /// Global Lookup entity
    /// </summary>
    public class GlobalLookupEntity
    {
        public GlobalLookupEntity(string tableName, string fieldName, long lKey, string lValue, string notes, DateTime dLM, int status)
        {
            TableName = tableName;
            FieldName = fieldName;
            LKey = lKey;
            LValue = lValue;
            Notes = notes;
            DLM = dLM;
            Status = status;
        }

        public string TableName { get; private set; }
        public string FieldName { get; private set; }
        public long LKey { get; private set; }
        public string LValue { get; private set; }
        public string Notes { get; private set; }
        public DateTime DLM { get; private set; }
        /// <summary>
        /// Status is an int here, unlike the bool Status of DSMEntity.
        /// </summary>
        public int Status { get; private set; }
    }
}
