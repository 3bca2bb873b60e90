-- Competitor combi products a mechanic's price is set against.
SELECT ConcurrentCn_ID, ConcurrentCnName FROM PG_ConcurrentCn ORDER BY ConcurrentCnName;
