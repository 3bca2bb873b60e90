-- SV reports (parts 020, 037, 039): staff tree, outlets, routes, visits, orders, sales, debts, tare and outlet activities.
CREATE TABLE SV_Regions (Region_id INT PRIMARY KEY, Region_Name NVARCHAR(50));
INSERT INTO SV_Regions VALUES (1, 'Центр'), (2, 'Юг');

CREATE TABLE SV_Districts (District_id INT PRIMARY KEY, District_Name NVARCHAR(50), Region_id INT);
INSERT INTO SV_Districts VALUES (11, 'Московская обл.', 1), (12, 'Тульская обл.', 1), (21, 'Краснодарский край', 2);

CREATE TABLE SV_Cities (City_id INT PRIMARY KEY, City_Name NVARCHAR(50), District_id INT, Population NVARCHAR(30));
INSERT INTO SV_Cities VALUES (111, 'Подольск', 11, '100-500 тыс.'), (112, 'Химки', 11, '100-500 тыс.'), (121, 'Тула', 12, '> 500 тыс.'), (211, 'Сочи', 21, '> 500 тыс.');

CREATE TABLE SV_Customers (Cust_id INT PRIMARY KEY, Cust_Name NVARCHAR(100));
INSERT INTO SV_Customers VALUES (1, 'ООО Дистрибуция Центр'), (2, 'ООО Южный дистрибьютор');

-- Channels; outlet types belong to one.
CREATE TABLE SV_ChanelTypes (ChanelType_ID INT PRIMARY KEY, ChanelType_Name NVARCHAR(50));
INSERT INTO SV_ChanelTypes VALUES (1, 'Off-trade'), (2, 'On-trade');

CREATE TABLE SV_OutletTypes (OLtype_id INT PRIMARY KEY, OLtype_name NVARCHAR(50), ChanelType_ID INT);
INSERT INTO SV_OutletTypes VALUES (1, 'Магазин', 1), (2, 'Киоск', 1), (3, 'Бар', 2);

CREATE TABLE SV_OutletSubTypes (OLSubType_id INT PRIMARY KEY, OLtype_id INT, OLSubTypeName NVARCHAR(50));
INSERT INTO SV_OutletSubTypes VALUES (11, 1, 'Супермаркет'), (12, 1, 'Минимаркет'), (21, 2, 'Павильон'), (31, 3, 'Пивной бар'), (32, 3, 'Ресторан');

-- Status: 2 active, 9 closed.
CREATE TABLE SV_Outlets (OL_id BIGINT PRIMARY KEY, OL_Code NVARCHAR(20), OLName NVARCHAR(100), OLTradingName NVARCHAR(100),
 OLAddress NVARCHAR(100), OLDeliveryAddress NVARCHAR(100), OLSubType_id INT, City_id INT, Cust_id INT, Area_Name NVARCHAR(50),
 Territory_Type NVARCHAR(20), ProximityFactor NVARCHAR(20), Status INT, OLCardDate DATETIME, OLDirector NVARCHAR(50),
 OLTelephone NVARCHAR(20), OLFax NVARCHAR(20), OLEmail NVARCHAR(50), OLPurchManager NVARCHAR(50), OLMarkManager NVARCHAR(50),
 OLMarkManagerPhone NVARCHAR(20), OLAccountant NVARCHAR(50), OLAccountantPhone NVARCHAR(20), ContractNumber NVARCHAR(20),
 ContractDate DATETIME, RR NVARCHAR(30), BankCode NVARCHAR(10), BankName NVARCHAR(50), BankAddress NVARCHAR(100),
 ZKPO NVARCHAR(10), VATN NVARCHAR(12), IPN NVARCHAR(12), OLSize DECIMAL(10,2), OLWHSize DECIMAL(10,2));
