/*
 * Holds string constants whose values are used as field or column names. Each value is the exact
 * text that gets matched, so editing a value changes which column is found, while editing only an
 * identifier does not. Several identifiers share the same value, and the spelling and casing of
 * values are kept exactly as given.
 */
namespace CyvaLia.RPTCAnalysis.Constants
{
    /// <summary>
    /// Because these are const, their values are copied into every assembly compiled against them.
    /// After changing one, rebuild each dependent assembly, or it keeps using the old text.
    /// </summary>
    public class FieldNames
    {
        public const string PTC = "PTC";
        /// <summary>
        /// The '#' and '%' characters are part of the values; the identifiers spell them as Sharp
        /// and Percent because C# identifiers cannot contain those characters.
        /// </summary>
        public const string ST1SKU1POCSharp = "ST1SKU1POC#";
        public const string ST1SKU1POCPercent = "ST1SKU1POC%";
        public const string ST2SKU1POCSharp = "ST2SKU1POC#";
        public const string ST2SKU1POCPercent = "ST2SKU1POC%";
        public const string ST1SKU2POCSharp = "ST1SKU2POC#";
        public const string ST1SKU2POCPercent = "ST1SKU2POC%";
        public const string ST2SKU2POCSharp = "ST2SKU2POC#";
        public const string ST2SKU2POCPercent = "ST2SKU2POC%";

        public const string Di = "Di";
        public const string D1 = "D1";
        public const string D1Percent = "D1%";
        public const string D2 = "D2";
        public const string D2Percent = "D2%";

        public const string PTC2SKU1 = "PTC2SKU1";
        public const string PTC2SKU2 = "PTC2SKU2";

        public const string V1SKU1 = "V1SKU1";
        public const string V2SKU1="V2SKU1";
        public const string V1SKU1perPOC = "V1SKU1perPOC";
        public const string V2SKU1perPOC = "V2SKU1perPOC";
        
        public const string V1SKU1Percent = "V1SKU1%";
        public const string V2SKU1Percent = "V2SKU1%";

        public const string TREND = "TREND";
        public const string D21 = "D21";

        public const string D21Sharp = "D21#";
        public const string D21Percent = "D21%";
       

        public const string Vchange = "Vchange";

        public const string POCShareST1SKU1 = "POCShareST1SKU1";
        public const string POCShareST2SKU1 = "POCShareST2SKU1";
        public const string POCsShareChange = "POCsShareChange";

        /// <summary>
        /// Region_name, District_name and City_name have the same values as REGION_NAME,
        /// DISTRICT_NAME and CITY_NAME below, so either identifier matches the same column.
        /// </summary>
        public const string  Region_name = "Region_name";
        public const string District_name = "District_name";
        public const string DSM_Name = "DSM_Name";
        public const string Cust_NAME = "Cust_NAME";
        public const string City_name = "City_name";


        public const string PTC1SKU1 = "PTC1SKU1";
        public const string VOL1SKU1 = "VOL1SKU1";

        public const string PTC1SKU2 = "PTC1SKU2";
        public const string VOL2SKU1 = "VOL2SKU1";

        /// <summary>
        /// Both the identifier and the value are written in Cyrillic letters that look like Latin
        /// T. Code typing Latin TT will neither compile against this name nor match this value.
        /// </summary>
        public const string ТТ = "ТТ";
        public const string OLtype_name = "OLtype_name";
        public const string OLSubTypeName = "OLSubTypeName";
        public const string OLName = "OLName";
        public const string OLAddress = "OLAddress"; 
        
        public const string AVGPTC2SKU1_by_D2 = "AVGPTC2SKU1_by_D2";
        public const string AVGPTC2SKU2_by_D2 = "AVGPTC2SKU2_by_D2";
        public const string AVGPTC2SKU1_by_D21 = "AVGPTC2SKU1_by_D21";
        public const string AVGPTC2SKU2_by_D21 = "AVGPTC2SKU2_by_D21";

        public const string ID = "ID";
        public const string NAME = "NAME";
        public const string ADRESS = "ADRESS";
        public const string PARENT_ID = "PARENT_ID";

        public const string REGION_ID = "Region_Id";
        public const string REGION_NAME = "Region_name";

        public const string DISTRICT_ID = "District_Id";
        public const string DISTRICT_NAME = "District_name";

        public const string CITY_NAME = "City_name";

        public const string DATATEXT = "DataText";

        public const string LESS_ZERO = "lessZero";
        public const string EQUAL_ZERO = "equalZero";
        public const string GREATER_ZERO = "greaterZero";

        public const string SKU1PTC1 = "SKU1PTC1";
        public const string SKU1PTC2 = "SKU1PTC2";
        public const string SKU1CHANGE = "SKU1Change";
        public const string SKU1CHANGEPERCENT = "SKU1ChangePercent";

        public const string SKU2PTC1 = "SKU2PTC1";
        public const string SKU2PTC2 = "SKU2PTC2";
        public const string SKU2CHANGE = "SKU2Change";
        public const string SKU2CHANGEPERCENT = "SKU2ChangePercent";

        public const string RPTCST1 = "RPTCST1";
        public const string RPTCST2 = "RPTCST2";
        public const string RPTCCHANGE = "RPTCChange";
        public const string RPTCCHANGEPERCENT = "RPTCChangePercent";
        

        /// <summary>
        /// Casing differs within this group: M2_NAME holds "M2_Name" while M3_NAME and M4_NAME hold
        /// all-caps text. Keep each value exactly as it is rather than normalising case when adding
        /// siblings.
        /// </summary>
        public const string M2_ID = "M2_ID";
        public const string M2_NAME = "M2_Name";
        public const string M3_ID = "M3_ID";
        public const string M3_NAME = "M3_NAME";
        public const string M4_ID = "M4_ID";
        public const string M4_NAME = "M4_NAME";
        public const string LEVEL = "LEVEL";
    }
}
