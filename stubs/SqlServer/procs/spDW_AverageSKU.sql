-- Average SKU per visit with an invoice between @DateFrom and @DateTo, per staff member of level @LowestLevel: the visits of the
-- staff in @PersonnelIdList and under them (comma-separated ids), counting the products of @ProductIdList on each invoice
-- (with @UseMinShipment = 1 only lines of at least the product's minimal shipment).
WITH RECURSIVE anc(Staff_id, Anc_id) AS (
  SELECT Staff_id, Staff_id FROM DW_Staff
  UNION ALL SELECT a.Staff_id, s.Parent_id FROM anc a JOIN DW_Staff s ON s.Staff_id = a.Anc_id WHERE s.Parent_id IS NOT NULL),
v AS (
  SELECT DISTINCT w.VisitID, w.Staff_id FROM AS_VisitsWithInvoices w
   WHERE date(w.VisitDate) BETWEEN date(@DateFrom) AND date(@DateTo)
     AND EXISTS (SELECT 1 FROM anc a WHERE a.Staff_id = w.Staff_id AND instr(',' || @PersonnelIdList || ',', ',' || a.Anc_id || ',') > 0)),
sku AS (
  SELECT v.VisitID, v.Staff_id,
         COUNT(DISTINCT CASE WHEN instr(',' || @ProductIdList || ',', ',' || w.ProductID || ',') > 0
                              AND (IFNULL(@UseMinShipment, 0) = 0 OR w.Qty >= p.MinShipment) THEN w.ProductID END) AS Cnt
    FROM v JOIN AS_VisitsWithInvoices w ON w.VisitID = v.VisitID JOIN AS_Product p ON p.ProductID = w.ProductID
   GROUP BY v.VisitID, v.Staff_id)
SELECT g.Staff_id AS "StaffID:int", g.StaffName, COUNT(*) AS "VisitsCount:int", ROUND(AVG(sku.Cnt), 2) AS "AverageSKU:float"
  FROM sku JOIN anc a ON a.Staff_id = sku.Staff_id JOIN DW_Staff g ON g.Staff_id = a.Anc_id AND g.StaffLevel_ID = @LowestLevel
 GROUP BY g.Staff_id, g.StaffName
 ORDER BY g.StaffName;
