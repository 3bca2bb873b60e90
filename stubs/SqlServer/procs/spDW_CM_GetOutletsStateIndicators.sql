-- State indicators of the outlets of @OUTLETS_LIST (comma-separated), or of the contract's promotional outlets when the list is empty;
-- values as text with the caller's decimal separator.
WITH o AS (SELECT * FROM CM_Outlet
  WHERE CASE WHEN IFNULL(@OUTLETS_LIST, '') <> '' THEN ',' || replace(@OUTLETS_LIST, ' ', '') || ',' LIKE '%,' || OL_ID || ',%'
             ELSE OL_ID IN (SELECT OL_ID FROM CM_ContractOutlet WHERE CONTRACT_ID = @CONTRACT_ID AND IS_CONTROL = 0) END),
t(cnt, dal, maco, equipped) AS (SELECT COUNT(*), IFNULL(SUM(DAL_MONTH), 0),
  CASE WHEN SUM(DAL_MONTH) > 0 THEN SUM(DAL_MONTH * MACO_PER_DAL) / SUM(DAL_MONTH) ELSE 0 END,
  (SELECT COUNT(DISTINCT OL_ID) FROM CM_OutletEquipment WHERE OL_ID IN (SELECT OL_ID FROM o)) FROM o)
SELECT 1 AS INDICATOR_ID, 'Число точек' AS INDICATOR, CAST(cnt AS text) AS "VALUE:nvarchar" FROM t
UNION ALL SELECT 2, 'Продажи, дал/мес', replace(printf('%.2f', dal), '.', IFNULL(NULLIF(@PREFFERED_DECIMAL_SEPARATOR, ''), '.')) FROM t
UNION ALL SELECT 3, 'MACO на дал', replace(printf('%.2f', maco), '.', IFNULL(NULLIF(@PREFFERED_DECIMAL_SEPARATOR, ''), '.')) FROM t
UNION ALL SELECT 4, 'Точек с оборудованием', CAST(equipped AS text) FROM t;
