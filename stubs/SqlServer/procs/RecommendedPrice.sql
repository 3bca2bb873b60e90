-- EVDATRA.RecommendedPrice: per product, its recommended price and the shelf prices found at the visits of the chosen months
-- (comma separated year*100+month) with the staff type's (Is_Merch) KPIs, in the whole country (StaffLevel_ID 0) or the region
-- @ID: their average, count and the percent at or under the recommended price.
SELECT p.ProductName, p.RecommendedPrice AS "RecommendedPrice:decimal(10,2)", ROUND(AVG(c.RealPrice), 2) AS "RealPrice:decimal(10,2)",
 COUNT(*) AS "ChecksCount:int", ROUND(100.0 * SUM(c.RealPrice <= p.RecommendedPrice) / COUNT(*), 1) AS "Executed:float"
FROM EVDATRA_PriceCheck AS c JOIN EVDATRA_Visit AS v ON v.Visit_ID = c.Visit_ID JOIN EVDATRA_KPI AS k ON k.KPI_ID = v.KPI_ID
 JOIN EVDATRA_Product AS p ON p.Product_ID = c.Product_ID
WHERE instr(',' || @Months || ',', ',' || strftime('%Y%m', v.VisitDate) || ',') > 0 AND (@StaffLevel_ID = 0 OR v.Region_id = @ID)
 AND k.Is_Merch = @Is_Merch
GROUP BY p.Product_ID ORDER BY p.ProductName;
