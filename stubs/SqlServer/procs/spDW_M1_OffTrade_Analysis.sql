-- Route analysis of the off-trade M1s of the supervisor (or the one M1 @Merch_id) from the 1st of the month of @Date to @Date:
-- one row per outlet of a route, then the route's total row ("Итого по маршруту ..." with its percentages).
WITH v AS (SELECT v.*, s.MerchName FROM SV_Visits v
             JOIN tblSyncStatus s ON s.Merch_id = v.Merch_id
             JOIN tblSyncStatusActTypesLinks l ON l.Merch_id = s.Merch_id AND l.ActivityType = 1
            WHERE s.Supervisor_ID = @Supervisor_id AND (@Merch_id IS NULL OR s.Merch_id = @Merch_id)
              AND date(v.VisitDate) BETWEEN date(@Date, 'start of month') AND date(@Date)),
 o AS (SELECT v.Route_id, r.RouteName, v.MerchName, v.OL_id, COUNT(*) AS plan, SUM(v.IsVisited) AS done, SUM(v.IsVisited * v.IsEffective) AS eff,
              SUM(CASE WHEN date(v.VisitDate) > date(@Date, '-28 days') THEN v.IsVisited ELSE 0 END) AS last4,
              (SELECT IFNULL(SUM(os.SalesInCount), 0) FROM SV_OutletSales os WHERE os.OL_id = v.OL_id AND os.Merch_id = v.Merch_id
                  AND date(os.Date) BETWEEN date(@Date, 'start of month') AND date(@Date)) AS sales
         FROM v JOIN SV_Routes r ON r.Route_id = v.Route_id GROUP BY v.Route_id, r.RouteName, v.MerchName, v.OL_id),
 rows AS (
  SELECT o.Route_id, 0 AS IsTotal, o.RouteName, o.MerchName, o.OL_id, ol.OLName AS Name, ol.OLAddress AS Address, t.OLtype_name AS OLType,
         o.plan, o.done, o.eff, o.sales, o.last4,
         (SELECT COUNT(*) FROM SV_ActionOutlets a WHERE a.OL_id = o.OL_id AND a.isAdhered = 1) AS actions,
         (SELECT COUNT(*) FROM SV_Equipment e WHERE e.OL_id = o.OL_id) AS fridges
    FROM o JOIN SV_Outlets ol ON ol.OL_id = o.OL_id JOIN SV_OutletSubTypes st ON st.OLSubType_id = ol.OLSubType_id JOIN SV_OutletTypes t ON t.OLtype_id = st.OLtype_id
  UNION ALL
  SELECT o.Route_id, 1, o.RouteName, o.MerchName, NULL, 'Итого по маршруту ' || o.RouteName, '', '',
         SUM(o.plan), SUM(o.done), SUM(o.eff), SUM(o.sales), SUM(o.last4),
         (SELECT COUNT(*) FROM SV_ActionOutlets a WHERE a.isAdhered = 1 AND a.OL_id IN (SELECT OL_id FROM o o2 WHERE o2.Route_id = o.Route_id)),
         (SELECT COUNT(*) FROM SV_Equipment e WHERE e.OL_id IN (SELECT OL_id FROM o o2 WHERE o2.Route_id = o.Route_id))
    FROM o GROUP BY o.Route_id, o.RouteName, o.MerchName)
SELECT RouteName AS "Маршрут", MerchName AS "М1", OL_id AS "КодТТ:bigint", Name AS "ФактимяТТ", Address AS "ФактадресТТ", OLType AS "ТипТТ",
       plan AS "ПланВизитов:int", done AS "Визиты:int", eff AS "Эффективные:int", ROUND(sales, 2) AS "ЗаказДал:float",
       ROUND(100.0 * done / plan, 2) AS "ПроцентВизитов:float", ROUND(100.0 * eff / plan, 2) AS "ПроцентЭффективных:float",
       last4 AS "Визиты.Фактзапоследние4недели.Кол-вовизитов:int", actions AS "Action_Акции:int", fridges AS "ХО.ХО:int", '' AS "Комментарии"
  FROM rows ORDER BY MerchName, Route_id, IsTotal, OL_id;
