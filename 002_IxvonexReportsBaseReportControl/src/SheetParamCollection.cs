/*
 * Holds report sheet parameters: a list of SQL parameter name and value pairs, carrying the table
 * data type, tab identifier and main header shared by the sheet. Each parameter can have a
 * separate display name and display value for presentation.
 */
using System;
using System.Collections.Generic;
using Ixvonex.Reports.ConfigXmlParser.Model;

namespace Ixvonex.Reports.BaseReportControl
{
    public class SheetParamCollection: List<SheetParam>
    {
        private TableType tableDataType;

        public TableType TableDataType
        {
            get { return tableDataType; }
            set { tableDataType = value; }
        }
        private Guid tabId;

        public Guid TabId
        {
            get { return tabId; }
            set { tabId = value; }
        }
        private string mainHeader;

        public string MainHeader
        {
            get { return mainHeader; }
            set { mainHeader = value; }
        }

    }
    /// <summary>
    /// One query parameter: the name used in SQL, a label for display, the bound value, and an
    /// optional display form of that value.
    /// </summary>
    public class SheetParam
    {
        private string sqlParamName = string.Empty;

        public string SqlParamName
        {
            get { return sqlParamName; }
            set { sqlParamName = value; }
        }
        private string displayParamName = string.Empty;

        public string DisplayParamName
        {
            get { return displayParamName; }
            set { displayParamName = value; }
        }
        private object displayValue;

        /// <summary>
        /// Falls back to Value while no display value has been set. A display value of null
        /// therefore means "show the raw value".
        /// </summary>
        public object DisplayValue
        {
            get {

                if (displayValue != null)
                    return displayValue;
                return value;
                
            }
            set { displayValue = value; }
        }
        private object value;

        public object Value
        {
            get { return value; }
            set { this.value = value; }
        }
    }
}
