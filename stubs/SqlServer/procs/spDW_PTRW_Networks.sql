-- Chains with their code and country.
SELECT Network_id, Network_Name, GrdCode, Country_id FROM PTRW_Networks ORDER BY Network_Name;
