-- The contract's expenses plan, as spDW_CM_SetExpensesPlan stores it.
SELECT EXPENSE_NAME, MONTH_NUM AS "MONTH_NUM:int", EXPENSE_SUM AS "EXPENSE_SUM:decimal(12,2)" FROM CM_ContractExpense
WHERE CONTRACT_ID = @CONTRACT_ID ORDER BY MONTH_NUM, EXPENSE_NAME;
