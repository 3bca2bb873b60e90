-- Sets (or with a NULL value clears) one plan value of an M2 for a plan column; a negative plan or an unknown column/employee is refused.
SELECT raiserror('План не может быть отрицательным') AS "@RETURN_VALUE" WHERE @Value < 0;
SELECT raiserror('Нет такого столбца плана или сотрудника') AS "@RETURN_VALUE" WHERE NOT EXISTS (SELECT 1 FROM MM_PlanColumn WHERE Column_ID = @Column_ID) OR NOT EXISTS (SELECT 1 FROM MM_Staff WHERE Staff_ID = @StaffID);
DELETE FROM MM_MonthlyPlan WHERE Staff_ID = @StaffID AND Column_ID = @Column_ID;
INSERT INTO MM_MonthlyPlan (Staff_ID, Column_ID, Value) SELECT @StaffID, @Column_ID, @Value WHERE @Value IS NOT NULL;
