-- Sample data for part 023 (MorningMeeting): countries, staff, products, plan columns and values, product sets, SKU lists, user roles, the settings screens (common and country settings, market programmes, focus targets, ratings, CAPS subtargets).
CREATE TABLE MM_UserRoles (Login nvarchar(100), Role_ID int, RoleName nvarchar(50));
INSERT INTO MM_UserRoles VALUES ('admin', 1, 'MM_Admin'), ('admin', 2, 'MM_Planner'), ('reports', 1, 'MM_Admin'), ('reports', 2, 'MM_Planner'), ('planner', 2, 'MM_Planner'), ('viewer', 3, 'MM_Viewer'), ('tester', 2, 'MM_Planner'), ('tester', 3, 'MM_Viewer');

CREATE TABLE MM_Country (Country_ID int PRIMARY KEY, CountryName nvarchar(100));
INSERT INTO MM_Country VALUES (1, 'Россия'), (2, 'Украина');

-- Staff: level 4 heads, level 3 M3 managers, level 2 M2 managers (the rows of the plans).
CREATE TABLE MM_Staff (Staff_ID int PRIMARY KEY, Parent_ID int, StaffName nvarchar(200), StaffLevel int, Country_ID int);
INSERT INTO MM_Staff VALUES
  (1, NULL, 'Смирнов А. (M4 Россия)', 4, 1),
  (10, 1, 'Иванов И. (M3 Москва)', 3, 1),
  (11, 1, 'Петров П. (M3 Центр)', 3, 1),
  (101, 10, 'Сидоров С.', 2, 1), (102, 10, 'Кузнецов К.', 2, 1), (103, 10, 'Попов А.', 2, 1),
  (111, 11, 'Васильев В.', 2, 1), (112, 11, 'Морозов М.', 2, 1),
  (2, NULL, 'Шевченко Т. (M4 Украина)', 4, 2),
  (20, 2, 'Коваленко О. (M3 Киев)', 3, 2),
  (201, 20, 'Бондаренко Б.', 2, 2), (202, 20, 'Ткаченко Т.', 2, 2);

-- Product tree: level 1 brand group, level 2 product (ProductCn), level 3 SKU.
CREATE TABLE MM_ProductTree (Node_ID int PRIMARY KEY, Parent_ID int, Item_ID int, Level int, ProductName nvarchar(200), Country_ID int);
INSERT INTO MM_ProductTree VALUES
  (1, NULL, 1, 1, 'Премиум', 1), (2, 1, 501, 2, 'Стелла Артуа', 1), (3, 2, 9001, 3, 'Стелла Артуа 0.5 ст', 1), (4, 2, 9002, 3, 'Стелла Артуа 0.5 ж/б', 1),
  (5, 1, 502, 2, 'Бад', 1), (6, 5, 9003, 3, 'Бад 0.47 ст', 1),
  (7, NULL, 2, 1, 'Мейнстрим', 1), (8, 7, 503, 2, 'Клинское', 1), (9, 8, 9004, 3, 'Клинское 1.5 ПЭТ', 1), (10, 7, 504, 2, 'Сибирская корона', 1), (11, 10, 9005, 3, 'Сибирская корона 0.5 ст', 1),
  (20, NULL, 1, 1, 'Премиум', 2), (21, 20, 501, 2, 'Стелла Артуа', 2), (22, 21, 9001, 3, 'Стелла Артуа 0.5 ст', 2),
  (23, NULL, 3, 1, 'Локальные', 2), (24, 23, 505, 2, 'Черниговское', 2), (25, 24, 9006, 3, 'Черниговское 0.5 ст', 2);

