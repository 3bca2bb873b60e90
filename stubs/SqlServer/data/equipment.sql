-- Equipment accounting and reparation (parts 014, 015, 017): geography with customers, distributors, staff history,
-- equipment and its repairs.
-- Geography: level 1 country, 2 zone, 3 region, 4 city (these four are the territories), 5 customer (outlet).
CREATE TABLE EQ_Geography (GeographyID INT PRIMARY KEY, ParentID INT, GeographyCode NVARCHAR(20), GeographyName NVARCHAR(100),
 Level INT, GeographyOldId INT, Address NVARCHAR(100));
INSERT INTO EQ_Geography VALUES
 (1, NULL, 'RU', 'Россия', 1, 1001, NULL),
 (2, 1, 'Z1', 'Зона Центр', 2, 1002, NULL), (3, 1, 'Z2', 'Зона Юг', 2, 1003, NULL),
 (11, 2, 'R11', 'Московская обл.', 3, 1011, NULL), (12, 2, 'R12', 'Тульская обл.', 3, 1012, NULL), (21, 3, 'R21', 'Краснодарский край', 3, 1021, NULL),
 (111, 11, 'C111', 'Подольск', 4, 1111, NULL), (112, 11, 'C112', 'Химки', 4, 1112, NULL), (113, 11, 'C113', 'Люберцы', 4, 1113, NULL), (121, 12, 'C121', 'Тула', 4, 1121, NULL), (211, 21, 'C211', 'Сочи', 4, 1211, NULL),
 (5001, 111, 'OL5001', 'Магазин "Колос"', 5, 95001, 'Подольск, ул. Ленина 1'),
 (5002, 111, 'OL5002', 'Бар "Пинта"', 5, 95002, 'Подольск, ул. Садовая 7'),
 (5003, 112, 'OL5003', 'Супермаркет "Радуга"', 5, 95003, 'Химки, пр. Мира 12'),
 (5004, 121, 'OL5004', 'Киоск "Тула-Пресс"', 5, 95004, 'Тула, ул. Советская 3'),
 (5005, 121, 'OL5005', 'Ресторан "Самовар"', 5, 95005, 'Тула, ул. Металлистов 9'),
 (5006, 211, 'OL5006', 'Бар "Прибой"', 5, 95006, 'Сочи, Курортный пр. 40');

-- Distributors, each under its region; equipment not at an outlet stands in its distributor's warehouse.
CREATE TABLE EQ_Distributor (DistrID INT PRIMARY KEY, RegionID INT, DistrName NVARCHAR(100), SAPCode NVARCHAR(20), WarehouseName NVARCHAR(100));
INSERT INTO EQ_Distributor VALUES
 (601, 11, 'ООО Подмосковье-Дистрибуция', 'SAP601', 'Склад Подольск'),
 (602, 12, 'ООО Тульский дистрибьютор', 'SAP602', 'Склад Тула'),
 (603, 21, 'ООО Кубань-Трейд', 'SAP603', 'Склад Краснодар');

-- Staff history: level 0 head, 1 RM, 2 supervisor, 3 merchandiser; DateTo NULL while in the post.
CREATE TABLE EQ_Staff (StaffID INT PRIMARY KEY, ParentID INT, Name NVARCHAR(100), Level INT, DateFrom DATE, DateTo DATE);
INSERT INTO EQ_Staff VALUES
 (1, NULL, 'Директор по продажам', 0, '2015-01-01', NULL),
 (10, 1, 'Иванов И.И. (RM Центр)', 1, '2015-01-01', NULL),
 (20, 1, 'Петров П.П. (RM Юг)', 1, '2015-01-01', NULL),
 (101, 10, 'Сидоров С.С. (SV Москва)', 2, '2016-01-01', NULL),
 (102, 10, 'Кузнецов К.К. (SV Тула)', 2, '2016-01-01', NULL),
 (201, 20, 'Смирнов А.А. (SV Сочи)', 2, '2016-01-01', NULL),
 (1001, 101, 'Орлова О.О.', 3, '2017-01-01', NULL),
 (1002, 101, 'Волков В.В.', 3, '2017-01-01', '2019-12-31'),
 (1003, 102, 'Зайцева З.З.', 3, '2017-01-01', NULL),
 (1004, 201, 'Морозов М.М.', 3, '2017-01-01', NULL);

