-- Equipment inventory tool (part 016): inventory types and waves, statuses, warehouse locations and the inventory
-- results of the equipment of equipment.sql (EQ_Equipment, EQ_Geography, EQ_Distributor, EQ_Staff); login rights.
CREATE TABLE POS_InventoryType (InventoryType_ID int PRIMARY KEY, Name nvarchar(50));
INSERT INTO POS_InventoryType VALUES (1, 'Плановая'), (2, 'Внеплановая');

-- Waves: level 5 the year, level 6 the wave.
CREATE TABLE POS_InventoryWave (ID int PRIMARY KEY, ParentID int, Name nvarchar(50), Level int, InventoryType_ID int);
INSERT INTO POS_InventoryWave VALUES (2023, NULL, '2023', 5, NULL), (2024, NULL, '2024', 5, NULL),
 (1, 2023, 'Волна 2023-2', 6, 1), (2, 2024, 'Волна 2024-1', 6, 1), (3, 2024, 'Проверка Тула 2024', 6, 2);

CREATE TABLE POS_InventoryStatus (InventoryStatus_ID tinyint PRIMARY KEY, StatusName nvarchar(50));
INSERT INTO POS_InventoryStatus VALUES (0, 'Не проинвентаризировано'), (1, 'Найдено'), (2, 'Найдено, другой серийный номер'),
 (3, 'Не найдено'), (4, 'Найдено на складе');

-- The equipment to count in each wave; InventoryStatus 0 until it is counted; Mapped once mapping has run over it.
CREATE TABLE POS_InventoryResult (ID int PRIMARY KEY, Wave_ID int, POS_ID int, InventoryStatus tinyint, Serial_No_Found nvarchar(20),
 Comment nvarchar(200), InventoryDate date, Mapped bit);
INSERT INTO POS_InventoryResult VALUES
 (1, 1, 1, 1, 'SN1001', NULL, '2023-10-02', 1), (2, 1, 2, 1, 'SN1002', NULL, '2023-10-02', 1), (3, 1, 4, 3, NULL, 'ТТ закрыта', '2023-10-05', 1),
 (11, 2, 1, 1, 'SN1001', NULL, '2024-04-01', 0), (12, 2, 2, 2, 'SN1092', 'Табличка заменена', '2024-04-01', 0),
 (13, 2, 4, 0, NULL, NULL, NULL, 0), (14, 2, 6, 1, 'SN1006', NULL, '2024-04-03', 0), (15, 2, 7, 4, 'SN1007', NULL, '2024-04-04', 0),
 (16, 2, 5, 0, NULL, NULL, NULL, 0), (21, 3, 4, 1, 'SN1004', NULL, '2024-06-10', 0);

-- Each run of the POS refresh process.
CREATE TABLE POS_RefreshLog (RunAt datetime, Login nvarchar(128));

-- Inventory tool rights per login: R, RW or SA.
CREATE TABLE POS_InventoryToolRight (Login nvarchar(128), Rights nvarchar(2));
INSERT INTO POS_InventoryToolRight VALUES ('reports', 'RW'), ('tester', 'RW'), ('sa', 'SA'), ('guest_user', 'R');
