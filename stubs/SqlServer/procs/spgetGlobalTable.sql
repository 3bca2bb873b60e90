-- Hands out the staging table of a price type (@typeFile: the PtRwTypes name), emptied, through the output @tableNAme.
SELECT raiserror('Неизвестный тип файла цен: ' || IFNULL(@typeFile, 'NULL'))
 WHERE IFNULL(@typeFile, '') NOT IN ('PTRPrices', 'PTWPrices', 'RegularDiscounts', 'RegularDiscountsNet', 'PromoDiscounts', 'PromoDiscountsNet');
DELETE FROM PTRW_Import_PTRPrices WHERE @typeFile = 'PTRPrices';
DELETE FROM PTRW_Import_PTWPrices WHERE @typeFile = 'PTWPrices';
DELETE FROM PTRW_Import_RegularDiscounts WHERE @typeFile = 'RegularDiscounts';
DELETE FROM PTRW_Import_RegularDiscountsNet WHERE @typeFile = 'RegularDiscountsNet';
DELETE FROM PTRW_Import_PromoDiscounts WHERE @typeFile = 'PromoDiscounts';
DELETE FROM PTRW_Import_PromoDiscountsNet WHERE @typeFile = 'PromoDiscountsNet';
SELECT 'PTRW_Import_' || @typeFile AS "@tableNAme";