-- Plan columns of a month: PlanType G (general), N (networks, "Network - KPI"), P (products, "Product_KPI").
CREATE TABLE MM_PlanColumn (Column_ID int PRIMARY KEY, Country_ID int, PlanType nvarchar(1), Date date, ColumnName nvarchar(255), SortOrder int);
INSERT INTO MM_PlanColumn VALUES
  (1, 1, 'G', date('now', 'start of month'), 'Объём, гл', 1), (2, 1, 'G', date('now', 'start of month'), 'АКБ', 2), (3, 1, 'G', date('now', 'start of month'), 'Визиты', 3),
  (4, 2, 'G', date('now', 'start of month'), 'Объём, гл', 1), (5, 2, 'G', date('now', 'start of month'), 'АКБ', 2),
  (6, 1, 'G', date('now', 'start of month', '-1 month'), 'Объём, гл', 1), (7, 1, 'G', date('now', 'start of month', '-1 month'), 'АКБ', 2),
  (11, 1, 'N', date('now', 'start of month'), 'Ашан - Объём', 1), (12, 1, 'N', date('now', 'start of month'), 'Ашан - АКБ', 2),
  (13, 1, 'N', date('now', 'start of month'), 'Магнит - Объём', 3), (14, 1, 'N', date('now', 'start of month'), 'Магнит - АКБ', 4),
  (15, 2, 'N', date('now', 'start of month'), 'Сильпо - Объём', 1),
  (21, 1, 'P', date('now', 'start of month'), 'Стелла_Vol', 1), (22, 1, 'P', date('now', 'start of month'), 'Стелла_Distr', 2),
  (23, 1, 'P', date('now', 'start of month'), 'Бад_Vol', 3), (24, 1, 'P', date('now', 'start of month'), 'Total_Vol', 4),
  (25, 1, 'P', date('now', 'start of month'), 'DistrPush СКЮ', 5);

CREATE TABLE MM_MonthlyPlan (Staff_ID int, Column_ID int, Value decimal(15,3), PRIMARY KEY (Staff_ID, Column_ID));
INSERT INTO MM_MonthlyPlan VALUES
  (101, 1, 120.5), (101, 2, 340), (101, 3, 600), (102, 1, 98), (102, 2, 280), (103, 1, 75.25),
  (111, 1, 140), (111, 2, 310), (112, 3, 520), (201, 4, 60), (202, 5, 150),
  (101, 6, 110), (102, 6, 90), (101, 7, 300),
  (101, 11, 12), (101, 12, 8), (102, 13, 15), (103, 14, 6),
  (101, 21, 30), (101, 22, 45), (102, 23, 18), (103, 24, 80), (101, 25, 5);

-- Product sets (ListType 1 products, 2 average SKU, 3 in pieces) and their products (Item_ID at Level).
CREATE TABLE MM_ProductGroup (SKUGroupId integer PRIMARY KEY, Date date, ListType int, Country_ID int, M3_ID int, SetId int, SKUGroupName nvarchar(200), SortOrder float, ChannelMask int);
INSERT INTO MM_ProductGroup VALUES
  (1, date('now', 'start of month'), 1, 1, 10, 1, 'Премиум', 10, 3),
  (2, date('now', 'start of month'), 1, 1, 10, 2, 'Мейнстрим', 20, 3),
  (3, date('now', 'start of month'), 2, 1, 10, 3, 'Стелла СКЮ', 30, 1),
  (4, date('now', 'start of month'), 1, 1, 11, 4, 'Премиум', 40, 3),
  (5, date('now', 'start of month', '-1 month'), 1, 1, 10, 1, 'Премиум', 10, 3);
CREATE TABLE MM_ProductGroupDetail (SKUGroupId int, Item_ID int, Level int);
INSERT INTO MM_ProductGroupDetail VALUES (1, 501, 2), (1, 502, 2), (2, 2, 1), (3, 9001, 3), (3, 9002, 3), (4, 1, 1), (5, 501, 2);
-- Plan columns counted for a product set, by month: deleting a set with plans is refused or needs confirmation.
CREATE TABLE MM_ProductGroupColumn (SKUGroupId int, Column_ID int);
INSERT INTO MM_ProductGroupColumn VALUES (1, 21), (1, 22), (2, 7), (5, 6);