CREATE TABLE EQ_Model (ModelID INT PRIMARY KEY, GroupName NVARCHAR(50), TypeName NVARCHAR(50), BrandID INT, BrandName NVARCHAR(50),
 ManufacturerID INT, Manufacturer NVARCHAR(50), DoorsQty INT);
INSERT INTO EQ_Model VALUES
 (1, 'Холодильники', 'Холодильник 1-дверный', 1, 'Жигулевское', 1, 'Frigoglass', 1),
 (2, 'Холодильники', 'Холодильник 2-дверный', 2, 'Балтика', 1, 'Frigoglass', 2),
 (3, 'Разливное оборудование', 'Кега-охладитель', 2, 'Балтика', 2, 'Lindr', 0);

CREATE TABLE EQ_TechCondition (TechConditionID INT PRIMARY KEY, TechCondition NVARCHAR(50));
INSERT INTO EQ_TechCondition VALUES (1, 'Исправно'), (2, 'Требует ремонта'), (3, 'Списано');

-- Equipment: at an outlet (OL_id) from SystemDateSetup until SystemDateReturn, else in its distributor's warehouse.
CREATE TABLE EQ_Equipment (POS_ID INT PRIMARY KEY, Invent_No NVARCHAR(20), Serial_No NVARCHAR(20), ModelID INT, TechConditionID INT,
 YearProduction INT, InitialCost DECIMAL(18,2), DistrID INT, OL_id INT, MerchID INT, SystemDateSetup DATE, SystemDateReturn DATE,
 ContractStatusID INT, ContractStatus NVARCHAR(30), OlContractNo NVARCHAR(20));
INSERT INTO EQ_Equipment VALUES
 (1, 'INV-0001', 'SN1001', 1, 1, 2016, 35000, 601, 5001, 1001, '2018-03-01', NULL, 1, 'Действует', 'Д-101'),
 (2, 'INV-0002', 'SN1002', 2, 1, 2017, 52000, 601, 5002, 1001, '2018-05-15', NULL, 1, 'Действует', 'Д-102'),
 (3, 'INV-0003', 'SN1003', 3, 2, 2015, 78000, 601, 5003, 1002, '2017-06-01', '2019-11-30', 2, 'Расторгнут', 'Д-103'),
 (4, 'INV-0004', 'SN1004', 1, 1, 2018, 36000, 602, 5004, 1003, '2019-02-10', NULL, 1, 'Действует', 'Д-201'),
 (5, 'INV-0005', 'SN1005', 2, 2, 2016, 51000, 602, 5005, 1003, '2018-09-01', '2020-03-01', 2, 'Расторгнут', 'Д-202'),
 (6, 'INV-0006', 'SN1006', 3, 1, 2019, 80000, 603, 5006, 1004, '2019-07-01', NULL, 1, 'Действует', 'Д-301'),
 (7, 'INV-0007', 'SN1007', 1, 3, 2014, 30000, 603, NULL, NULL, NULL, NULL, NULL, NULL, NULL),
 (8, 'INV-0008', 'SN1008', 2, 1, 2020, 55000, 602, NULL, NULL, NULL, NULL, NULL, NULL, NULL);

-- Repairs of the equipment: the application, the service centre, its status and cost.
CREATE TABLE EQ_Repair (POSRepairs_ID INT PRIMARY KEY, POS_ID INT, ApplicationDate DATE, RecoveryDate DATE, ServiceCentreID INT,
 ServiceCentre NVARCHAR(50), RepairStatusID INT, RepairStatus NVARCHAR(30), Breakage NVARCHAR(100), RepairCost DECIMAL(18,2),
 IsRepeated BIT, IsDiagnostic BIT, IsFalseAlarm BIT);
