-- Combi products that can be given as a bonus.
SELECT ProductCn_ID AS BonusProduct_ID, ProductCnName AS BonusProductName FROM PG_ProductCn WHERE isBonus = 1 ORDER BY ProductCnName;