INSERT INTO SV_Outlets VALUES
 (5001, 'A-5001', 'Продукты у дома', 'ООО Ромашка', 'Подольск, ул. Ленина 1', 'Подольск, ул. Ленина 1', 12, 111, 1, 'Центральный', 'Город', 'Близко', 2, '2022-05-10', 'Иванов И.', '111-11-11', '111-11-12', 'romashka@example.org', 'Петрова А.', 'Сидоров В.', '111-11-13', 'Кузнецова Е.', '111-11-14', 'Д-101', '2023-01-15', '40702810000000005001', '044525', 'Банк Центр', 'Москва, ул. Банковская 1', '12345678', '770100000001', '770100000001', 120.5, 40),
 (5002, 'A-5002', 'Гастроном №3', 'ООО Гастроном', 'Подольск, пр. Мира 7', 'Подольск, пр. Мира 7', 11, 111, 1, 'Северный', 'Город', 'Далеко', 2, '2021-11-02', 'Смирнов П.', '111-22-11', '111-22-12', 'gastro@example.org', 'Орлова Н.', 'Белов С.', '111-22-13', 'Фомина О.', '111-22-14', NULL, NULL, '40702810000000005002', '044525', 'Банк Центр', 'Москва, ул. Банковская 1', '22345678', '770100000002', '770100000002', 450, 150),
 (5003, 'A-5003', 'Киоск на остановке', 'ИП Волков', 'Химки, ул. Победы 3', 'Химки, ул. Победы 3а', 21, 112, 1, 'Левобережный', 'Пригород', 'Близко', 2, '2023-02-20', 'Волков Д.', '222-33-11', '', '', 'Волков Д.', 'Волков Д.', '222-33-11', 'Волкова М.', '222-33-12', 'Д-103', '2023-03-01', '40802810000000005003', '044526', 'Банк Подмосковье', 'Химки, ул. Банковская 5', '32345678', '', '500100000003', 8, 2),
 (5004, 'A-5004', 'Бар Хмель', 'ООО Хмель', 'Химки, ул. Мира 10', 'Химки, ул. Мира 10', 31, 112, 1, 'Центральный', 'Пригород', 'Близко', 2, '2020-07-07', 'Зайцев К.', '222-44-11', '222-44-12', 'hmel@example.org', 'Зайцева Л.', 'Зайцев К.', '222-44-11', 'Лебедева И.', '222-44-13', 'Д-104', '2022-06-01', '40702810000000005004', '044526', 'Банк Подмосковье', 'Химки, ул. Банковская 5', '42345678', '500100000004', '500100000004', 80, 20),
 (5005, 'A-5005', 'Универсам Тула', 'ООО Тульский торг', 'Тула, ул. Советская 20', 'Тула, ул. Советская 20', 11, 121, 1, 'Советский', 'Город', 'Далеко', 2, '2019-03-12', 'Морозов А.', '333-11-11', '333-11-12', 'tula@example.org', 'Морозова В.', 'Новиков Г.', '333-11-13', 'Новикова Д.', '333-11-14', 'Д-105', '2021-09-09', '40702810000000005005', '047003', 'Банк Тула', 'Тула, ул. Банковская 2', '52345678', '710100000005', '710100000005', 600, 200),
 (5006, 'A-5006', 'Ресторан Оружейный', 'ООО Оружейный', 'Тула, ул. Металлистов 4', 'Тула, ул. Металлистов 4', 32, 121, 1, 'Центральный', 'Город', 'Близко', 9, '2018-12-01', 'Соколов Б.', '333-22-11', '', 'orug@example.org', 'Соколова Р.', 'Соколов Б.', '333-22-11', 'Павлова Т.', '333-22-12', NULL, NULL, '40702810000000005006', '047003', 'Банк Тула', 'Тула, ул. Банковская 2', '62345678', '710100000006', '710100000006', 150, 30),
 (5007, 'A-5007', 'Мини-маркет Море', 'ИП Козлов', 'Сочи, ул. Приморская 2', 'Сочи, ул. Приморская 2', 12, 211, 2, 'Хостинский', 'Курорт', 'Близко', 2, '2022-08-15', 'Козлов Е.', '444-11-11', '', '', 'Козлов Е.', 'Козлов Е.', '444-11-11', 'Козлова Ж.', '444-11-12', 'Д-107', '2022-09-01', '40802810000000005007', '040349', 'Банк Юг', 'Краснодар, ул. Красная 1', '72345678', '', '230100000007', 60, 15),
 (5008, 'A-5008', 'Пивной бар Волна', 'ООО Волна', 'Сочи, Курортный пр. 50', 'Сочи, Курортный пр. 50', 31, 211, 2, 'Центральный', 'Курорт', 'Далеко', 2, '2021-04-04', 'Егоров З.', '444-22-11', '444-22-12', 'volna@example.org', 'Егорова И.', 'Егоров З.', '444-22-11', 'Титова К.', '444-22-13', 'Д-108', '2021-05-05', '40702810000000005008', '040349', 'Банк Юг', 'Краснодар, ул. Красная 1', '82345678', '230100000008', '230100000008', 90, 25);

