-- Kinds of taxation.
SELECT ID, NAME FROM CCM_FiscalType ORDER BY ID;
