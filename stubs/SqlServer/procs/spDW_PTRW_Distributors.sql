-- Distributors with their country.
SELECT DISTR_Id, DISTR_NAME, Country_id FROM PTRW_Distributors ORDER BY DISTR_NAME;
