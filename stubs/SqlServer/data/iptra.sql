-- IPTRA (part 019): the equipment (POS) in outlets of the staff (DW_Staff, common.sql) and its action plan per month: the
-- action, the outlet to move it to, the responsible supervisor (tblSupervisors, svreports.sql) and the status.
-- Access per login: 1 sets actions, 2 also sets statuses; only in open periods.
CREATE TABLE IPTRA_UserAccess (Login nvarchar(128) PRIMARY KEY, AccessLevel int);
INSERT INTO IPTRA_UserAccess VALUES ('tester', 1), ('reports', 2), ('admin', 2);

CREATE TABLE IPTRA_Period (DateFrom date, DateTo date, IsOpen bit);
INSERT INTO IPTRA_Period VALUES ('2024-02-01', '2024-02-29', 0), ('2024-03-01', '2024-03-31', 1), ('2024-04-01', '2024-04-30', 1);

CREATE TABLE IPTRA_Action (Action_ID int PRIMARY KEY, ActionName nvarchar(50), NeedPOC bit);
INSERT INTO IPTRA_Action VALUES (1, 'Оставить', 0), (2, 'Переместить', 1), (3, 'Вывезти на склад', 0), (4, 'Отремонтировать', 0);

CREATE TABLE IPTRA_Status (Status_ID int PRIMARY KEY, StatusName nvarchar(50));
INSERT INTO IPTRA_Status VALUES (1, 'Новое'), (2, 'В работе'), (3, 'Выполнено'), (4, 'Отклонено');

-- Outlets that asked for equipment: where equipment may be moved to.
CREATE TABLE IPTRA_ReallocationPOC (OL_ID bigint PRIMARY KEY, OLName nvarchar(100), OLAddress nvarchar(200));
INSERT INTO IPTRA_ReallocationPOC VALUES (7001, 'Кафе Уют', 'Подольск, ул. Кирова, 5'), (7002, 'Бар Причал', 'Химки, Ленинградское ш., 12'),
 (7003, 'Магазин Колос', 'Тула, ул. Советская, 30');

-- Equipment with the outlet's channel type, the staff member serving the outlet and the monthly volume sold through it.
CREATE TABLE IPTRA_POS (POS_ID int PRIMARY KEY, Invent_No nvarchar(20), EquipmentClass_ID int, OLName nvarchar(100),
 ChanelType_id int, Staff_id int, AvgVolume decimal(10,1));
INSERT INTO IPTRA_POS VALUES
 (501, 'INV-0501', 1, 'Кафе Ромашка', 1, 10111, 2.5), (502, 'INV-0502', 2, 'Кафе Ромашка', 1, 10111, 14.0),
 (503, 'INV-0503', 1, 'Бар Якорь', 1, 10112, 0.8), (504, 'INV-0504', 3, 'Бар Якорь', 1, 10112, 6.2),
 (505, 'INV-0505', 1, 'Ресторан Волга', 1, 1011, 1.1), (506, 'INV-0506', 1, 'Магазин Угловой', 2, 10211, 3.4),
 (507, 'INV-0507', 3, 'Магазин Угловой', 2, 10211, 0.5);

CREATE TABLE IPTRA_ActionPlan (POS_ID int, Month date, Action_ID int, Status_ID int, ReallocationOL_ID bigint, Responsible_ID int,
 ChangedBy nvarchar(128), PRIMARY KEY (POS_ID, Month));
INSERT INTO IPTRA_ActionPlan VALUES (503, '2024-03-01', 2, 2, 7002, 201, 'reports'), (505, '2024-03-01', 4, 1, NULL, 202, 'reports'),
 (501, '2024-02-01', 1, 3, NULL, 201, 'reports');
