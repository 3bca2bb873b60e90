-- Adds (@RKPI_ID <= 0) or changes a rating KPI on a CAPS channel and product set (type 2); returns its id.
SELECT raiserror('Вес должен быть от 0 до 1') AS "@check" WHERE @Weight < 0 OR @Weight > 1;
UPDATE MM_RatingKPI SET M3_ID = @M3_ID, Channel_ID = @Channel_ID, KpiType_ID = 2, Column_ID = NULL, Weight = @Weight, CapsChannel_ID = @CapsChannel_ID, ProductGroup_ID = @ProductGroup_ID
WHERE RKPI_ID = @RKPI_ID;
INSERT INTO MM_RatingKPI (Date, Country_ID, M3_ID, Channel_ID, KpiType_ID, Weight, CapsChannel_ID, ProductGroup_ID)
SELECT date(@Date, 'start of month'), @Country_ID, @M3_ID, @Channel_ID, 2, @Weight, @CapsChannel_ID, @ProductGroup_ID WHERE IFNULL(@RKPI_ID, 0) <= 0;
SELECT CASE WHEN IFNULL(@RKPI_ID, 0) > 0 THEN @RKPI_ID ELSE last_insert_rowid() END AS "RKPI_ID:int";
