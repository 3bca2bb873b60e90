/*
 * Runs stored procedures through DataAccessLayer and returns the first DataTable of each result,
 * or null when the call yields no data set or no tables. Filter selections travel as single
 * VarChar parameters holding a bracketed comma list such as "(3,7)", or an empty string when
 * nothing is chosen; the BuildInStatement overloads build that text. The two report procedures get
 * a fixed list from BuildFullParameters: 22 parameters, or 23 when Step is added. Lookup methods
 * for regions, districts, cities, personal, distributors, SKUs, outlet types and channel types
 * take few or no parameters. OpenConnection and CloseConnection only forward to DataAccessLayer.
 */
using System;
using System.Data;
using System.Data.SqlClient;
using Ixvonex.Reports.DataAccess;
using CyvaLia.RPTCAnalysis.Constants;
using CyvaLia.RPTCAnalysis.UserControls.Contracts;

namespace CyvaLia.RPTCAnalysis.DataProvider
{
    /// <summary>
    /// Every member is static and the class declares no fields, so calls share nothing but what
    /// DataAccessLayer keeps.
    /// </summary>
    internal class DataAccessProvider
    {
        /// <summary>
        /// Joins the ids with commas and wraps them in parentheses. For {3, 7}, the loop builds
        /// "3,7,", the trim gives "3,7", and the result is "(3,7)". An empty array leaves an empty
        /// string, which is returned without parentheses; a null array throws on values.Length.
        /// </summary>
        private static string BuildInStatement(int[] values)
        {
            string resultValue = string.Empty;

            for (int i = 0; i < values.Length; i++)
            {
                resultValue += values[i].ToString();
                resultValue += ",";
            }
            // The loop adds exactly one comma per value, so this removes only the final one.
            resultValue = resultValue.TrimEnd(",".ToCharArray());

            if (!string.IsNullOrEmpty(resultValue))
            {
                resultValue = string.Format("({0})", resultValue);
            }

            return resultValue;
        }

        /// <summary>
        /// Wraps text that is already comma-separated, so "1,2" becomes "(1,2)". Null and empty
        /// input both come back as an empty string, so this overload never returns null.
        /// </summary>
        private static string BuildInStatement(string value)
        {
            string resultValue = string.Empty;

            if (!string.IsNullOrEmpty(value))
            {
                resultValue = string.Format("({0})", value);
            }

            return resultValue;
        }

        /// <summary>
        /// Builds the one-element parameter array GetDistricts sends, with the list text from the
        /// int[] overload of BuildInStatement.
        /// </summary>
        private static SqlParameter[] GetInStatementAsParameters(string paramName, SqlDbType paramType, int[] values)
        {
            SqlParameter[] sqlParameters = new SqlParameter[1];

            SqlParameter sqlParam = new SqlParameter
            {
                ParameterName = paramName,
                SqlValue = BuildInStatement(values),
                SqlDbType = paramType
            };

            sqlParameters[0] = sqlParam;

            return sqlParameters;
        }

