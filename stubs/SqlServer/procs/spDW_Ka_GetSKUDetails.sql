-- The products of the SKU groups in force in the month of @date.
SELECT g.GroupName AS "Группа", p.ProductCnName AS "Продукция"
  FROM KA_SkuGroup g JOIN KA_SkuGroupItem i ON i.ProductCnTop_ID = g.ProductCnTop_ID JOIN tblProductCombine p ON p.ProductCn_Id = i.ProductCn_ID
 WHERE g.StartDate <= date(@date, 'start of month', '+1 month', '-1 day')
 ORDER BY g.GroupRowNum, p.ProductCnName;
