-- EVDATRA M1M2 (part 028): the M2's monthly plan of joint visits with each M1 (the editable plan sheet). The staff,
-- routes, outlets, visits and sales the other sheets read are those of svreports.sql.
CREATE TABLE EVDATRA_M2Plan (Merch_id int, MonthID int, PlanVisits int, Comment nvarchar(200), PRIMARY KEY (Merch_id, MonthID));
INSERT INTO EVDATRA_M2Plan VALUES (101, 202403, 4, 'Проверка выкладки'), (102, 202403, 2, NULL), (103, 202403, 3, 'Новые ТТ'), (105, 202403, 5, NULL), (101, 202402, 3, NULL);