        /// <summary>
        /// Builds the parameter list of the report procedures in this order: four period dates,
        /// then the region, district, city, M4, M3, M2, client, type, subtype and category filters,
        /// then four filters each for SKU1 and SKU2. That is 22 in all, with Step added as the 23rd
        /// when needStep is true. Each filter uses whichever BuildInStatement overload matches the
        /// type of its ReportSettings property. The array size and the number of index++ writes
        /// must stay equal: adding a parameter without enlarging both sizes throws
        /// IndexOutOfRangeException, and enlarging without adding one leaves a null slot at the
        /// end.
        /// </summary>
        private static SqlParameter[] BuildFullParameters(ReportSettings reportSettings, bool needStep)
        {
            int index = 0;
            SqlParameter sqlParam = null;
            SqlParameter[] sqlParameters = null;
            // The size depends on needStep because Step is the only optional entry and is always
            // placed last.
            if (needStep)
            {
                sqlParameters = new SqlParameter[23];
            }
            else
            {
                sqlParameters = new SqlParameter[22];
            }

            // Dates are sent as "yyyy-MM-dd" text under the DateTime type, so any time of day is
            // dropped; an end value at 18:30 reaches the procedure as midnight of that day.
            sqlParam = new SqlParameter
            {
                SqlDbType = SqlDbType.DateTime,
                Value = reportSettings.DateStartPeriod1.ToString("yyyy-MM-dd"),
                ParameterName = SQLConstants.PERIOD1_BEGIN
            };

            sqlParameters[index++] = sqlParam;

            sqlParam = new SqlParameter
            {
                SqlDbType = SqlDbType.DateTime,
                Value = reportSettings.DateEndPeriod1.ToString("yyyy-MM-dd"),
                ParameterName = SQLConstants.PERIOD1_END
            };

            sqlParameters[index++] = sqlParam;

            sqlParam = new SqlParameter
            {
                SqlDbType = SqlDbType.DateTime,
                Value = reportSettings.DateStartPeriod2.ToString("yyyy-MM-dd"),
                ParameterName = SQLConstants.PERIOD2_BEGIN
            };

            sqlParameters[index++] = sqlParam;

            sqlParam = new SqlParameter
            {
                SqlDbType = SqlDbType.DateTime,
                Value = reportSettings.DateEndPeriod2.ToString("yyyy-MM-dd"),
                ParameterName = SQLConstants.PERIOD2_END
            };

            sqlParameters[index++] = sqlParam;

            // From here every filter is a VarChar holding either a bracketed list or an empty
            // string. Neither BuildInStatement overload returns null, so none of these parameters
            // carries null.
            sqlParam = new SqlParameter
            {
                SqlDbType = SqlDbType.VarChar,
                Value = BuildInStatement(
                          reportSettings.Regions),
                ParameterName = SQLConstants.REGION_ID
            };

            sqlParameters[index++] = sqlParam;

            sqlParam = new SqlParameter
            {
                SqlDbType = SqlDbType.VarChar,
                Value = BuildInStatement(
                          reportSettings.Districs),
                ParameterName = SQLConstants.DISTRICT_ID
            };

            sqlParameters[index++] = sqlParam;

            sqlParam = new SqlParameter
            {
                SqlDbType = SqlDbType.VarChar,
                Value = BuildInStatement(
                         reportSettings.Cities),
                ParameterName = SQLConstants.CITY_ID
            };

            sqlParameters[index++] = sqlParam;

            sqlParam = new SqlParameter
            {
                SqlDbType = SqlDbType.VarChar,
                Value = BuildInStatement(
                         reportSettings.M4),
                ParameterName = SQLConstants.M4_ID
            };

            sqlParameters[index++] = sqlParam;

            sqlParam = new SqlParameter
            {
                SqlDbType = SqlDbType.VarChar,
                Value = BuildInStatement(
                          reportSettings.M3),
                ParameterName = SQLConstants.M3_ID
            };

            sqlParameters[index++] = sqlParam;

            sqlParam = new SqlParameter
            {
                SqlDbType = SqlDbType.VarChar,
                Value = BuildInStatement(
                         reportSettings.M2),
                ParameterName = SQLConstants.M2_ID
            };

            sqlParameters[index++] = sqlParam;

            sqlParam = new SqlParameter
            {
                SqlDbType = SqlDbType.VarChar,
                Value = BuildInStatement(
                         reportSettings.Client),
                ParameterName = SQLConstants.CUST_ID
            };

            sqlParameters[index++] = sqlParam;

            sqlParam = new SqlParameter
            {
                SqlDbType = SqlDbType.VarChar,
                Value = BuildInStatement(
                         reportSettings.TypeTT),
                ParameterName = SQLConstants.TYPETT_ID
            };

            sqlParameters[index++] = sqlParam;

            sqlParam = new SqlParameter
            {
                SqlDbType = SqlDbType.VarChar,
                Value = BuildInStatement(
                         reportSettings.SubTypeTT),
                ParameterName = SQLConstants.SUBTYPETT_ID
            };

            sqlParameters[index++] = sqlParam;

            sqlParam = new SqlParameter
            {
                SqlDbType = SqlDbType.VarChar,
                Value = BuildInStatement(
                         reportSettings.CategoryTT),
                ParameterName = SQLConstants.CATEGORY
            };

            sqlParameters[index++] = sqlParam;

            sqlParam = new SqlParameter
            {
                SqlDbType = SqlDbType.VarChar,
                Value = BuildInStatement(
                         reportSettings.SKU1_Brand),
                ParameterName = SQLConstants.SKU1_P1
            };

            sqlParameters[index++] = sqlParam;

            sqlParam = new SqlParameter
            {
                SqlDbType = SqlDbType.VarChar,
                Value = BuildInStatement(
                         reportSettings.SKU1_Sort),
                ParameterName = SQLConstants.SKU1_P2
            };

            sqlParameters[index++] = sqlParam;

            sqlParam = new SqlParameter
            {
                SqlDbType = SqlDbType.VarChar,
                Value = BuildInStatement(
                         reportSettings.SKU1_CombiProduct),
                ParameterName = SQLConstants.SKU1_P3
            };

            sqlParameters[index++] = sqlParam;

            sqlParam = new SqlParameter
            {
                SqlDbType = SqlDbType.VarChar,
                Value = BuildInStatement(
                         reportSettings.SKU1_SimpleProduct),
                ParameterName = SQLConstants.SKU1_P4
            };

            sqlParameters[index++] = sqlParam;

            sqlParam = new SqlParameter
            {
                SqlDbType = SqlDbType.VarChar,
                Value = BuildInStatement(
                         reportSettings.SKU2_Brand),
                ParameterName = SQLConstants.SKU2_P1
            };

            sqlParameters[index++] = sqlParam;

            sqlParam = new SqlParameter
            {
                SqlDbType = SqlDbType.VarChar,
                Value = BuildInStatement(
                         reportSettings.SKU2_Sort),
                ParameterName = SQLConstants.SKU2_P2
            };

            sqlParameters[index++] = sqlParam;

            sqlParam = new SqlParameter
            {
                SqlDbType = SqlDbType.VarChar,
                Value = BuildInStatement(
                         reportSettings.SKU2_CombiProduct),
                ParameterName = SQLConstants.SKU2_P3
            };

            sqlParameters[index++] = sqlParam;

            sqlParam = new SqlParameter
            {
                SqlDbType = SqlDbType.VarChar,
                Value = BuildInStatement(
                         reportSettings.SKU2_SimpleProduct),
                ParameterName = SQLConstants.SKU2_P4
            };

            sqlParameters[index++] = sqlParam;

            // Step is appended only for the page-data call, and its value is passed as
            // ReportSettings holds it, with no formatting.
            if (needStep)
            {
                sqlParam = new SqlParameter
                {
                    SqlDbType = SqlDbType.Decimal,
                    Value = reportSettings.Step,
                    ParameterName = SQLConstants.STEP
                };

                sqlParameters[index++] = sqlParam;
            }

            return sqlParameters;
        }

