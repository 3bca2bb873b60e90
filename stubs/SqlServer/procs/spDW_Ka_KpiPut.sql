-- Saves the two KPI SKU groups and their types of a DSM for a month.
INSERT OR REPLACE INTO KA_KpiSettings (DSM_ID, StartDate, ProductCnTop_Id1, ProductCnTop_Id2, Type1, Type2)
VALUES (@DSM_ID, date(@StartDate), @ProductCnTop_Id1, @ProductCnTop_Id2, @Type1, @Type2);
