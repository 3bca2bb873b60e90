-- EVDATRA.Check_Run_EVDATRA_Reports: refuses (severity 15, state 100) a login without a report user level of 1 or 2.
SELECT raiserror('Построение отчетов EVDATRA недоступно пользователю ' || suser_sname(), 15, 100) AS "@check"
WHERE IFNULL((SELECT UserLevel FROM DW_URM_User WHERE Login = suser_sname()), 99) > 2;
