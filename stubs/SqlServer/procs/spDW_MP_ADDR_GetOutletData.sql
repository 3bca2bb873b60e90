-- Known outlets of the comma list @ListOutlets with their region, whether activity @Action_ID has them already (promo or control
-- group) and their sales (dal) in its first base period.
SELECT o.OL_id, o.OL_Name, o.OL_Address, r.TerritoryName AS Region,
       EXISTS (SELECT 1 FROM MP_ActionOutlet WHERE Action_ID = @Action_ID AND OL_id = o.OL_id AND isCnt = 0) AS "InPromo:bit",
       EXISTS (SELECT 1 FROM MP_ActionOutlet WHERE Action_ID = @Action_ID AND OL_id = o.OL_id AND isCnt = 1) AS "InControl:bit",
       (SELECT IFNULL(SUM(s.Volume), 0) FROM MP_OutletSale s JOIN MP_Action a ON a.Action_ID = @Action_ID
         WHERE s.OL_id = o.OL_id AND s.SaleMonth BETWEEN a.Base1_Start AND a.Base1_End) AS "BaseVolume:decimal(12,2)"
  FROM MP_Outlet o LEFT JOIN DW_Territory r ON r.Territory_id = o.Region_id
 WHERE ',' || replace(IFNULL(@ListOutlets, ''), ' ', '') || ',' LIKE '%,' || o.OL_id || ',%'
 ORDER BY o.OL_Name;
