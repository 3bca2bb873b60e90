-- Active products, marked when they belong to the SKU group.
SELECT p.ProductCn_Id AS ProductCn_ID, p.ProductCnName,
       EXISTS (SELECT 1 FROM KA_SkuGroupItem i WHERE i.ProductCnTop_ID = @ProductCnTop_ID AND i.ProductCn_ID = p.ProductCn_Id) AS "IsSelected:bit"
  FROM tblProductCombine p WHERE p.Status = 2 ORDER BY p.ProductCnName;
