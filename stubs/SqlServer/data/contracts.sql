-- Contract management (ContractMgmt, ContractMgmtClients): contract clients, their outlets, contracts with their outlets, advert, budget plan and conditions.
CREATE TABLE CM_Client (ID int PRIMARY KEY, NAME nvarchar(100), LEGAL_NAME nvarchar(100), CHANNEL_ID int);
INSERT INTO CM_Client VALUES (1, 'Бар "Пинта"', 'ООО Пинта', 1), (2, 'Сеть "Продукты 24"', 'ООО Продукты-24', 2),
 (3, 'Ресторан "Волга"', 'ИП Волгин В.В.', 1), (4, 'Гипермаркет "Южный"', 'АО Южный', 3);

-- Outlets of the clients with their average monthly sales (dal) and MACO per dal.
CREATE TABLE CM_Outlet (OL_ID bigint PRIMARY KEY, CLIENT_ID int, OL_NAME nvarchar(100), OL_ADDRESS nvarchar(200), CHANNEL_ID int,
 DAL_MONTH decimal(10,2), MACO_PER_DAL decimal(10,2));
INSERT INTO CM_Outlet VALUES
 (5001, 1, 'Пинта на Ленина', 'Подольск, ул. Ленина, 5', 1, 120.5, 38.2),
 (5002, 1, 'Пинта у вокзала', 'Подольск, Вокзальная пл., 1', 1, 80, 41),
 (5003, 1, 'Пинта Химки', 'Химки, ул. Мира, 12', 1, 95, 39.5),
 (5004, 2, 'Продукты 24 №1', 'Тула, пр. Ленина, 40', 2, 310, 22.4),
 (5005, 2, 'Продукты 24 №2', 'Тула, ул. Советская, 3', 2, 270, 23),
 (5006, 3, 'Волга', 'Химки, наб. Волги, 2', 1, 60, 45),
 (5007, 3, 'Волга-летник', 'Химки, наб. Волги, 2а', 1, 35, 44),
 (5008, 4, 'Южный-1', 'Сочи, Курортный пр., 100', 3, 900, 18.7),
 (5009, 1, 'Пинта-магазин', 'Подольск, ул. Ленина, 7', 2, 50, 25);

CREATE TABLE CM_ContractStatus (ID int PRIMARY KEY, NAME nvarchar(50));
INSERT INTO CM_ContractStatus VALUES (1, 'Новый'), (2, 'На согласовании'), (3, 'Согласован'), (4, 'Отклонен'), (5, 'Действует'), (6, 'Закрыт');
-- Allowed status changes.
CREATE TABLE CM_StatusTransition (FROM_ID int, TO_ID int);
INSERT INTO CM_StatusTransition VALUES (1, 2), (2, 3), (2, 4), (4, 2), (3, 5), (5, 6);

CREATE TABLE CM_PaymentSchema (ID int PRIMARY KEY, NAME nvarchar(50));
INSERT INTO CM_PaymentSchema VALUES (0, 'Ежемесячно'), (1, 'Ежеквартально');
CREATE TABLE CM_PaymentKind (ID int PRIMARY KEY, NAME nvarchar(50));
INSERT INTO CM_PaymentKind VALUES (2, 'Предоплата'), (3, 'Постоплата'), (4, 'Смешанная');
CREATE TABLE CM_BudgetType (ID int PRIMARY KEY, NAME nvarchar(50));
INSERT INTO CM_BudgetType VALUES (1, 'Бюджет'), (2, 'Расход не в бюджет');
CREATE TABLE CM_BudgetOwner (ID int PRIMARY KEY, NAME nvarchar(50));
INSERT INTO CM_BudgetOwner VALUES (1, 'Отдел продаж On trade'), (2, 'Отдел продаж Off trade'), (3, 'Маркетинг');

-- Access to the module per login (0 read only, 2 read/write).
CREATE TABLE CM_Access (LOGIN nvarchar(128), ACCESS_LEVEL int);
INSERT INTO CM_Access VALUES ('tester', 2), ('admin', 2), ('ivanov', 0);

CREATE TABLE CM_Contract (ID integer PRIMARY KEY, CLIENT_ID int, CHANNEL_ID int, CONTRACT_NUM nvarchar(50), PLANNED_SIGN_DATE date,
 CONTRACT_LENGTH int, CONTRACT_SUM decimal(14,2), STATUS_ID int, PAYMENT_SCHEMA_ID int, PAYMENT_KIND_ID int, BUDGET_TYPE_ID int,
 BUDGET_OWNER_ID int, RESPONSIBLE nvarchar(100), CREATED datetime, ADVERTISMENT_DESCRIPTION nvarchar(500), SPONSOR_COMPANY nvarchar(100),
 ALLOW_ADD_SKU bit, VOLUME_PLAN decimal(14,2));
