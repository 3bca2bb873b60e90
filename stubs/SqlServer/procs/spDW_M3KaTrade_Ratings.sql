-- The DSM's supervisors ranked by the share of their merchandisers' planned visits made from the month's start to @Date.
SELECT RANK() OVER (ORDER BY done * 1.0 / MAX(planned, 1) DESC) AS "Место:int", name AS "M2", planned AS "План визитов:int", done AS "Визиты:int",
       ROUND(100.0 * done / MAX(planned, 1), 1) AS "Выполнение, %:float"
  FROM (SELECT sv.Supervisor_name AS name, COUNT(v.Visit_id) AS planned, IFNULL(SUM(v.IsVisited), 0) AS done
          FROM tblSupervisors sv LEFT JOIN tblSyncStatus s ON s.Supervisor_ID = sv.Supervisor_id
          LEFT JOIN SV_Visits v ON v.Merch_id = s.Merch_id AND date(v.VisitDate) BETWEEN date(@Date, 'start of month') AND date(@Date)
         WHERE sv.DSM_id = @DSM_ID GROUP BY sv.Supervisor_id, sv.Supervisor_name)
 ORDER BY 1, 2;
