-- Settlements of the district of the given kind.
SELECT ID, NAME FROM CCM_Settlement WHERE DISTRICT_ID = @District_ID AND SETTLEMENT_TYPE = @Settlement_Type ORDER BY NAME;
