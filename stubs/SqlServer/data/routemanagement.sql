-- Route management (part 034): customers (ТС), supervisors (М2), merchandisers (М1) with home points, outlets with coordinates,
-- current routes with their outlets in visiting order, visits (figures of an outlet) and saved route sets.
-- Distances are metres. Supervisor country: 1 Russia, 2 Ukraine. SaveToSW: whether a set may be loaded into SW.
CREATE TABLE RMT_Customer (Cust_id int PRIMARY KEY, Cust_Name nvarchar(100));
INSERT INTO RMT_Customer VALUES (1, 'ООО Альфа Ритейл'), (2, 'ООО Бета Маркет'), (3, 'ООО Новый клиент');

CREATE TABLE RMT_Supervisor (Supervisor_id int PRIMARY KEY, Supervisor_name nvarchar(100), country_id int, SaveToSW bit);
INSERT INTO RMT_Supervisor VALUES (10, 'Иванов И.И.', 1, 0), (11, 'Петров П.П.', 1, 1), (12, 'Шевченко Т.Г.', 2, 1);

CREATE TABLE RMT_SupervisorCustomer (Supervisor_id int, Cust_id int);
INSERT INTO RMT_SupervisorCustomer VALUES (10, 1), (11, 1), (10, 2), (12, 2);

CREATE TABLE RMT_Merchandiser (Merch_id int PRIMARY KEY, MerchName nvarchar(100), Supervisor_id int, Latitude float, Longitude float);
INSERT INTO RMT_Merchandiser VALUES (100, 'Алексеев А.А.', 10, 55.7520, 37.6175), (101, 'Борисов Б.Б.', 10, 55.7800, 37.5600),
 (102, 'Васильев В.В.', 10, NULL, NULL), (110, 'Григорьев Г.Г.', 11, 55.7000, 37.6500), (120, 'Данилов Д.Д.', 12, 50.4500, 30.5230);

CREATE TABLE RMT_Outlet (OL_id bigint PRIMARY KEY, OLName nvarchar(100), OLTradingName nvarchar(100), OLAddress nvarchar(200), OLDeliveryAddress nvarchar(200),
 Latitude float, Longitude float, Cust_id int, Merch_id int, OLtype_name nvarchar(50), Category nvarchar(10));
INSERT INTO RMT_Outlet VALUES
 (5001, 'Магазин Ромашка', 'Ромашка', 'ул. Тверская, 10', 'ул. Тверская, 10, двор', 55.7650, 37.6050, 1, 100, 'Продукты', 'A'),
 (5002, 'Минимаркет Улыбка', 'Улыбка', 'ул. Арбат, 25', 'ул. Арбат, 25', 55.7500, 37.5900, 1, 100, 'Минимаркет', 'B'),
 (5003, 'Кафе Встреча', 'Встреча', 'ул. Пятницкая, 3', 'ул. Пятницкая, 3', 55.7420, 37.6290, 1, 100, 'Кафе', 'B'),
 (5004, 'Гастроном Центральный', 'Центральный', 'ул. Мясницкая, 40', 'ул. Мясницкая, 40', 55.7640, 37.6380, 1, 100, 'Продукты', 'A'),
 (5005, 'Киоск у метро', 'Киоск', 'пл. Курского вокзала, 1', 'пл. Курского вокзала, 1', NULL, NULL, 1, 100, 'Киоск', 'C'),
 (5006, 'Магазин Север', 'Север', 'Ленинградский пр-т, 60', 'Ленинградский пр-т, 60', 55.8000, 37.5300, 1, 100, 'Продукты', 'B'),
 (5007, 'Бар Полночь', 'Полночь', 'ул. Новослободская, 14', 'ул. Новослободская, 14', 55.7850, 37.6000, 1, 100, 'Бар', 'C'),
 (5008, 'Магазин Лесной', 'Лесной', 'ул. Лесная, 5', 'ул. Лесная, 5', 55.7790, 37.5900, 1, 100, 'Продукты', 'B'),
 (5011, 'Супермаркет Восток', 'Восток', 'Волоколамское ш., 2', 'Волоколамское ш., 2', 55.8050, 37.5150, 1, 101, 'Супермаркет', 'A'),
 (5012, 'Магазин Сокол', 'Сокол', 'ул. Алабяна, 12', 'ул. Алабяна, 12', 55.8000, 37.5050, 2, 101, 'Продукты', 'B'),
 (5013, 'Павильон Парк', 'Парк', 'ул. Пехотная, 3', 'ул. Пехотная, 3', 55.7990, 37.4700, 2, 101, 'Киоск', 'C'),
 (5014, 'Магазин Щукино', 'Щукино', 'ул. Маршала Бирюзова, 20', 'ул. Маршала Бирюзова, 20', 55.7980, 37.4950, 1, 101, 'Продукты', 'B'),
 (5015, 'Кафе Сокол', 'Сокол кафе', 'Ленинградский пр-т, 77', 'Ленинградский пр-т, 77', 55.8060, 37.5110, 2, 101, 'Кафе', 'C'),
 (5021, 'Магазин Юг', 'Юг', 'Варшавское ш., 100', 'Варшавское ш., 100', 55.6600, 37.6200, 1, 110, 'Продукты', 'A'),
 (5022, 'Минимаркет Нагорный', 'Нагорный', 'ул. Нагорная, 7', 'ул. Нагорная, 7', 55.6800, 37.6100, 1, 110, 'Минимаркет', 'B'),
 (5023, 'Кафе Коломенское', 'Коломенское', 'пр-т Андропова, 30', 'пр-т Андропова, 30', 55.6750, 37.6650, 1, 110, 'Кафе', 'C'),
 (5031, 'Магазин Хрещатик', 'Хрещатик', 'вул. Хрещатик, 15', 'вул. Хрещатик, 15', 50.4480, 30.5220, 2, 120, 'Продукты', 'A'),
 (5032, 'Кафе Подол', 'Подол', 'вул. Сагайдачного, 9', 'вул. Сагайдачного, 9', 50.4630, 30.5190, 2, 120, 'Кафе', 'B'),
 (5033, 'Магазин Оболонь', 'Оболонь', 'пр-т Оболонський, 22', 'пр-т Оболонський, 22', 50.5010, 30.4980, 2, 120, 'Продукты', 'B');

