-- Saves one staff's month plan of an SKU group.
INSERT OR REPLACE INTO KA_SKUPlan (Staff_Level, Staff_ID, ProductCnTop_ID, StartDate, TargetSaleMonthly, TargetNumATT)
VALUES (@Staff_level, @Staff_ID, @ProductCnTop_ID, date(@StartDate), @TargetSaleMonthly, @TargetNumATT);
