-- Budget years, the latest first (@UserLogin NULL: the current login, who sees every year).
SELECT Year FROM BM_Year ORDER BY Year DESC;