-- SKU lists (ListType 1 DistrPush, 2 focus SKU): one product (ProductCn_ID) per item.
CREATE TABLE MM_SKUListItem (SKUGroupId integer PRIMARY KEY, Date date, ListType int, Country_ID int, M3_ID int, SetId int, SortOrder int, ChannelMask int, ProductCn_ID int, InPackage bit);
INSERT INTO MM_SKUListItem VALUES
  (1, date('now', 'start of month'), 1, 1, 10, 1, 10, 3, 501, 0),
  (2, date('now', 'start of month'), 1, 1, 10, 2, 20, 3, 503, 1),
  (3, date('now', 'start of month'), 2, 1, 10, 3, 30, 1, 502, 0),
  (4, date('now', 'start of month'), 1, 1, 11, 4, 40, 3, 504, 0);
-- Facts counted for an SKU list item: deleting one with facts needs confirmation.
CREATE TABLE MM_SKUListFact (SKUGroupId int, Date date, Value decimal(15,3));
INSERT INTO MM_SKUListFact VALUES (2, date('now', 'start of month'), 14);

CREATE TABLE MM_CapsChannelType (ChannelType_ID int, ChannelTypeName nvarchar(100));
INSERT INTO MM_CapsChannelType VALUES (1, 'Off-trade'), (2, 'On-trade'), (3, 'Key accounts');

-- Country settings: the ways of counting AKB and SR (read as MM.DW_ACB_Methods / MM.DW_SR_Methods) and each country's choice.
ATTACH DATABASE ':memory:' AS MM;
CREATE TABLE MM.DW_ACB_Methods (ACB_Method_ID int PRIMARY KEY, ACB_Method_Name nvarchar(100));
INSERT INTO MM.DW_ACB_Methods VALUES (1, 'По отгрузкам'), (2, 'По визитам');
CREATE TABLE MM.DW_SR_Methods (SR_Method_ID int PRIMARY KEY, SR_Method_Name nvarchar(100));
INSERT INTO MM.DW_SR_Methods VALUES (1, 'Среднее за 3 месяца'), (2, 'Последний месяц');
CREATE TABLE MM_CountrySettings (Country_ID int PRIMARY KEY, SaleGracePeriod int, PackageDistributionPeriod int, ACB_Method_ID int, SR_Method_ID int);
INSERT INTO MM_CountrySettings VALUES (1, 5, 30, 1, 1);

-- Common settings of an M3 for a month.
CREATE TABLE MM_CommonSettings (Date date, Country_ID int, M3_ID int, AmountOfTheWorstOLs int, AmountOfFocusOLs int, TimeOfFirstVisit datetime, TimeOfLastVisit datetime,
  InBevBeerVolumeLimit decimal(15,3), AmountOfDistrPushSKU int, AmountOfFocusSKU int, AmountOfMP int, AmountOfContracts int, AmountOfFocusTargets int, DSMFocusText nvarchar(500),
  PRIMARY KEY (Date, Country_ID, M3_ID));
INSERT INTO MM_CommonSettings VALUES (date('now', 'start of month'), 1, 10, 10, 5, '1900-01-01 08:30:00', '1900-01-01 18:00:00', 0.5, 3, 2, 2, NULL, 3, 'Стелла Артуа в каждой точке');

-- Market programmes (actions) of a country and the ones chosen for an M3 for a month.
CREATE TABLE MM_Action (Action_ID int PRIMARY KEY, Country_ID int, ActionName nvarchar(200), DateFrom date, DateTo date);
INSERT INTO MM_Action VALUES (1, 1, 'Лето с Бад', date('now', 'start of month', '-1 month'), date('now', 'start of month', '+2 month')),
  (2, 1, 'Стелла: бокал в подарок', date('now', 'start of month'), date('now', 'start of month', '+1 month')),
  (3, 1, 'Клинское: 3 по цене 2', date('now', 'start of month', '-6 month'), date('now', 'start of month', '-3 month')),
  (4, 2, 'Черниговское: розыгрыш', date('now', 'start of month'), date('now', 'start of month', '+1 month'));
