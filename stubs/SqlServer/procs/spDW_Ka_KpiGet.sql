-- The two KPI SKU groups and their types of a DSM for the month of @date.
SELECT ProductCnTop_Id1, ProductCnTop_Id2, Type1, Type2 FROM KA_KpiSettings WHERE DSM_ID = @DSM_ID AND StartDate = date(@date, 'start of month');
