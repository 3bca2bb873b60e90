-- Packages with the comma-separated ids of their products.
SELECT p.PackageID, p.PackageName, group_concat(pr.ProductID) AS ProductIdList
  FROM AS_Package p JOIN AS_Product pr ON pr.PackageID = p.PackageID
 GROUP BY p.PackageID, p.PackageName ORDER BY p.PackageName;
