-- Price types of mechanics (above 2 a competitor product is needed).
SELECT PriceType_ID, PriceTypeName FROM PG_PriceType ORDER BY PriceType_ID;