CREATE TABLE SV_Equipment (OL_id BIGINT, EquipmentType NVARCHAR(10));
INSERT INTO SV_Equipment VALUES (5001, 'Fridge'), (5002, 'Fridge'), (5002, 'Fridge'), (5002, 'Cooler'), (5004, 'Cooler'), (5005, 'Fridge'), (5007, 'Fridge'), (5008, 'Cooler'), (5008, 'Cooler');

-- Staff: RM (M4) > DSM (M3) > supervisors (M2, tblSupervisors) > merchandisers (M1, tblSyncStatus).
CREATE TABLE SV_RM (RM_id INT PRIMARY KEY, RM_Name NVARCHAR(50));
INSERT INTO SV_RM VALUES (401, 'Орлов Р.М.'), (402, 'Лисицын Р.М.');
CREATE TABLE SV_DSM (DSM_id INT PRIMARY KEY, DSM_Name NVARCHAR(50), RM_id INT);
INSERT INTO SV_DSM VALUES (301, 'Гусев Д.С.', 401), (302, 'Жуков Д.С.', 402);
CREATE TABLE tblSupervisors (Supervisor_id INT PRIMARY KEY, Supervisor_name VARCHAR(50) NOT NULL, UserType_ID INT, Region_Id INT, DLM DATETIME, Status TINYINT, DSM_id INT);
INSERT INTO tblSupervisors VALUES (201, 'Алексеев С.В.', 2, 1, '2024-01-01', 2, 301), (202, 'Борисов С.В.', 2, 1, '2024-01-01', 2, 301), (203, 'Власов С.В.', 2, 2, '2024-01-01', 2, 302);
-- MerchStatus 1 working, 0 fired.
CREATE TABLE tblSyncStatus (Merch_id INT PRIMARY KEY, MerchName VARCHAR(50) NOT NULL, DeviceSerialNumber VARCHAR(256), UserType_ID INT, Supervisor_ID INT, MerchStatus BIT, DLM DATETIME, Status TINYINT);
INSERT INTO tblSyncStatus VALUES
 (101, 'Григорьев М.1', 'PDA-101', 1, 201, 1, '2024-01-01', 2), (102, 'Дмитриев М.1', 'PDA-102', 1, 201, 1, '2024-01-01', 2),
 (103, 'Егорова М.1', 'PDA-103', 1, 202, 1, '2024-01-01', 2), (104, 'Жданов М.1', 'PDA-104', 1, 202, 0, '2024-01-01', 2),
 (105, 'Зуев М.1', 'PDA-105', 1, 203, 1, '2024-01-01', 2), (106, 'Ильин М.1', 'PDA-106', 1, 203, 1, '2024-01-01', 2);
