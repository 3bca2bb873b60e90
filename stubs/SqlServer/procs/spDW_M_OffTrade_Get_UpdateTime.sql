-- Time the off-trade data were last loaded on a date (the latest load when no date is given).
SELECT Prefvalue FROM SV_UpdateTime
 WHERE @Date IS NULL OR date(Date) = date(@Date)
 ORDER BY Prefvalue DESC LIMIT 1;