CREATE TABLE MM_SettingsMP (Date date, Country_ID int, M3_ID int, Action_ID int);
INSERT INTO MM_SettingsMP VALUES (date('now', 'start of month'), 1, 10, 1);

-- Focus targets of an M3: manual ones have a task text, automatic ones a KPI and a product (ProductCn).
CREATE TABLE MM_FocusTargetType (Type_ID int, TypeName nvarchar(100));
INSERT INTO MM_FocusTargetType VALUES (1, 'Ручная'), (2, 'Автоматическая');
CREATE TABLE MM_FocusTargetKPI (TargetKPI_ID int, KPIName nvarchar(100));
INSERT INTO MM_FocusTargetKPI VALUES (1, 'Объём'), (2, 'Дистрибуция');
CREATE TABLE MM_FocusTarget (FocusTarget_ID integer PRIMARY KEY, Country_ID int, M3_ID int, FocusTargetName nvarchar(200), IsManualTarget bit, DateCreated datetime, StartDate date, EndDate date, ChannelMask int);
INSERT INTO MM_FocusTarget VALUES (1, 1, 10, 'Выкладка Стелла', 1, date('now', 'start of month'), date('now', 'start of month'), date('now', 'start of month', '+1 month', '-1 day'), 3),
  (2, 1, 10, 'Дистрибуция Бад', 0, date('now', 'start of month'), date('now', 'start of month'), date('now', 'start of month', '+1 month', '-1 day'), 1);
CREATE TABLE MM_FocusTargetManual (FocusTarget_ID int PRIMARY KEY, TaskText nvarchar(500));
INSERT INTO MM_FocusTargetManual VALUES (1, 'Полка Стелла Артуа на уровне глаз');
CREATE TABLE MM_FocusTargetAuto (FocusTarget_ID int PRIMARY KEY, TargetKPI_ID int, ProductCn_ID int);
INSERT INTO MM_FocusTargetAuto VALUES (2, 2, 502);

-- Ratings: KPI types, KPIs, and the rating KPIs of an M3 and channel for a month (type 1 a plan column, type 2 a CAPS channel and a product set).
CREATE TABLE MM_KPIType (KpiType_ID int, KpiTypeName nvarchar(100));
INSERT INTO MM_KPIType VALUES (1, 'Столбец плана'), (2, 'Канал CAPS / набор продуктов');
CREATE TABLE MM_KPI (KPI_ID int, KPIName nvarchar(100), KpiType_ID int);
INSERT INTO MM_KPI VALUES (1, 'Выполнение плана объёма', 1), (2, 'Выполнение плана АКБ', 1), (3, 'Вес канала CAPS', 2);
CREATE TABLE MM_RatingKPI (RKPI_ID integer PRIMARY KEY, Date date, Country_ID int, M3_ID int, Channel_ID int, KpiType_ID int, Column_ID int, Weight decimal(15,3), CapsChannel_ID int, ProductGroup_ID int);
INSERT INTO MM_RatingKPI VALUES (1, date('now', 'start of month'), 1, 10, 1, 1, 1, 0.6, NULL, NULL), (2, date('now', 'start of month'), 1, 10, 2, 2, NULL, 0.4, 1, 1);

-- CAPS subtargets of a country for a month and the plan columns they are bound to.
CREATE TABLE MM_CapsSubtarget (Subtarget_id bigint PRIMARY KEY, Country_ID int, Date date, SubtargetName nvarchar(200));
INSERT INTO MM_CapsSubtarget VALUES (5001, 1, date('now', 'start of month'), 'Объём, гл'), (5002, 1, date('now', 'start of month'), 'АКБ'), (5003, 1, date('now', 'start of month'), 'Визиты'), (5004, 2, date('now', 'start of month'), 'Объём, гл');
CREATE TABLE MM_CapsSubtargetColumn (Subtarget_id bigint, Column_ID int, PRIMARY KEY (Subtarget_id, Column_ID));
INSERT INTO MM_CapsSubtargetColumn VALUES (5001, 1);
