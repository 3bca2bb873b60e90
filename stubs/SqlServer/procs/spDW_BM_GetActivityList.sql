-- Activity types of the budgets.
SELECT Activity_Type, ActivityName FROM BM_ActivityType ORDER BY Activity_Type;
