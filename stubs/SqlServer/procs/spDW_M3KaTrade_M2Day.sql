-- Per chosen supervisor (@M2_IDs; for an export the supervisor of merchandiser @Staff_ID when @ExportMode is 1, or
-- supervisor @Staff_ID when it is 2): working merchandisers, their visits planned and made on @Date, the month's sales plan.
SELECT sv.Supervisor_name AS "M2",
       (SELECT COUNT(*) FROM tblSyncStatus s WHERE s.Supervisor_ID = sv.Supervisor_id AND s.MerchStatus = 1) AS "M1:int",
       (SELECT COUNT(*) FROM SV_Visits v JOIN tblSyncStatus s ON s.Merch_id = v.Merch_id WHERE s.Supervisor_ID = sv.Supervisor_id AND date(v.VisitDate) = date(@Date)) AS "План визитов:int",
       (SELECT IFNULL(SUM(v.IsVisited), 0) FROM SV_Visits v JOIN tblSyncStatus s ON s.Merch_id = v.Merch_id WHERE s.Supervisor_ID = sv.Supervisor_id AND date(v.VisitDate) = date(@Date)) AS "Визиты:int",
       (SELECT IFNULL(SUM(p.TargetSaleMonthly), 0) FROM KA_SKUPlan p WHERE p.Staff_Level = 'M2' AND p.Staff_ID = sv.Supervisor_id
          AND p.StartDate = date(@Date, 'start of month')) AS "План продаж:decimal(12,2)"
  FROM tblSupervisors sv
 WHERE CASE IFNULL(@ExportMode, 0) WHEN 1 THEN sv.Supervisor_id = (SELECT Supervisor_ID FROM tblSyncStatus WHERE Merch_id = @Staff_ID)
       WHEN 2 THEN sv.Supervisor_id = @Staff_ID ELSE instr(',' || IFNULL(@M2_IDs, '') || ',', ',' || sv.Supervisor_id || ',') > 0 END
 ORDER BY sv.Supervisor_name;
