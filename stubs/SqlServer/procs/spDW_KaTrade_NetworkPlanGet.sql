-- The month's plan per network (key-account customer) of a DSM, its supervisors and their working merchandisers.
WITH staff(Staff_Level, Staff_ID, Staff_Name, Sort) AS (
  SELECT 'M3', DSM_id, DSM_Name, printf('%06d', DSM_id) FROM SV_DSM WHERE DSM_id = @DSM_ID
  UNION ALL SELECT 'M2', Supervisor_id, '— ' || Supervisor_name, printf('%06d.%06d', DSM_id, Supervisor_id) FROM tblSupervisors WHERE DSM_id = @DSM_ID
  UNION ALL SELECT 'M1', s.Merch_id, '— — ' || s.MerchName, printf('%06d.%06d.%06d', sv.DSM_id, sv.Supervisor_id, s.Merch_id)
    FROM tblSyncStatus s JOIN tblSupervisors sv ON sv.Supervisor_id = s.Supervisor_ID WHERE sv.DSM_id = @DSM_ID AND s.MerchStatus = 1)
SELECT st.Staff_Level, st.Staff_ID, c.Cust_id AS Network_ID, st.Staff_Name, c.Cust_Name AS NetworkName,
       p.TargetSaleMonthly AS "TargetSaleMonthly:decimal(12,2)", p.TargetMixMonthly AS "TargetMixMonthly:decimal(6,2)",
       p.TargetAvgSkuMonthly AS "TargetAvgSkuMonthly:decimal(6,2)", p.TargetEvdatraBCMMonthly AS "TargetEvdatraBCMMonthly:decimal(6,2)",
       p.TargetEvdatraCDMonthly AS "TargetEvdatraCDMonthly:decimal(6,2)"
  FROM staff st CROSS JOIN SV_Customers c
  LEFT JOIN KA_NetworkPlan p ON p.Staff_Level = st.Staff_Level AND p.Staff_ID = st.Staff_ID AND p.Network_ID = c.Cust_id
       AND p.StartDate = date(@date, 'start of month')
 ORDER BY st.Sort, c.Cust_Name;
