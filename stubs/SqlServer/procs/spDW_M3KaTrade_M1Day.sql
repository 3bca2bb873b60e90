-- Per chosen merchandiser (@M1_IDs; for an export only @Staff_ID when @ExportMode is 1, or those of supervisor @Staff_ID
-- when it is 2): visits planned and made on @Date and the month's sales plan.
SELECT s.MerchName AS "M1", sv.Supervisor_name AS "M2",
       (SELECT COUNT(*) FROM SV_Visits v WHERE v.Merch_id = s.Merch_id AND date(v.VisitDate) = date(@Date)) AS "План визитов:int",
       (SELECT IFNULL(SUM(v.IsVisited), 0) FROM SV_Visits v WHERE v.Merch_id = s.Merch_id AND date(v.VisitDate) = date(@Date)) AS "Визиты:int",
       (SELECT IFNULL(SUM(p.TargetSaleMonthly), 0) FROM KA_SKUPlan p WHERE p.Staff_Level = 'M1' AND p.Staff_ID = s.Merch_id
          AND p.StartDate = date(@Date, 'start of month')) AS "План продаж:decimal(12,2)"
  FROM tblSyncStatus s JOIN tblSupervisors sv ON sv.Supervisor_id = s.Supervisor_ID
 WHERE CASE IFNULL(@ExportMode, 0) WHEN 1 THEN s.Merch_id = @Staff_ID WHEN 2 THEN s.Supervisor_ID = @Staff_ID
       ELSE instr(',' || IFNULL(@M1_IDs, '') || ',', ',' || s.Merch_id || ',') > 0 END
 ORDER BY s.MerchName;
