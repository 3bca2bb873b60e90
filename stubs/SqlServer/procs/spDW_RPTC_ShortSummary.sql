-- Short summary of the RPTC report: outlets with all four prices classed by the sign of their RPTC change (RPTC = SKU1 PTC
-- / SKU2 PTC * 100, period 2 less period 1): one row per class (lessZero, equalZero, greaterZero) with the average
-- prices, RPTCs, their changes and changes in percent.
-- Filters: "(id,id)" lists, empty or NULL for no filter: regions, districts, cities, M4/M3/M2 staff, distributors (@CustID),
-- outlet types, subtypes and categories; each SKU is the products whose LOB (P1), format (P2), combi product (P3) and SKU
-- (P4) are in every non-empty list of its four (no product when all four are empty). Prices are averaged per outlet over
-- the price checks of each period (dates compared by day).
WITH ol AS (
  SELECT o.OL_id, o.OLName, o.OLAddress, r.Region_name, d.District_name, c.City_name, m3.StaffName AS DSM_Name, ds.DistrName AS Cust_NAME,
         ot.OLtype_name, st.OLSubTypeName
  FROM RPTC_Outlet o
  JOIN tblCities c ON c.City_Id = o.City_id
  JOIN tblDistricts d ON d.District_Id = c.District_Id
  JOIN tblRegions r ON r.Region_Id = d.Region_Id
  JOIN DW_Staff m2 ON m2.Staff_id = o.Staff_id
  JOIN DW_Staff m3 ON m3.Staff_id = m2.Parent_id
  JOIN DW_Distributor ds ON ds.Distr_id = o.Distr_id
  JOIN tblOutletSubTypes st ON st.OLSubType_id = o.OLSubType_id
  JOIN tblOutletTypes ot ON ot.OLtype_id = st.OLtype_id
  WHERE (IFNULL(@RegionID, '') = '' OR instr(replace(replace(@RegionID, '(', ','), ')', ','), ',' || d.Region_Id || ',') > 0)
    AND (IFNULL(@DistrictID, '') = '' OR instr(replace(replace(@DistrictID, '(', ','), ')', ','), ',' || d.District_Id || ',') > 0)
    AND (IFNULL(@CityId, '') = '' OR instr(replace(replace(@CityId, '(', ','), ')', ','), ',' || c.City_Id || ',') > 0)
    AND (IFNULL(@M4Id, '') = '' OR instr(replace(replace(@M4Id, '(', ','), ')', ','), ',' || m3.Parent_id || ',') > 0)
    AND (IFNULL(@M3Id, '') = '' OR instr(replace(replace(@M3Id, '(', ','), ')', ','), ',' || m3.Staff_id || ',') > 0)
    AND (IFNULL(@M2Id, '') = '' OR instr(replace(replace(@M2Id, '(', ','), ')', ','), ',' || m2.Staff_id || ',') > 0)
    AND (IFNULL(@CustID, '') = '' OR instr(replace(replace(@CustID, '(', ','), ')', ','), ',' || o.Distr_id || ',') > 0)
    AND (IFNULL(@TypeTTId, '') = '' OR instr(replace(replace(@TypeTTId, '(', ','), ')', ','), ',' || ot.OLtype_id || ',') > 0)
    AND (IFNULL(@SubTypeTTId, '') = '' OR instr(replace(replace(@SubTypeTTId, '(', ','), ')', ','), ',' || st.OLSubType_id || ',') > 0)
    AND (IFNULL(@Category, '') = '' OR instr(replace(replace(@Category, '(', ','), ')', ','), ',' || o.Category_id || ',') > 0)),
sku AS (
  SELECT p4.Product_id AS SKU_id, p3.Product_id AS Combi_id, p2.Product_id AS Sort_id, p1.Product_id AS Brand_id
  FROM RPTC_Product p4
  JOIN RPTC_Product p3 ON p3.Product_id = p4.Parent_id
  JOIN RPTC_Product p2 ON p2.Product_id = p3.Parent_id
  JOIN RPTC_Product p1 ON p1.Product_id = p2.Parent_id
  WHERE p4.Level = 4),
