-- Budget owners.
SELECT ID, NAME FROM CM_BudgetOwner ORDER BY ID;