CREATE TABLE RMT_Route (Route_id bigint PRIMARY KEY, RouteName nvarchar(100), Merch_id int, DateFrom date, Distance float, OptDistance float);
INSERT INTO RMT_Route VALUES (1000, 'Пн - Центр', 100, '2026-01-01', 9800, 8400), (1001, 'Ср - Север', 100, '2026-01-01', NULL, NULL),
 (1002, 'Пт - Резерв', 100, '2026-01-01', NULL, NULL), (1010, 'Вт - Сокол', 101, '2026-01-01', 7200, 6900), (1011, 'Чт - Щукино', 101, '2026-01-01', NULL, NULL),
 (1100, 'Пн - Юг', 110, '2026-01-01', NULL, NULL), (1200, 'Пн - Київ', 120, '2026-01-01', NULL, NULL);

CREATE TABLE RMT_RouteOutlet (Route_id bigint, OL_id bigint, OL_Number int);
INSERT INTO RMT_RouteOutlet VALUES (1000, 5003, 1), (1000, 5001, 2), (1000, 5004, 3), (1000, 5002, 4), (1000, 5005, 5),
 (1001, 5006, 1), (1001, 5001, 2),
 (1010, 5012, 1), (1010, 5011, 2), (1010, 5015, 3), (1011, 5014, 1), (1011, 5013, 2),
 (1100, 5021, 1), (1100, 5023, 2), (1100, 5022, 3), (1200, 5031, 1), (1200, 5033, 2), (1200, 5032, 3);

-- One row per visit; Volume (дал) above 0 means the visit brought a shipment.
CREATE TABLE RMT_Visit (OL_id bigint, VisitDate date, Volume decimal(15,3), SkuCount int);
WITH RECURSIVE w(n) AS (SELECT 0 UNION ALL SELECT n + 1 FROM w WHERE n < 7)
INSERT INTO RMT_Visit SELECT o.OL_id, date('2026-03-02', '-' || (w.n * 7) || ' days'),
 CASE WHEN (o.OL_id + w.n) % 3 = 0 THEN 0 ELSE round(((o.OL_id % 17) + w.n) * 1.25, 3) END, 3 + (o.OL_id + w.n) % 6
FROM RMT_Outlet o, w WHERE o.OL_id <> 5008;

CREATE TABLE RMT_RouteSet (RouteSet_ID INTEGER PRIMARY KEY AUTOINCREMENT, Supervisor_id int, RouteSetDate datetime, Comment nvarchar(200), isLoad bit, cust_id int);
INSERT INTO RMT_RouteSet VALUES (1, 10, '2026-02-02 10:15:00', 'Зимние маршруты', 1, 1), (2, 10, '2026-02-20 16:40:00', 'Черновик: север', 0, 1),
 (3, 12, '2026-02-10 09:00:00', 'Київ базовий', 0, 2);

CREATE TABLE RMT_RouteSetDetail (RouteSet_ID int, Route_ID bigint, Merch_ID int, Ol_Id bigint, Ol_Number int);
INSERT INTO RMT_RouteSetDetail VALUES (1, 1000, 100, 5001, 0), (1, 1000, 100, 5002, 1), (1, 1000, 100, 5003, 2), (1, 1001, 100, 5006, 0), (1, 1001, 100, 5007, 1),
 (1, 1010, 101, 5011, 0), (1, 1010, 101, 5012, 1), (2, 1001, 100, 5006, 0), (2, 1001, 100, 5007, 1), (2, 1001, 100, 5008, 2), (2, 1011, 101, 5014, 0),
 (3, 1200, 120, 5033, 0), (3, 1200, 120, 5031, 1);

CREATE TABLE RMT_RouteSetRoute (RouteSet_ID int, Route_ID bigint, Distance float, OptDistance float);
INSERT INTO RMT_RouteSetRoute VALUES (1, 1000, 6100, 5900), (1, 1001, 4300, 4300), (1, 1010, 2100, 2100), (2, 1001, 5000, 4800), (2, 1011, 1800, 1800), (3, 1200, 7600, 7600);