        /// <summary>
        /// Only forwards to DataAccessLayer. The methods below open nothing themselves before
        /// running a procedure, so any need for an open connection is handled by DataAccessLayer.
        /// </summary>
        internal static void OpenConnection()
        {
            DataAccessLayer.OpenConnection();
        }

        internal static void CloseConnection()
        {
            DataAccessLayer.CloseConnection();
        }

        /// <summary>
        /// Runs the page-data procedure with all 23 parameters, Step included, and returns only the
        /// first table. Any further tables in the data set are ignored, and null comes back when
        /// there is none, so callers must check for it.
        /// </summary>
        internal static DataTable GetInDataTable(ReportSettings reportSettings)
        {
            DataTable resultTable = null;

            DataSet dataSet = DataAccessLayer.ExecuteStoredProcedure(SQLConstants.SP_DW_RPTC_PAGEINDATA,
                BuildFullParameters(reportSettings, true));

            if (dataSet != null && dataSet.Tables.Count > 0)
            {
                resultTable = dataSet.Tables[0];
            }

            return resultTable;
        }

        /// <summary>
        /// Works like GetInDataTable, but calls the short-summary procedure with the 22 parameters
        /// that leave out Step.
        /// </summary>
        internal static DataTable GetShortSummury(ReportSettings reportSettings)
        {
            DataTable resultTable = null;

            DataSet dataSet = DataAccessLayer.ExecuteStoredProcedure(SQLConstants.SP_DW_RPTC_SHORTSUMMARY,
                BuildFullParameters(reportSettings, false));

            if (dataSet != null && dataSet.Tables.Count > 0)
            {
                resultTable = dataSet.Tables[0];
            }

            return resultTable;
        }

        /// <summary>
        /// Sends no parameters and returns the procedure's first table or null.
        /// </summary>
        internal static DataTable GetRegions()
        {
            DataTable resultTable = null;

            DataSet dataSet = DataAccessLayer.ExecuteStoredProcedure(SQLConstants.SP_DW_RPTC_GET_REGIONS);

            if (dataSet != null && dataSet.Tables.Count > 0)
            {
                resultTable = dataSet.Tables[0];
            }

            return resultTable;
        }

