-- Contract statuses.
SELECT ID, NAME FROM CM_ContractStatus ORDER BY ID;
