-- Budget types.
SELECT ID, NAME FROM CM_BudgetType ORDER BY ID;
