-- SKUs of budget files as "BRAND SIZE TYPE" (upper case) with the product each stands for.
SELECT UPPER(m.SpecName || ' ' || m.PackSize || ' ' || m.PackType) AS SKU, m.Product_Id, p.ProductName
FROM BM_SKUMapping m JOIN BM_Product p ON p.Product_Id = m.Product_Id ORDER BY SKU;
