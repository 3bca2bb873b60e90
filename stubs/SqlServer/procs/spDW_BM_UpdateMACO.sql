-- Writes the MACO of region @Region_id and product @Product_Id in @Dt_Year (a new row or over the old one); a value sent
-- as NULL keeps the value stored.
SELECT raiserror('No such region or product') AS "@check"
WHERE NOT EXISTS (SELECT 1 FROM DW_Territory WHERE Territory_id = @Region_id) OR NOT EXISTS (SELECT 1 FROM BM_Product WHERE Product_Id = @Product_Id);
INSERT OR IGNORE INTO BM_MACO (Region_id, Product_Id, Dt_Year) VALUES (@Region_id, @Product_Id, @Dt_Year);
UPDATE BM_MACO SET LE = IFNULL(@LE, LE), BUDGET = IFNULL(@BUDGET, BUDGET), M1 = IFNULL(@M1, M1), M2 = IFNULL(@M2, M2),
    M3 = IFNULL(@M3, M3), M4 = IFNULL(@M4, M4), M5 = IFNULL(@M5, M5), M6 = IFNULL(@M6, M6), M7 = IFNULL(@M7, M7),
    M8 = IFNULL(@M8, M8), M9 = IFNULL(@M9, M9), M10 = IFNULL(@M10, M10), M11 = IFNULL(@M11, M11), M12 = IFNULL(@M12, M12)
WHERE Region_id = @Region_id AND Product_Id = @Product_Id AND Dt_Year = @Dt_Year;
