-- Adds (@RKPI_ID <= 0) or changes a rating KPI on a plan column (type 1); returns its id.
SELECT raiserror('Вес должен быть от 0 до 1') AS "@check" WHERE @Weight < 0 OR @Weight > 1;
UPDATE MM_RatingKPI SET M3_ID = @M3_ID, Channel_ID = @Channel_ID, KpiType_ID = 1, Column_ID = @Column_ID, Weight = @Weight, CapsChannel_ID = NULL, ProductGroup_ID = NULL
WHERE RKPI_ID = @RKPI_ID;
INSERT INTO MM_RatingKPI (Date, Country_ID, M3_ID, Channel_ID, KpiType_ID, Column_ID, Weight)
SELECT date(@Date, 'start of month'), @Country_ID, @M3_ID, @Channel_ID, 1, @Column_ID, @Weight WHERE IFNULL(@RKPI_ID, 0) <= 0;
SELECT CASE WHEN IFNULL(@RKPI_ID, 0) > 0 THEN @RKPI_ID ELSE last_insert_rowid() END AS "RKPI_ID:int";
