-- Discount mechanics of activity @Action_ID with their product, competitor product and price type names.
SELECT m.ID, m.Action_ID, m.ProductCn_ID, p.ProductCnName, m.ConcurrentCn_ID, c.ConcurrentCnName, m.PriceType_ID, t.PriceTypeName, m.Price, m.Overvalue
  FROM PG_Mechanics m LEFT JOIN PG_ProductCn p ON p.ProductCn_ID = m.ProductCn_ID LEFT JOIN PG_ConcurrentCn c ON c.ConcurrentCn_ID = m.ConcurrentCn_ID
  LEFT JOIN PG_PriceType t ON t.PriceType_ID = m.PriceType_ID
 WHERE m.Action_ID = @Action_ID AND m.isBonus = 0 ORDER BY m.ID;
