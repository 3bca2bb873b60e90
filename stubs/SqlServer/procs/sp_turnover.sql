-- SV report "Turnover by tare" ([Debt].[sp_turnover]): returnable tare sold to and owed by the outlets of the chosen merchandisers, per day.
SELECT o.OLName, o.OLAddress, o.OL_id AS ol_id, sv.Supervisor_name, s.Merch_id, s.MerchName, t.Date AS date, t.Tare AS tare, t.TareType AS typetare,
       o.OL_Code, cu.Cust_Name, SUM(t.SalesInCount) AS "salesincount1:decimal(18,2)", SUM(t.DebtInCount) AS "debtincount1:decimal(18,2)",
       CASE WHEN SUM(t.SalesInCount) > 0 THEN ROUND(SUM(t.DebtInCount) * 1.0 / SUM(t.SalesInCount), 2) END AS "turnover:decimal(18,2)"
  FROM SV_Tare t
  JOIN tblSyncStatus s ON s.Merch_id = t.Merch_id
  JOIN tblSupervisors sv ON sv.Supervisor_id = s.Supervisor_ID
  JOIN SV_Outlets o ON o.OL_id = t.OL_id
  JOIN SV_Customers cu ON cu.Cust_id = o.Cust_id
 WHERE date(t.Date) BETWEEN date(@lowerDate) AND date(@upperDate)
   AND @merchandisersCnt > 0 AND instr(@merchandisersIDs, printf('%10d', s.Merch_id)) > 0
   AND (@supervisorId IS NULL OR s.Supervisor_ID = @supervisorId)
 GROUP BY o.OL_id, s.Merch_id, t.Date, t.Tare, t.TareType
 ORDER BY o.OLName, t.Date;
