-- Product tree of a country: product groups (node_id 100000 + group) with their products below them (is_sku = 1).
SELECT 100000 + g.Group_id AS node_id, NULL AS "parent_id:int", g.ProductCnName AS name, g.HLCode AS code, 0 AS is_sku
  FROM PTRW_ProductGroups g
 WHERE EXISTS (SELECT 1 FROM PTRW_Products p WHERE p.Group_id = g.Group_id AND p.Country_id = CAST(@country_id AS INTEGER))
UNION ALL
SELECT p.Product_id, 100000 + p.Group_id, p.ProductName, p.ProductCode, 1
  FROM PTRW_Products p
 WHERE p.Country_id = CAST(@country_id AS INTEGER)
 ORDER BY is_sku, name;
