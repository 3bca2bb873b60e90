namespace Ixvonex.Reports.Common
{
    /// <summary>
    /// Provides the SQL texts of the SV reports that are run as plain text.
    /// </summary>
    public static class ScriptProvider
    {
        /// <summary>
        /// Stockturn of the outlets of the chosen merchandisers (fixed-width ID list as built by
        /// GetMerchandiserIDs) for the period: sales and debts by day; the CTE numbers the IDs of the list.
        /// </summary>
        public static string StockturnAnalysis
        {
            get
            {
                return "WITH n (N) AS (SELECT 0 UNION ALL SELECT N + 1 FROM n WHERE N + 1 < @merchandisersCnt)\r\n" +
                       "SELECT ol.OL_id, ol.OL_Code, ot.OLtype_name, ost.OLSubTypeName, ol.OLTradingName, ol.OLDeliveryAddress,\r\n" +
                       "       ol.OLName, ol.OLAddress, CASE ol.Status WHEN 2 THEN 'Активная' ELSE 'Закрыта' END AS OutletsSatus,\r\n" +
                       "       sv.Supervisor_name, m.MerchName, st.Date, r.RouteName, st.SalesInCount, st.SalesInMoney, st.DebtInCount,\r\n" +
                       "       st.DebtInMoney, st.SalesInMoney + st.DebtInMoney AS SaleAmount, st.DebtInMoney AS DebtAmount, dt.DebtType_Name\r\n" +
                       "  FROM dbo.SV_OutletSales st\r\n" +
                       "  JOIN dbo.SV_Outlets ol ON ol.OL_id = st.OL_id\r\n" +
                       "  JOIN dbo.SV_OutletSubTypes ost ON ost.OLSubType_id = ol.OLSubType_id\r\n" +
                       "  JOIN dbo.SV_OutletTypes ot ON ot.OLtype_id = ost.OLtype_id\r\n" +
                       "  JOIN dbo.tblSyncStatus m ON m.Merch_id = st.Merch_id\r\n" +
                       "  JOIN dbo.tblSupervisors sv ON sv.Supervisor_id = m.Supervisor_ID\r\n" +
                       "  JOIN dbo.SV_DebtTypes dt ON dt.DebtType_id = st.DebtType_id\r\n" +
                       "  LEFT JOIN dbo.SV_Routes r ON r.Route_id = st.Route_id\r\n" +
                       " WHERE st.Date BETWEEN @lowerDate AND @upperDate\r\n" +
                       "   AND (@supervisorId IS NULL OR m.Supervisor_ID = @supervisorId)\r\n" +
                       "   AND st.Merch_id IN (SELECT CAST(LTRIM(SUBSTRING(@merchandisersIDs, N * 11 + 1, 10)) AS INT) FROM n)\r\n" +
                       " ORDER BY sv.Supervisor_name, m.MerchName, st.Date";
            }
        }
    }
}
