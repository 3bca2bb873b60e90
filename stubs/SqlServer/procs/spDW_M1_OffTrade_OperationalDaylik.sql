-- Visit diary of the off-trade M1s of the supervisor (or the one M1 @Merch_id): one row per route outlet. Day columns "1".."7"
-- (Monday..Sunday) are 0 on the route's visit days (left blank to be marked) and 1 on other days (shaded); "43" is 0 for shops
-- (display KPI) and "44" 0 for outlets with equipment (equipment KPI), NULL where the KPI does not apply. KPI_Percent_1/2 are
-- "<KPI and its share over @DateFrom..@DateTo>_<group caption>"; Визитов counts the visits made in that period.
WITH ro AS (SELECT r.Merch_id, s.MerchName, ro.OL_id, ro.WeekDay FROM SV_RouteOutlets ro
              JOIN SV_Routes r ON r.Route_id = ro.Route_id
              JOIN tblSyncStatus s ON s.Merch_id = r.Merch_id
              JOIN tblSyncStatusActTypesLinks l ON l.Merch_id = s.Merch_id AND l.ActivityType = 1
             WHERE s.Supervisor_ID = @Supervisor_id AND (@Merch_id IS NULL OR s.Merch_id = @Merch_id)),
 v AS (SELECT * FROM SV_Visits WHERE date(VisitDate) BETWEEN date(@DateFrom) AND date(@DateTo) AND Merch_id IN (SELECT Merch_id FROM ro)),
 k AS (SELECT IFNULL(ROUND(100.0 * SUM(IsVisited * IsEffective) / COUNT(*)), 0) AS eff FROM v),
 e AS (SELECT ROUND(100.0 * COUNT(DISTINCT e.OL_id) / (SELECT COUNT(DISTINCT OL_id) FROM ro)) AS eq FROM SV_Equipment e WHERE e.OL_id IN (SELECT OL_id FROM ro))
SELECT ro.MerchName AS "М1", ol.OLName AS "Название", ol.OLAddress AS "Адрес",
       MIN(CASE WHEN ro.WeekDay = 1 THEN 0 ELSE 1 END) AS "1:int", MIN(CASE WHEN ro.WeekDay = 2 THEN 0 ELSE 1 END) AS "2:int",
       MIN(CASE WHEN ro.WeekDay = 3 THEN 0 ELSE 1 END) AS "3:int", MIN(CASE WHEN ro.WeekDay = 4 THEN 0 ELSE 1 END) AS "4:int",
       MIN(CASE WHEN ro.WeekDay = 5 THEN 0 ELSE 1 END) AS "5:int", MIN(CASE WHEN ro.WeekDay = 6 THEN 0 ELSE 1 END) AS "6:int",
       MIN(CASE WHEN ro.WeekDay = 0 THEN 0 ELSE 1 END) AS "7:int",
       CASE WHEN MAX(st.OLtype_id) = 1 THEN 0 END AS "43:int",
       CASE WHEN EXISTS (SELECT 1 FROM SV_Equipment q WHERE q.OL_id = ro.OL_id) THEN 0 END AS "44:int",
       (SELECT COUNT(*) FROM v WHERE v.OL_id = ro.OL_id AND v.IsVisited = 1) AS "Визитов:int",
       'Эффективность ' || CAST(k.eff AS int) || '%_KPI визитов' AS KPI_Percent_1,
       'Оборудование ' || CAST(e.eq AS int) || '%_KPI визитов' AS KPI_Percent_2
  FROM ro JOIN SV_Outlets ol ON ol.OL_id = ro.OL_id JOIN SV_OutletSubTypes st ON st.OLSubType_id = ol.OLSubType_id, k, e
 GROUP BY ro.Merch_id, ro.MerchName, ro.OL_id, ol.OLName, ol.OLAddress
 ORDER BY ro.MerchName, ol.OLName;
