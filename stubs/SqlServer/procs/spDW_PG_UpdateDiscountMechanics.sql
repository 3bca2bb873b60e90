-- Stores discount mechanic @ID of activity @Action_ID (a new one when @ID is 0/NULL) of a known product; a price type above 2 needs a competitor product.
SELECT raiserror('Неизвестный продукт ' || IFNULL(@ProductCn_ID, 'NULL')) AS "@check" WHERE NOT EXISTS (SELECT 1 FROM PG_ProductCn WHERE ProductCn_ID = @ProductCn_ID);
SELECT raiserror('Не указан продукт конкурента') AS "@check" WHERE @PriceType_ID > 2 AND IFNULL(@ConcurrentCn_ID, 0) = 0;
UPDATE PG_Mechanics SET Action_ID = @Action_ID, ProductCn_ID = @ProductCn_ID, ConcurrentCn_ID = @ConcurrentCn_ID, PriceType_ID = @PriceType_ID,
       Price = @Price, Overvalue = @Overvalue, isBonus = 0, BonusProduct_ID = NULL, CorrectionRate = NULL, MaxDiscountPrc = NULL
 WHERE ID = @ID;
INSERT INTO PG_Mechanics (Action_ID, ProductCn_ID, ConcurrentCn_ID, PriceType_ID, Price, Overvalue, isBonus)
SELECT @Action_ID, @ProductCn_ID, @ConcurrentCn_ID, @PriceType_ID, @Price, @Overvalue, 0 WHERE IFNULL(@ID, 0) = 0;