INSERT INTO CM_Contract VALUES
 (1, 1, 1, 'ДС-2024/001', '2024-02-01', 6, 120000, 5, 0, 2, 1, 1, 'Орлова О.О. (M2)', '2024-01-15 10:00:00', 'Брендирование зала', 'ООО Пинта', 1, 1773),
 (2, 2, 2, 'ДС-2024/002', '2024-03-01', 3, 45000, 2, 1, 3, 1, 2, 'Зайцева З.З. (M2)', '2024-02-20 12:30:00', NULL, NULL, 0, 1740),
 (3, 3, 1, 'ДС-2024/003', '2024-04-01', 4, 30000, 1, 0, 4, 2, 3, 'Орлова О.О. (M2)', '2024-03-05 09:15:00', NULL, NULL, 0, 0),
 (4, 4, 3, 'ДС-2023/010', '2023-01-01', 12, 500000, 6, 1, 2, 1, 3, 'Директор по продажам', '2022-12-01 16:00:00', 'Промо-стойки', 'АО Южный', 1, 10800);

CREATE TABLE CM_ContractOutlet (CONTRACT_ID int, OL_ID bigint, IS_CONTROL bit, COMMENT nvarchar(200));
INSERT INTO CM_ContractOutlet VALUES (1, 5001, 0, NULL), (1, 5002, 0, 'Летняя веранда'), (1, 5003, 1, NULL),
 (2, 5004, 0, NULL), (2, 5005, 0, NULL), (4, 5008, 0, NULL);

CREATE TABLE CM_AdvertActivity (ID int PRIMARY KEY, NAME nvarchar(100));
INSERT INTO CM_AdvertActivity VALUES (1, 'Дегустация'), (2, 'Футбольная трансляция'), (3, 'Пивной фестиваль'), (4, 'Розыгрыш призов');
CREATE TABLE CM_ContractAdvertActivity (CONTRACT_ID int, ACTIVITY_ID int, EVENT_DATE datetime, COST decimal(12,2));
INSERT INTO CM_ContractAdvertActivity VALUES (1, 1, '2024-03-10', 5000), (1, 2, '2024-06-14', 12000), (4, 3, '2023-07-01', 80000);
CREATE TABLE CM_AdvertMedium (ID int PRIMARY KEY, NAME nvarchar(100));
INSERT INTO CM_AdvertMedium VALUES (1, 'Вывеска'), (2, 'Зонты'), (3, 'Меню-холдеры'), (4, 'Бирдекели');
CREATE TABLE CM_ContractAdvertMedium (CONTRACT_ID int, MEDIUM_ID int, QTY int);
INSERT INTO CM_ContractAdvertMedium VALUES (1, 1, 2), (1, 2, 10), (4, 3, 50);

-- Planned costs per month of the contract (MONTH_NUM 1 = month of the planned sign date).
CREATE TABLE CM_ContractBudgetPlan (CONTRACT_ID int, MONTH_NUM int, PLAN_SUM decimal(12,2));
INSERT INTO CM_ContractBudgetPlan VALUES (1, 1, 20000), (1, 2, 20000), (1, 3, 20000), (1, 4, 20000), (1, 5, 20000), (1, 6, 20000),
 (2, 1, 15000), (2, 2, 15000), (2, 3, 15000), (3, 1, 7500), (3, 2, 7500);

-- Conditions tree: the common template (CONTRACT_ID NULL) with the values of each contract.
CREATE TABLE CM_Condition (ID int PRIMARY KEY, PARENT_ID int, NAME nvarchar(100));
INSERT INTO CM_Condition VALUES (1, 0, 'Ассортимент'), (2, 1, 'Доля разливного пива, %'), (3, 1, 'Число SKU в меню'),
 (4, 0, 'Объем'), (5, 4, 'План продаж, дал/мес'), (6, 0, 'Эксклюзивность');
CREATE TABLE CM_ContractCondition (CONTRACT_ID int, CONDITION_ID int, VALUE nvarchar(50));
INSERT INTO CM_ContractCondition VALUES (1, 2, '70'), (1, 3, '6'), (1, 5, '300'), (1, 6, 'да'), (2, 5, '580'), (4, 5, '900');
INSERT INTO CM_Access VALUES ('reports', 2);
-- Past monthly sales of the outlets (own beer), their past distributors and the equipment they hold.
CREATE TABLE CM_OutletMonthSale (OL_ID bigint, MONTH date, DAL decimal(10,2));
INSERT INTO CM_OutletMonthSale VALUES (5001, '2023-11-01', 110), (5001, '2023-12-01', 125), (5001, '2024-01-01', 126.5), (5002, '2023-12-01', 75),
 (5002, '2024-01-01', 85), (5003, '2024-01-01', 95), (5004, '2024-01-01', 300), (5004, '2024-02-01', 320), (5005, '2024-02-01', 270),
 (5006, '2024-02-01', 60), (5008, '2022-11-01', 880), (5008, '2022-12-01', 920), (5009, '2024-01-01', 50);
