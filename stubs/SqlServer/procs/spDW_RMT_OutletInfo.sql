-- Figures of outlet @ol_id (@type 1: full info) from its visits: volume sold (дал), shipments and visits a month, average SKU of
-- a shipment, strike rate (share of the last 4 weeks' visits with a shipment, %). No visits: the figures are NULL.
SELECT o.OLtype_name, o.Category,
  (SELECT SUM(v.Volume) FROM RMT_Visit v WHERE v.OL_id = o.OL_id) AS "SALE_SoldVolumeCur:decimal(15,3)",
  (SELECT CAST(SUM(v.Volume > 0) AS REAL) / COUNT(DISTINCT substr(v.VisitDate, 1, 7)) FROM RMT_Visit v WHERE v.OL_id = o.OL_id) AS "MiddleCountSales:decimal(9,2)",
  (SELECT CAST(COUNT(*) AS REAL) / COUNT(DISTINCT substr(v.VisitDate, 1, 7)) FROM RMT_Visit v WHERE v.OL_id = o.OL_id) AS "MiddleCountVisits:decimal(9,2)",
  (SELECT CAST(AVG(v.SkuCount) AS INTEGER) FROM RMT_Visit v WHERE v.OL_id = o.OL_id AND v.Volume > 0) AS "MiddleSkuAtt:int",
  (SELECT 100.0 * SUM(v.Volume > 0) / COUNT(*) FROM RMT_Visit v WHERE v.OL_id = o.OL_id
     AND v.VisitDate > date((SELECT MAX(x.VisitDate) FROM RMT_Visit x WHERE x.OL_id = o.OL_id), '-28 days')) AS "StrikeRate:decimal(9,2)"
FROM RMT_Outlet o
WHERE o.OL_id = @ol_id AND @type = 1;