CREATE TABLE tblActivityTypes (ActivityType INT PRIMARY KEY, ActivityTypeName VARCHAR(50) NOT NULL);
INSERT INTO tblActivityTypes VALUES (1, 'Off-trade'), (2, 'On-trade');
CREATE TABLE tblSyncStatusActTypesLinks (Merch_id INT, ActivityType INT, Status TINYINT, DLM DATETIME, PRIMARY KEY (Merch_id, ActivityType));
INSERT INTO tblSyncStatusActTypesLinks VALUES (101, 1, 2, '2024-01-01'), (102, 1, 2, '2024-01-01'), (103, 1, 2, '2024-01-01'), (104, 2, 2, '2024-01-01'), (105, 1, 2, '2024-01-01'), (106, 2, 2, '2024-01-01');
-- Activity types whose staff a report lists (reports of the host's list, Object_ID).
CREATE TABLE SV_ReportActivityTypes (Report_id INT, ActivityType INT);
INSERT INTO SV_ReportActivityTypes VALUES (3701, 1), (3701, 2), (3702, 1);

-- Routes and the week days (strftime %w: 0 Sunday .. 6 Saturday) their outlets are visited on.
CREATE TABLE SV_Routes (Route_id INT PRIMARY KEY, RouteName NVARCHAR(50), Merch_id INT);
INSERT INTO SV_Routes VALUES (1, 'Маршрут Подольск', 101), (2, 'Маршрут Химки', 102), (3, 'Маршрут Химки-бар', 104), (4, 'Маршрут Тула', 103), (5, 'Маршрут Сочи', 105), (6, 'Маршрут Сочи-бар', 106);
CREATE TABLE SV_RouteOutlets (Route_id INT, OL_id BIGINT, WeekDay INT);
INSERT INTO SV_RouteOutlets VALUES (1, 5001, 1), (1, 5001, 4), (1, 5002, 2), (2, 5003, 3), (3, 5004, 5), (4, 5005, 1), (4, 5006, 3), (5, 5007, 2), (5, 5007, 5), (6, 5008, 4);

-- Visits of March 2024: every planned day, except the failed ones below (IsVisited 0, with a reason).
CREATE TABLE SV_Visits (Visit_id INTEGER PRIMARY KEY, Merch_id INT, OL_id BIGINT, Route_id INT, VisitDate DATETIME, BeginTime NVARCHAR(8),
 EndTime NVARCHAR(8), IsVisited INT, IsEffective INT, Reason NVARCHAR(50), NotVisitedComments NVARCHAR(100), Comments NVARCHAR(100));
WITH RECURSIVE d(day) AS (SELECT date('2024-03-01') UNION ALL SELECT date(day, '+1 day') FROM d WHERE day < '2024-03-31')
INSERT INTO SV_Visits (Merch_id, OL_id, Route_id, VisitDate, BeginTime, EndTime, IsVisited, IsEffective, Reason, NotVisitedComments, Comments)
SELECT r.Merch_id, ro.OL_id, r.Route_id, d.day,
       printf('%02d:%02d', 9 + ro.OL_id % 5, (ro.OL_id * 7) % 60), printf('%02d:%02d', 10 + ro.OL_id % 5, (ro.OL_id * 7) % 60 / 2),
       CASE WHEN (CAST(strftime('%d', d.day) AS INT) + ro.OL_id) % 6 = 0 THEN 0 ELSE 1 END,
       CASE WHEN (CAST(strftime('%d', d.day) AS INT) + ro.OL_id) % 3 = 0 THEN 0 ELSE 1 END,
       CASE WHEN (CAST(strftime('%d', d.day) AS INT) + ro.OL_id) % 6 = 0 THEN (CASE ro.OL_id % 2 WHEN 0 THEN 'Закрыто' ELSE 'Нет ЛПР' END) END,
       CASE WHEN (CAST(strftime('%d', d.day) AS INT) + ro.OL_id) % 6 = 0 THEN 'Повторить визит' END,
       CASE WHEN CAST(strftime('%d', d.day) AS INT) % 4 = 0 THEN 'Выкладка в норме' END
  FROM d JOIN SV_RouteOutlets ro ON ro.WeekDay = CAST(strftime('%w', d.day) AS INT) JOIN SV_Routes r ON r.Route_id = ro.Route_id;

CREATE TABLE SV_Products (Product_id INT PRIMARY KEY, ProductName NVARCHAR(50), ProdGroupName NVARCHAR(50), ProdTypeName NVARCHAR(50),
 Unit_Name NVARCHAR(10), Packing_Capacity DECIMAL(10,3), Packing_Type NVARCHAR(20), ProductCnName NVARCHAR(50), IsTop INT);
INSERT INTO SV_Products VALUES
 (1, 'Светлое 0,5 ст.', 'Светлое', 'Пиво', 'дал', 0.5, 'Стекло', 'Светлое классика', 1),
 (2, 'Светлое 1,5 ПЭТ', 'Светлое', 'Пиво', 'дал', 1.5, 'ПЭТ', 'Светлое классика', 1),
 (3, 'Темное 0,5 ст.', 'Темное', 'Пиво', 'дал', 0.5, 'Стекло', 'Темное', 0),
 (4, 'Светлое кега 30', 'Светлое', 'Пиво', 'дал', 30, 'Кега', 'Светлое классика', 1),
 (5, 'Квас 1,0 ПЭТ', 'Квас', 'Безалкогольное', 'дал', 1, 'ПЭТ', 'Квас', 0);

-- Order lines of the effective visits: products 1-3 and 5 in shops and kiosks, 4 (kegs) in bars.
CREATE TABLE SV_OrderLines (Visit_id INT, Product_id INT, OrderedVolume DECIMAL(10,2), OrderedQty DECIMAL(10,2), SoldVolume DECIMAL(10,2),
 ToTakeOffVolume DECIMAL(10,2), RemainsVolume DECIMAL(10,2), RemainsQty DECIMAL(10,2), RecVolume DECIMAL(10,2), RecQty DECIMAL(10,2), UseRecommended INT, IsRecommended INT);
INSERT INTO SV_OrderLines
SELECT v.Visit_id, p.Product_id, (v.Visit_id % 5 + p.Product_id) * 1.5, v.Visit_id % 5 + p.Product_id, (v.Visit_id % 5 + p.Product_id) * 1.2,
       (v.Visit_id % 3) * 0.5, (v.Visit_id % 4 + 1) * 0.75, v.Visit_id % 4 + 1, (v.Visit_id % 5 + p.Product_id + 1) * 1.5, v.Visit_id % 5 + p.Product_id + 1,
       v.Visit_id % 2, CASE WHEN v.Visit_id % 3 = 0 THEN 1 ELSE 0 END
  FROM SV_Visits v JOIN SV_Outlets o ON o.OL_id = v.OL_id JOIN SV_OutletSubTypes st ON st.OLSubType_id = o.OLSubType_id
  JOIN SV_Products p ON (st.OLtype_id = 3 AND p.Product_id = 4) OR (st.OLtype_id <> 3 AND p.Product_id <> 4 AND (p.Product_id + v.Visit_id) % 3 <> 0)
 WHERE v.IsVisited = 1 AND v.IsEffective = 1;

-- Sales and debts per outlet and day (February for the previous month, March for the current one), by debt type.
CREATE TABLE SV_DebtTypes (DebtType_id INT PRIMARY KEY, DebtType_Name NVARCHAR(50));
INSERT INTO SV_DebtTypes VALUES (1, 'Текущая'), (2, 'Просроченная');
CREATE TABLE SV_OutletSales (OL_id BIGINT, Merch_id INT, Route_id INT, Date DATETIME, SalesInCount DECIMAL(10,2), SalesInMoney DECIMAL(12,2),
 DebtInCount DECIMAL(10,2), DebtInMoney DECIMAL(12,2), DebtType_id INT, BottledVolume DECIMAL(10,2), KegVolume DECIMAL(10,2));
INSERT INTO SV_OutletSales
SELECT v.OL_id, v.Merch_id, v.Route_id, v.VisitDate, SUM(ol.SoldVolume), SUM(ol.SoldVolume) * 95, SUM(ol.SoldVolume) * 0.3, SUM(ol.SoldVolume) * 30,
       1 + v.Visit_id % 2, SUM(CASE WHEN ol.Product_id = 4 THEN 0 ELSE ol.SoldVolume END), SUM(CASE WHEN ol.Product_id = 4 THEN ol.SoldVolume ELSE 0 END)
  FROM SV_Visits v JOIN SV_OrderLines ol ON ol.Visit_id = v.Visit_id GROUP BY v.Visit_id, v.OL_id, v.Merch_id, v.Route_id, v.VisitDate;
INSERT INTO SV_OutletSales
SELECT OL_id, Merch_id, Route_id, date(Date, '-1 month'), SalesInCount * 0.9, SalesInMoney * 0.9, DebtInCount, DebtInMoney * 0.8, DebtType_id, BottledVolume * 0.9, KegVolume * 0.9
  FROM SV_OutletSales;

-- Returnable tare per outlet and day: bottles and kegs sold (SalesInCount) and owed (DebtInCount).
CREATE TABLE SV_Tare (OL_id BIGINT, Merch_id INT, Date DATETIME, Tare NVARCHAR(30), TareType NVARCHAR(30), SalesInCount DECIMAL(10,2), DebtInCount DECIMAL(10,2));
INSERT INTO SV_Tare
SELECT OL_id, Merch_id, Date, CASE WHEN KegVolume > 0 THEN 'Кега 30 л' ELSE 'Бутылка 0,5' END, CASE WHEN KegVolume > 0 THEN 'Кеги' ELSE 'Стеклотара' END,
       CASE WHEN KegVolume > 0 THEN KegVolume / 3 ELSE BottledVolume * 20 END, CASE WHEN KegVolume > 0 THEN KegVolume / 10 ELSE BottledVolume * 4 END
  FROM SV_OutletSales;

-- Time of the last load of off-trade data, per day.
CREATE TABLE SV_UpdateTime (Date DATETIME, Prefvalue DATETIME);
INSERT INTO SV_UpdateTime VALUES ('2024-03-30', '2024-03-30 06:15:00'), ('2024-03-31', '2024-03-31 06:20:00'), ('2024-04-01', '2024-04-01 06:05:00');

-- Outlet activities (outlets report, part 039): actions by template and type, the outlets joined per month.
CREATE TABLE SV_Actions (Action_ID INT PRIMARY KEY, Action_Name NVARCHAR(100), ActionType_Name NVARCHAR(50), Template_ID INT, Template NVARCHAR(100), ChanelType_ID INT);
INSERT INTO SV_Actions VALUES (1, 'Весенняя выкладка', 'Выкладка', 10, 'Выкладка на полке', 1), (2, 'Холодильник в аренду', 'Оборудование', 20, 'Размещение оборудования', 1),
 (3, 'Пивной фестиваль', 'Промо', 30, 'Промо-акция', 2), (4, 'Кеговая неделя', 'Промо', 30, 'Промо-акция', 2);
CREATE TABLE SV_ActionOutlets (Action_ID INT, OL_id BIGINT, yMonth DATETIME, isAdhered INT);
INSERT INTO SV_ActionOutlets VALUES (1, 5001, '2024-02-01', 1), (1, 5001, '2024-03-01', 1), (1, 5002, '2024-03-01', 0), (1, 5005, '2024-03-01', 1), (2, 5002, '2024-03-01', 1),
 (2, 5007, '2024-03-01', 1), (2, 5003, '2024-04-01', 1), (3, 5004, '2024-03-01', 1), (3, 5008, '2024-03-01', 1), (4, 5008, '2024-02-01', 0), (4, 5006, '2024-03-01', 1);

-- Outlets report: the M1 of the shared staff tree (DW_Staff, common.sql) who serves each outlet.
CREATE TABLE AU_OutletStaff (OL_id BIGINT, Staff_id INT);
INSERT INTO AU_OutletStaff VALUES (5001, 10211), (5002, 10211), (5003, 10211), (5005, 10211), (5007, 10211), (5004, 10111), (5006, 10112), (5008, 10112);