CREATE TABLE CM_OutletDistributor (OL_ID bigint, DISTR_ID int, LAST_DELIVERY date, DAL decimal(10,2));
INSERT INTO CM_OutletDistributor VALUES (5001, 601, '2024-01-20', 300), (5002, 601, '2024-01-25', 160), (5003, 601, '2023-12-28', 95),
 (5003, 602, '2024-01-15', 40), (5004, 602, '2024-02-10', 620), (5005, 602, '2024-02-12', 270), (5008, 603, '2022-12-30', 1800), (5009, 601, '2024-01-30', 50);
CREATE TABLE CM_OutletEquipment (OL_ID bigint, EQUIPMENT nvarchar(100), QTY int, INSTALLED date);
INSERT INTO CM_OutletEquipment VALUES (5001, 'Пивная колонна', 2, '2022-05-10'), (5001, 'Холодильник', 1, '2023-03-01'),
 (5002, 'Пивная колонна', 1, '2023-06-15'), (5004, 'Холодильник', 3, '2021-09-01'), (5008, 'Холодильник', 10, '2020-02-01');

-- Competitors' brands, their contracts with the client's outlets and their sales there.
CREATE TABLE CM_ConcurrentBrand (ID int PRIMARY KEY, NAME nvarchar(100));
INSERT INTO CM_ConcurrentBrand VALUES (1, 'Балтика'), (2, 'Жигулевское'), (3, 'Хейнекен');
CREATE TABLE CM_ConcurrentContract (CONTRACT_ID int, BRAND_ID int, CONTRACT_END date, BONUS_SUM decimal(12,2), DESCRIPTION nvarchar(200));
INSERT INTO CM_ConcurrentContract VALUES (1, 1, '2024-06-30', 30000, 'Эксклюзив на разлив'), (1, 3, '2024-12-31', 15000, NULL), (2, 2, '2024-05-31', 10000, NULL);
CREATE TABLE CM_ContractConcurrentSales (CONTRACT_ID int, BRAND_ID int, AVG_DAL decimal(10,2));
INSERT INTO CM_ContractConcurrentSales VALUES (1, 1, 60), (1, 3, 25), (2, 2, 140);

-- Photos and documents of the contracts.
CREATE TABLE CM_ContractPhoto (ID integer PRIMARY KEY, CONTRACT_ID int, NAME nvarchar(200), DATA varbinary, CREATED datetime);
INSERT INTO CM_ContractPhoto VALUES (1, 1, 'Фасад.jpg', X'FFD8FFE000104A464946', '2024-01-16 11:00:00'), (2, 1, 'Зал.jpg', X'FFD8FFE1', '2024-01-16 11:05:00');

-- Advertisement: planned changes of the mediums and planned promotional activities by month of the term.
CREATE TABLE CM_ContractAdvertChange (CONTRACT_ID int, MEDIUM_ID int, PLANNED_DATE date, DESCRIPTION nvarchar(200));
INSERT INTO CM_ContractAdvertChange VALUES (1, 1, '2024-04-01', 'Замена вывески на световую'), (1, 4, '2024-05-01', 'Новые бирдекели');
CREATE TABLE CM_ContractPlannedPromo (CONTRACT_ID int, ACTIVITY_ID int, MONTH_NUM int, EVENTS int);
INSERT INTO CM_ContractPlannedPromo VALUES (1, 1, 2, 2), (1, 2, 5, 4), (4, 3, 7, 1);

-- Volume terms by SKU, expenses plan and the summary of the investment indicators of the contracts.
CREATE TABLE CM_ContractVolumeTerm (CONTRACT_ID int, SKU_NAME nvarchar(100), MONTH_DAL decimal(10,2));
INSERT INTO CM_ContractVolumeTerm VALUES (1, 'Светлое 30л кег', 200), (1, 'Темное 30л кег', 95.5), (4, 'Светлое 0,5 ПЭТ', 900);
CREATE TABLE CM_ContractExpense (CONTRACT_ID int, EXPENSE_NAME nvarchar(100), MONTH_NUM int, EXPENSE_SUM decimal(12,2));
INSERT INTO CM_ContractExpense VALUES (1, 'Брендирование', 1, 15000), (1, 'Бонус за объем', 3, 5000), (2, 'Промо-стойка', 1, 8000);
CREATE TABLE CM_ContractIndicatorSummary (CONTRACT_ID int, INDICATOR_ID int, VALUE decimal(14,2));
INSERT INTO CM_ContractIndicatorSummary VALUES (1, 1, 120000), (1, 2, 1773), (1, 3, 67.68);
-- Monthly plans of the investment indicators entered on the investments page (INDICATOR_ID as in IndicatorType, 2 target volume).
CREATE TABLE CM_ContractIndicatorPlan (CONTRACT_ID int, INDICATOR_ID int, MONTH_NUM int, PLAN_VALUE decimal(14,3));