price AS (
  SELECT pc.OL_id, pc.PTC, pc.Volume,
         CASE WHEN date(pc.CheckDate) BETWEEN date(@Period1Begin) AND date(@Period1End) THEN 1
              WHEN date(pc.CheckDate) BETWEEN date(@Period2Begin) AND date(@Period2End) THEN 2 END AS Period,
         CASE WHEN (IFNULL(@SKU1_P1, '') || IFNULL(@SKU1_P2, '') || IFNULL(@SKU1_P3, '') || IFNULL(@SKU1_P4, '') <> '')
      AND (IFNULL(@SKU1_P1, '') = '' OR instr(replace(replace(@SKU1_P1, '(', ','), ')', ','), ',' || s.Brand_id || ',') > 0)
      AND (IFNULL(@SKU1_P2, '') = '' OR instr(replace(replace(@SKU1_P2, '(', ','), ')', ','), ',' || s.Sort_id || ',') > 0)
      AND (IFNULL(@SKU1_P3, '') = '' OR instr(replace(replace(@SKU1_P3, '(', ','), ')', ','), ',' || s.Combi_id || ',') > 0)
      AND (IFNULL(@SKU1_P4, '') = '' OR instr(replace(replace(@SKU1_P4, '(', ','), ')', ','), ',' || s.SKU_id || ',') > 0) THEN 1 ELSE 0 END AS IsSKU1,
         CASE WHEN (IFNULL(@SKU2_P1, '') || IFNULL(@SKU2_P2, '') || IFNULL(@SKU2_P3, '') || IFNULL(@SKU2_P4, '') <> '')
      AND (IFNULL(@SKU2_P1, '') = '' OR instr(replace(replace(@SKU2_P1, '(', ','), ')', ','), ',' || s.Brand_id || ',') > 0)
      AND (IFNULL(@SKU2_P2, '') = '' OR instr(replace(replace(@SKU2_P2, '(', ','), ')', ','), ',' || s.Sort_id || ',') > 0)
      AND (IFNULL(@SKU2_P3, '') = '' OR instr(replace(replace(@SKU2_P3, '(', ','), ')', ','), ',' || s.Combi_id || ',') > 0)
      AND (IFNULL(@SKU2_P4, '') = '' OR instr(replace(replace(@SKU2_P4, '(', ','), ')', ','), ',' || s.SKU_id || ',') > 0) THEN 1 ELSE 0 END AS IsSKU2
  FROM RPTC_PriceCheck pc
  JOIN sku s ON s.SKU_id = pc.Product_id),
pocs AS (
  SELECT ol.*,
         (SELECT ROUND(AVG(PTC), 2) FROM price p WHERE p.OL_id = ol.OL_id AND p.Period = 1 AND p.IsSKU1 = 1) AS PTC1SKU1,
         (SELECT ROUND(AVG(PTC), 2) FROM price p WHERE p.OL_id = ol.OL_id AND p.Period = 2 AND p.IsSKU1 = 1) AS PTC2SKU1,
         (SELECT ROUND(AVG(PTC), 2) FROM price p WHERE p.OL_id = ol.OL_id AND p.Period = 1 AND p.IsSKU2 = 1) AS PTC1SKU2,
         (SELECT ROUND(AVG(PTC), 2) FROM price p WHERE p.OL_id = ol.OL_id AND p.Period = 2 AND p.IsSKU2 = 1) AS PTC2SKU2,
         (SELECT SUM(Volume) FROM price p WHERE p.OL_id = ol.OL_id AND p.Period = 1 AND p.IsSKU1 = 1) AS VOL1SKU1,
         (SELECT SUM(Volume) FROM price p WHERE p.OL_id = ol.OL_id AND p.Period = 2 AND p.IsSKU1 = 1) AS VOL2SKU1
  FROM ol)
, rptc AS (
  SELECT PTC1SKU1, PTC2SKU1, PTC1SKU2, PTC2SKU2, 100.0 * PTC1SKU1 / PTC1SKU2 AS R1, 100.0 * PTC2SKU1 / PTC2SKU2 AS R2
  FROM pocs WHERE PTC1SKU1 IS NOT NULL AND PTC2SKU1 IS NOT NULL AND PTC1SKU2 IS NOT NULL AND PTC2SKU2 IS NOT NULL),
classed AS (
  SELECT *, CASE WHEN ROUND(R2 - R1, 2) < 0 THEN 1 WHEN ROUND(R2 - R1, 2) = 0 THEN 2 ELSE 3 END AS Class FROM rptc),
classes (Class, DataText) AS (VALUES (1, 'lessZero'), (2, 'equalZero'), (3, 'greaterZero'))
SELECT k.DataText,
       ROUND(AVG(PTC1SKU1), 2) AS "SKU1PTC1:decimal(10,2)", ROUND(AVG(PTC2SKU1), 2) AS "SKU1PTC2:decimal(10,2)",
       ROUND(AVG(PTC2SKU1 - PTC1SKU1), 2) AS "SKU1Change:decimal(10,2)",
       ROUND(100.0 * AVG(PTC2SKU1 - PTC1SKU1) / AVG(PTC1SKU1), 2) AS "SKU1ChangePercent:decimal(10,2)",
       ROUND(AVG(PTC1SKU2), 2) AS "SKU2PTC1:decimal(10,2)", ROUND(AVG(PTC2SKU2), 2) AS "SKU2PTC2:decimal(10,2)",
       ROUND(AVG(PTC2SKU2 - PTC1SKU2), 2) AS "SKU2Change:decimal(10,2)",
       ROUND(100.0 * AVG(PTC2SKU2 - PTC1SKU2) / AVG(PTC1SKU2), 2) AS "SKU2ChangePercent:decimal(10,2)",
       ROUND(AVG(R1), 2) AS "RPTCST1:decimal(10,2)", ROUND(AVG(R2), 2) AS "RPTCST2:decimal(10,2)",
       ROUND(AVG(R2 - R1), 2) AS "RPTCChange:decimal(10,2)", ROUND(100.0 * AVG(R2 - R1) / AVG(R1), 2) AS "RPTCChangePercent:decimal(10,2)"
FROM classes k LEFT JOIN classed c ON c.Class = k.Class
GROUP BY k.Class, k.DataText
ORDER BY k.Class;
