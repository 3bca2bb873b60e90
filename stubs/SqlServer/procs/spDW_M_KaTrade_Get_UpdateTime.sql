-- Time of the last load of the trade data.
SELECT MAX(Prefvalue) AS "UpdateTime:datetime" FROM SV_UpdateTime;