        /// <summary>
        /// Single-region shortcut: region 5 becomes the array {5} and reaches the procedure as
        /// "(5)".
        /// </summary>
        internal static DataTable GetDistricts(int region)
        {
            return GetDistricts(new int[] { region });
        }

        /// <summary>
        /// Each list arrives as comma-separated text and is wrapped in parentheses when non-empty,
        /// so "4,9" is sent as "(4,9)". Unlike BuildInStatement(string), a null argument stays null
        /// and an empty one stays empty, and the parameter carries that value.
        /// </summary>
        internal static DataTable GetDistributor(string m2, string m3, string m4)
        {
            DataTable resultTable = null;

            SqlParameter[] sqlParameters = new SqlParameter[3];

            if (!string.IsNullOrEmpty(m2))
            {
                m2 = string.Format("({0})", m2);
            }

            if (!string.IsNullOrEmpty(m3))
            {
                m3 = string.Format("({0})", m3);
            }

            if (!string.IsNullOrEmpty(m4))
            {
                m4 = string.Format("({0})", m4);
            }

            SqlParameter sqlParam = new SqlParameter
            {
                SqlDbType = SqlDbType.VarChar,
                Value = m2,
                ParameterName = SQLConstants.PAR_M2
            };

            sqlParameters[0] = sqlParam;

            sqlParam = new SqlParameter
            {
                SqlDbType = SqlDbType.VarChar,
                Value = m3,
                ParameterName = SQLConstants.PAR_M3
            };

            sqlParameters[1] = sqlParam;

            sqlParam = new SqlParameter
            {
                SqlDbType = SqlDbType.VarChar,
                Value = m4,
                ParameterName = SQLConstants.PAR_M4
            };

            sqlParameters[2] = sqlParam;

            DataSet dataSet = DataAccessLayer.ExecuteStoredProcedure(SQLConstants.SP_DW_RPTC_GET_DISTRIBUTOR,
                sqlParameters);

            if (dataSet != null && dataSet.Tables.Count > 0)
            {
                resultTable = dataSet.Tables[0];
            }

            return resultTable;
        }

        /// <summary>
        /// Wraps the region, district and city lists the same way GetDistributor does, with the
        /// same null and empty handling, and adds the channel type as an Int parameter. The array
        /// order is regions, districts, city, channel type.
        /// </summary>
        internal static DataTable GetPersonal(string regionIDs, string districIDs, string citieIDs,int chanelType)
        {
            DataTable resultTable = null;

            SqlParameter[] sqlParameters = new SqlParameter[4];

            if (!string.IsNullOrEmpty(regionIDs))
            {
                regionIDs = string.Format("({0})", regionIDs);
            }

            if (!string.IsNullOrEmpty(districIDs))
            {
                districIDs = string.Format("({0})", districIDs);
            }

            if (!string.IsNullOrEmpty(citieIDs))
            {
                citieIDs = string.Format("({0})", citieIDs);
            }

            SqlParameter sqlParam = new SqlParameter
            {
                SqlDbType = SqlDbType.VarChar,
                Value = regionIDs,
                ParameterName = SQLConstants.PAR_REGIONS
            };

            sqlParameters[0] = sqlParam;

            sqlParam = new SqlParameter
            {
                SqlDbType = SqlDbType.VarChar,
                Value = districIDs,
                ParameterName = SQLConstants.PAR_DISTRICTS
            };

            sqlParameters[1] = sqlParam;

            sqlParam = new SqlParameter
            {
                SqlDbType = SqlDbType.VarChar,
                Value = citieIDs,
                ParameterName = SQLConstants.PAR_CITY
            };

            sqlParameters[2] = sqlParam;

            sqlParam = new SqlParameter
            {
                SqlDbType = SqlDbType.Int,
                Value = chanelType,
                ParameterName = SQLConstants.PAR_CHANELTYPE
            };

            sqlParameters[3] = sqlParam;

            DataSet dataSet = DataAccessLayer.ExecuteStoredProcedure(SQLConstants.SP_DW_RPTC_GET_PERSONAL,
                sqlParameters);

            if (dataSet != null && dataSet.Tables.Count > 0)
            {
                resultTable = dataSet.Tables[0];
            }

            return resultTable;
        }

