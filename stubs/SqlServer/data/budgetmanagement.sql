-- Budget management (part 010): budget years, activity types, initiatives with the budget of each staff member,
-- MACO by region and SKU, and the names of regions and SKUs in imported budget files; staff from common.sql.
CREATE TABLE BM_Year (Year int PRIMARY KEY);
INSERT INTO BM_Year VALUES (2023), (2024), (2025);

-- Activity_Type as the module's ActivityType: 0 Contract, 1 Pricing, 2 Activity, 3 M3, 4 M4.
CREATE TABLE BM_ActivityType (Activity_Type int PRIMARY KEY, ActivityName nvarchar(50));
INSERT INTO BM_ActivityType VALUES (0, 'Контракты'), (1, 'Ценовые акции'), (2, 'Активности'), (3, 'Бюджет M3'), (4, 'Бюджет M4');

-- Initiatives: IsBudget 1 counts toward the budget, InWork 1 once the budget is set in work.
CREATE TABLE BM_Initiative (Initiative_id int PRIMARY KEY, InitiativeName nvarchar(100), Year int, Activity_Type int, Staff_id int,
 ChanelType_id int, Budget decimal(18,2), Fact decimal(18,2), IsBudget bit, InWork bit);
INSERT INTO BM_Initiative VALUES
 (1, 'Контракт бар "Пинта"', 2024, 0, 1011, 1, 120000, 90000, 1, 1),
 (2, 'Контракт ресторан "Волга"', 2024, 0, 1011, 1, 80000, 100000, 1, 0),
 (3, 'Контракт кафе "Лето"', 2024, 0, 1021, 2, 50000, 20000, 1, 0),
 (4, 'Контракт магазин "Тула-Маркет"', 2024, 0, 102, 2, 40000, 10000, 0, 0),
 (5, 'Контракт бар "Прибой"', 2024, 0, 201, 1, 150000, 165000, 1, 0),
 (6, 'Снижение цены 0,5 л', 2024, 1, 1011, 1, 30000, 15000, 1, 0),
 (7, 'Контракт паб "Дубль"', 2025, 0, 1011, 1, 60000, 0, 1, 0),
 (8, 'Контракт кафе "Юг"', 2025, 0, 201, 1, 70000, 0, 0, 0);

-- Products of the MACO table.
CREATE TABLE BM_Product (Product_Id int PRIMARY KEY, ProductName nvarchar(100));
INSERT INTO BM_Product VALUES (1, 'Жигули 0,5 бут.'), (2, 'Жигули 1,5 ПЭТ'), (3, 'Балтика 0,45 банка');

-- MACO (margin) of a region and product in a year: LE (latest estimate), budget and the months.
CREATE TABLE BM_MACO (Region_id int, Product_Id int, Dt_Year int, LE float, BUDGET float, M1 float, M2 float, M3 float, M4 float,
 M5 float, M6 float, M7 float, M8 float, M9 float, M10 float, M11 float, M12 float, PRIMARY KEY (Region_id, Product_Id, Dt_Year));
INSERT INTO BM_MACO VALUES
 (11, 1, 2024, 1200, 1100, 100, 100, 100, 100, 100, 100, 100, 100, 100, 100, 100, 100),
 (11, 2, 2024, 600, 650, 50, 50, 50, 50, 50, 50, 50, 50, 50, 50, 50, 50),
 (12, 1, 2024, 480, 500, 40, 40, 40, 40, 40, 40, 40, 40, 40, 40, 40, 40),
 (21, 3, 2023, 360, 300, 30, 30, 30, 30, 30, 30, 30, 30, 30, 30, 30, 30);

-- Region names as budget files write them.
CREATE TABLE BM_RegionMapping (RegName nvarchar(100), Region_id int);
INSERT INTO BM_RegionMapping VALUES ('MOSCOW REGION', 11), ('MOSCOW OBL', 11), ('TULA', 12), ('KRASNODAR', 21);

-- SKUs as budget files write them: brand, pack size, pack type.
CREATE TABLE BM_SKUMapping (SpecName nvarchar(50), PackSize float, PackType nvarchar(50), Product_Id int);
INSERT INTO BM_SKUMapping VALUES ('ZHIGULI', 0.5, 'BOTTLE', 1), ('ZHIGULI', 1.5, 'PET', 2), ('BALTIKA', 0.45, 'CAN', 3);

-- Access level of a login to the budgets (0 read only, 1 initiatives, 2 MACO too); a login not listed has 0.
CREATE TABLE BM_Access (Login nvarchar(128) PRIMARY KEY, AccessLevel int);
INSERT INTO BM_Access VALUES ('admin', 2), ('reports', 2), ('ivanov', 1), ('tester', 0);
