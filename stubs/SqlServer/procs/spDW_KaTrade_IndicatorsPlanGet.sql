-- The month's KPI plan of a DSM, its supervisors and their working merchandisers.
WITH staff(Staff_Level, Staff_ID, Staff_Name, Sort) AS (
  SELECT 'M3', DSM_id, DSM_Name, printf('%06d', DSM_id) FROM SV_DSM WHERE DSM_id = @DSM_ID
  UNION ALL SELECT 'M2', Supervisor_id, '— ' || Supervisor_name, printf('%06d.%06d', DSM_id, Supervisor_id) FROM tblSupervisors WHERE DSM_id = @DSM_ID
  UNION ALL SELECT 'M1', s.Merch_id, '— — ' || s.MerchName, printf('%06d.%06d.%06d', sv.DSM_id, sv.Supervisor_id, s.Merch_id)
    FROM tblSyncStatus s JOIN tblSupervisors sv ON sv.Supervisor_id = s.Supervisor_ID WHERE sv.DSM_id = @DSM_ID AND s.MerchStatus = 1)
SELECT st.Staff_Level, st.Staff_ID, st.Staff_Name,
       p.StrikeRate AS "StrikeRate:decimal(6,2)",
       p.PlanStrikeRate AS "PlanStrikeRate:decimal(6,2)",
       p.MiddleTimeinField AS "MiddleTimeinField:decimal(6,2)",
       p.EquipmentEff AS "EquipmentEff:decimal(6,2)",
       p.EquipmentOutletEff AS "EquipmentOutletEff:decimal(6,2)",
       p.EquipmentOutletNullSales AS "EquipmentOutletNullSales:decimal(6,2)",
       p.MiddleCountAllVisits AS "MiddleCountAllVisits:decimal(6,2)",
       p.MiddleCountVisitsByRoute AS "MiddleCountVisitsByRoute:decimal(6,2)",
       p.EffVolume AS "EffVolume:decimal(6,2)",
       p.EffOrder AS "EffOrder:decimal(6,2)",
       p.MixOnDate AS "MixOnDate:decimal(6,2)",
       p.MiddleSku AS "MiddleSku:decimal(6,2)",
       p.EvdaTraBSM AS "EvdaTraBSM:decimal(6,2)",
       p.EvdaTraSD AS "EvdaTraSD:decimal(6,2)"
  FROM staff st LEFT JOIN KA_KPIPlan p ON p.Staff_Level = st.Staff_Level AND p.Staff_ID = st.Staff_ID AND p.StartDate = date(@date, 'start of month')
 ORDER BY st.Sort;
