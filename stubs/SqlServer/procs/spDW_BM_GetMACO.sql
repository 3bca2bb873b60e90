-- MACO of every region and product in @Dt_Year.
SELECT m.Region_id, t.TerritoryName AS Region_name, m.Product_Id, p.ProductName, m.LE, m.BUDGET,
       m.M1, m.M2, m.M3, m.M4, m.M5, m.M6, m.M7, m.M8, m.M9, m.M10, m.M11, m.M12
FROM BM_MACO m LEFT JOIN DW_Territory t ON t.Territory_id = m.Region_id LEFT JOIN BM_Product p ON p.Product_Id = m.Product_Id
WHERE m.Dt_Year = @Dt_Year
ORDER BY t.TerritoryName, p.ProductName;