        /// <summary>
        /// The whole id array goes into one VarChar parameter, so {2, 5} is sent as "(2,5)"; an
        /// empty array sends an empty string.
        /// </summary>
        internal static DataTable GetDistricts(int[] regions)
        {
            DataTable resultTable = null;

            DataSet dataSet = DataAccessLayer.ExecuteStoredProcedure(SQLConstants.SP_DW_RPTC_GET_DISTRICTS,
                GetInStatementAsParameters(SQLConstants.PAR_REGIONSID, SqlDbType.VarChar, regions));

            if (dataSet != null && dataSet.Tables.Count > 0)
            {
                resultTable = dataSet.Tables[0];
            }

            return resultTable;
        }

        /// <summary>
        /// Single-district shortcut; isCity is forwarded unchanged.
        /// </summary>
        internal static DataTable GetCities(int district, string isCity)
        {
            return GetCities(new int[] { district }, isCity);
        }

        /// <summary>
        /// Districts travel as one bracketed list, as in GetDistricts. isCity is passed as given,
        /// with no wrapping or check, so null reaches the parameter as null.
        /// </summary>
        internal static DataTable GetCities(int[] districts, string isCity)
        {
            DataTable resultTable = null;

            SqlParameter[] sqlParameters = new SqlParameter[2];

            SqlParameter sqlParam = new SqlParameter
            {
                ParameterName = SQLConstants.PAR_DISTRICTSID,
                SqlValue = BuildInStatement(districts),
                SqlDbType = SqlDbType.VarChar,
            };

            sqlParameters[0] = sqlParam;

            sqlParam = new SqlParameter
            {
                ParameterName = SQLConstants.PAR_ISCITY,
                SqlValue = isCity,
                SqlDbType = SqlDbType.VarChar,
            };

            sqlParameters[1] = sqlParam;

            DataSet dataSet = DataAccessLayer.ExecuteStoredProcedure(SQLConstants.SP_DW_RPTC_GET_CITY,
                sqlParameters);

            if (dataSet != null && dataSet.Tables.Count > 0)
            {
                resultTable = dataSet.Tables[0];
            }

            return resultTable;
        }

        /// <summary>
        /// This and the SKU tree, outlet type, type-and-subtype and channel-type lookups below each
        /// run a procedure with no parameters and return its first table or null.
        /// </summary>
        internal static DataTable GetSKUs()
        {
            DataTable resultTable = null;

            DataSet dataSet = DataAccessLayer.ExecuteStoredProcedure(SQLConstants.SP_DW_RPTC_GET_SKU);

            if (dataSet != null && dataSet.Tables.Count > 0)
            {
                resultTable = dataSet.Tables[0];
            }

            return resultTable;
        }

        internal static DataTable GetSKUsTreeInfo()
        {
            DataTable resultTable = null;

            DataSet dataSet = DataAccessLayer.ExecuteStoredProcedure(SQLConstants.SP_DW_RPTC_GET_SKU_TREE);

            if (dataSet != null && dataSet.Tables.Count > 0)
            {
                resultTable = dataSet.Tables[0];
            }

            return resultTable;
        }

        internal static DataTable GetTTTypes()
        {
            DataTable resultTable = null;

            DataSet dataSet = DataAccessLayer.ExecuteStoredProcedure(SQLConstants.SP_DW_RPTC_TYPETT);

            if (dataSet != null && dataSet.Tables.Count > 0)
            {
                resultTable = dataSet.Tables[0];
            }

            return resultTable;
        }

        internal static DataTable GetTypesAndSubtypesTT()
        {
            DataTable resultTable = null;

            DataSet dataSet = DataAccessLayer.ExecuteStoredProcedure(SQLConstants.SP_DW_RPTC_GET_TYPEANDSUBTYPE_TT);

            if (dataSet != null && dataSet.Tables.Count > 0)
            {
                resultTable = dataSet.Tables[0];
            }

            return resultTable;
        }

        internal static DataTable GetChanelTypeList()
        {
            DataTable resultTable = null;

            DataSet dataSet = DataAccessLayer.ExecuteStoredProcedure(SQLConstants.SP_DW_CHANEL_TYPE_LIST);

            if (dataSet != null && dataSet.Tables.Count > 0)
            {
                resultTable = dataSet.Tables[0];
            }

            return resultTable;

        }
    }
}
