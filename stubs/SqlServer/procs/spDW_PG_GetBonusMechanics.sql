-- Bonus mechanics of activity @Action_ID: the discount columns plus the bonus product, correction rate and maximal discount.
SELECT m.ID, m.Action_ID, m.ProductCn_ID, p.ProductCnName, m.ConcurrentCn_ID, c.ConcurrentCnName, m.PriceType_ID, t.PriceTypeName, m.Price, m.Overvalue,
       m.BonusProduct_ID, b.ProductCnName AS BonusProductName, m.CorrectionRate, m.MaxDiscountPrc
  FROM PG_Mechanics m LEFT JOIN PG_ProductCn p ON p.ProductCn_ID = m.ProductCn_ID LEFT JOIN PG_ConcurrentCn c ON c.ConcurrentCn_ID = m.ConcurrentCn_ID
  LEFT JOIN PG_PriceType t ON t.PriceType_ID = m.PriceType_ID LEFT JOIN PG_ProductCn b ON b.ProductCn_ID = m.BonusProduct_ID
 WHERE m.Action_ID = @Action_ID AND m.isBonus = 1 ORDER BY m.ID;