INSERT INTO EQ_Repair VALUES
 (1, 1, '2019-04-02', '2019-04-05', 1, 'СЦ Москва', 3, 'Выполнена', 'Не охлаждает', 4500, 0, 0, 0),
 (2, 1, '2019-08-10', '2019-08-12', 1, 'СЦ Москва', 3, 'Выполнена', 'Не охлаждает', 3800, 1, 0, 0),
 (3, 3, '2019-09-01', NULL, 1, 'СЦ Москва', 1, 'Принята', 'Не работает кран', 1200, 0, 0, 0),
 (4, 4, '2019-05-20', '2019-05-21', 2, 'СЦ Тула', 3, 'Выполнена', 'Вызов без поломки', 0, 0, 0, 1),
 (5, 5, '2019-10-15', '2019-10-30', 2, 'СЦ Тула', 3, 'Выполнена', 'Течь хладагента', 9100, 0, 1, 0),
 (6, 6, '2019-11-11', NULL, 3, 'СЦ Краснодар', 2, 'В работе', 'Не работает кран', 2600, 0, 0, 0);

-- Where a unit stands (the equipment report's status filter): at a customer, or in a warehouse.
CREATE TABLE EQ_POSStatus (POSStatusID INT PRIMARY KEY, POSStatus NVARCHAR(50));
INSERT INTO EQ_POSStatus VALUES (1, 'У клиента'), (2, 'На складе');

-- Dates of the equipment's invoice, reservation and contract (the equipment report's date filters).
CREATE TABLE EQ_EquipmentDates (POS_ID INT PRIMARY KEY, DateInvoice DATE, ReservationDate DATE, ContractDate DATE);
INSERT INTO EQ_EquipmentDates VALUES
 (1, '2018-01-20', '2018-02-15', '2018-02-25'), (2, '2018-04-02', '2018-05-01', '2018-05-10'),
 (3, '2017-03-11', '2017-05-20', '2017-05-25'), (4, '2018-12-05', '2019-01-25', '2019-02-01'),
 (5, '2018-06-14', '2018-08-10', '2018-08-20'), (6, '2019-04-22', '2019-06-15', '2019-06-20'),
 (7, '2014-05-30', NULL, NULL), (8, '2020-02-17', NULL, NULL);

-- Service centres under the regions they serve (the reparation report's service centre tree).
CREATE TABLE EQ_ServiceCentre (ServiceCentreID INT PRIMARY KEY, RegionID INT, Name NVARCHAR(50));
INSERT INTO EQ_ServiceCentre VALUES (1, 11, 'СЦ Москва'), (2, 12, 'СЦ Тула'), (3, 21, 'СЦ Краснодар');

-- The type of each breakage, and the works done and spare parts used in the repairs (the reparation report's details).
CREATE TABLE EQ_BreakageType (Breakage NVARCHAR(100) PRIMARY KEY, BreakageType NVARCHAR(50));
INSERT INTO EQ_BreakageType VALUES ('Не охлаждает', 'Холодильный контур'), ('Течь хладагента', 'Холодильный контур'),
 ('Не работает кран', 'Разливная система'), ('Вызов без поломки', 'Без поломки');
CREATE TABLE EQ_RepairDetail (POSRepairs_ID INT, Kind NVARCHAR(1), Name NVARCHAR(100), Cost DECIMAL(18,2));
INSERT INTO EQ_RepairDetail VALUES
 (1, 'W', 'Заправка хладагентом', 3000), (1, 'P', 'Фильтр-осушитель', 1500),
 (2, 'W', 'Заправка хладагентом', 3800),
 (3, 'W', 'Замена крана', 700), (3, 'P', 'Кран разливной', 500),
 (5, 'W', 'Пайка контура', 5100), (5, 'P', 'Компрессор', 4000),
 (6, 'P', 'Кран разливной', 2600);
