-- SV report "Turnover by money": sales and debts of the chosen merchandisers' outlets per day of the period; TurnOverUAH is the debt turnover in days (debt / daily sales).
SELECT o.OLName, cu.Cust_Name AS Cust_NAME, o.OLDeliveryAddress, o.OL_id, ch.ChanelType_Name AS ChanelType, s.Date AS DateSV, s.Merch_id,
       SUM(s.SalesInMoney) AS "SalOutUAH:decimal(18,2)", SUM(s.DebtInMoney) AS "DZ:decimal(18,2)",
       CASE WHEN SUM(s.SalesInMoney) > 0 THEN ROUND(SUM(s.DebtInMoney) * 1.0 / SUM(s.SalesInMoney), 2) END AS "TurnOverUAH:decimal(18,2)"
  FROM SV_OutletSales s
  JOIN SV_Outlets o ON o.OL_id = s.OL_id
  JOIN SV_Customers cu ON cu.Cust_id = o.Cust_id
  JOIN SV_OutletSubTypes st ON st.OLSubType_id = o.OLSubType_id
  JOIN SV_OutletTypes ot ON ot.OLtype_id = st.OLtype_id
  JOIN SV_ChanelTypes ch ON ch.ChanelType_ID = ot.ChanelType_ID
 WHERE date(s.Date) BETWEEN date(@lowerDate) AND date(@upperDate)
   AND @merchandisersCnt > 0 AND instr(@merchandisersIDs, printf('%10d', s.Merch_id)) > 0
 GROUP BY o.OL_id, s.Date, s.Merch_id
 ORDER BY o.OLName, s.Date;
