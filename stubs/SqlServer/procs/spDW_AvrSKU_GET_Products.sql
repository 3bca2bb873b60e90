-- The products whose ids are in the comma-separated @ProductIdList.
SELECT pr.ProductID, pr.ProductName, p.PackageName, pr.MinShipment
  FROM AS_Product pr JOIN AS_Package p ON p.PackageID = pr.PackageID
 WHERE instr(',' || @ProductIdList || ',', ',' || pr.ProductID || ',') > 0
 ORDER BY p.PackageName, pr.ProductName;
