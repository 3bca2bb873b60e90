-- Kinds of settlement.
SELECT ID, NAME FROM CCM_SettlementType ORDER BY ID;
