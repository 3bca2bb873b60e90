-- Market programmes (part 024): activity templates and types, customer levels, activities with their outlets (addresses),
-- monthly plans and outlet sales (goals), on-invoice goals and their compensation periods per outlet.
CREATE TABLE MP_ActionType (ActionType_ID int PRIMARY KEY, ActionTypeName nvarchar(100));
INSERT INTO MP_ActionType VALUES (1, 'Ценовая'), (2, 'Бонусная'), (3, 'Компенсация на накладной');

-- MechanicPriceType_ID: 1 discount mechanics, 2 bonus mechanics; ChanelType_ID NULL for all channels.
CREATE TABLE MP_ActionTemplate (Template_ID int PRIMARY KEY, TemplateName nvarchar(100), ActionType_ID int, MechanicPriceType_ID int,
 Monitoring_After_Action_Month int, ChanelType_ID int);
INSERT INTO MP_ActionTemplate VALUES (1, 'Скидка в ТТ', 1, 1, 2, 1), (2, 'Бонус за объём', 2, 2, 3, 2), (3, 'Скидка на накладной', 3, 1, 1, NULL);

-- Customer levels (LevelType: 3 M3, 4 region, 5 country) and the levels each template allows.
CREATE TABLE MP_Level (Level_ID int PRIMARY KEY, LevelName nvarchar(50));
INSERT INTO MP_Level VALUES (3, 'M3 (ТТ)'), (4, 'Регион'), (5, 'Страна');
CREATE TABLE MP_TemplateLevel (Template_ID int, Level_ID int);
INSERT INTO MP_TemplateLevel VALUES (1, 3), (1, 4), (2, 4), (2, 5), (3, 3), (3, 4), (3, 5);

CREATE TABLE MP_Action (Action_ID integer PRIMARY KEY, Template_ID int, Action_Name nvarchar(200), ActionType_ID int, Action_Level int,
 isApproved bit, Action_Start date, Action_End date, Base1_Start date, Base1_End date, Base2_Start date, Base2_End date,
 Monitoring_After_Action_Month int, isBaseFromTR bit, Action_Description nvarchar(1000), isShowMobile bit, isCheckDateMobile bit,
 MobileCommentTemplate nvarchar(200), isEnableMoreOneAim bit, MarketTrend decimal(10,2), Uplift_Plan decimal(10,2),
 MidMACOPerDKL_Plan decimal(10,2), Outlet_Qnt int, PlannedOutletConnections decimal(10,2), MechanicPriceType_ID int, Region_id int,
 Creator nvarchar(100));
INSERT INTO MP_Action VALUES
 (1, 1, 'Весна в Подмосковье', 1, 4, 1, '2026-11-01', '2027-02-28', '2025-11-01', '2026-02-28', '2026-03-01', '2026-06-30', 2, 0, 'Скидка 5% на разливное', 1, 0, NULL, 0, 1.5, 4, 120, 40, 30, 1, 11, 'admin'),
 (2, 2, 'Бонус Тула', 2, 4, 0, '2027-03-01', '2027-05-31', '2026-03-01', '2026-05-31', '2026-06-01', '2026-08-31', 3, 0, 'Бонус за объём закупки', 0, 0, NULL, 0, 0, 3, 100, 20, 25, 2, 12, 'ivanov'),
 (3, 3, 'Накладная Кубань', 3, 3, 1, '2025-06-01', '2025-08-31', '2024-06-01', '2024-08-31', '2024-09-01', '2024-12-31', 1, 0, 'Компенсация на накладной', 1, 1, NULL, 0, 0, 5, 90, 15, 20, 1, 21, 'admin'),
 (4, 3, 'Накладная Химки', 3, 3, 1, '2026-12-01', '2027-01-31', '2025-12-01', '2026-01-31', '2026-06-01', '2026-09-30', 1, 0, 'Скидка по накладной для баров', 1, 1, NULL, 0, 0, 2, 110, 10, 50, 1, 11, 'admin');

CREATE TABLE MP_Outlet (OL_id bigint PRIMARY KEY, OL_Name nvarchar(100), OL_Address nvarchar(200), Region_id int);
INSERT INTO MP_Outlet VALUES (5001, 'Кафе Ромашка', 'Подольск, ул. Ленина, 1', 11), (5002, 'Бар Пивной двор', 'Подольск, пр. Мира, 7', 11),
 (5003, 'Магазин Продукты', 'Химки, ул. Московская, 3', 11), (5004, 'Супермаркет Тула', 'Тула, ул. Советская, 12', 12),
 (5005, 'Кафе Море', 'Сочи, Курортный пр., 5', 21), (5006, 'Бар Причал', 'Сочи, ул. Морская, 2', 21);
-- The other outlets that part 002's addresses filter finds (outletroutines.sql, urm_contractmgmt.sql), known to activities too.
INSERT INTO MP_Outlet VALUES (5007, 'Волга-летник', 'Химки, наб. Волги, 2а', 11), (5008, 'Южный-1', 'Сочи, Курортный пр., 100', 21),
 (5009, 'Пинта-магазин', 'Подольск, ул. Ленина, 7', 11), (5010, 'Кафе "Уют"', 'Климовск, ул. Кирова, 3', 11),
 (5011, 'Магазин "Ромашка"', 'Ясная Поляна, ул. Мира, 8', 12), (5012, 'Бар "Якорь"', 'Адлер, ул. Морская, 1', 21),
 (100001, 'Harbour bar', '1 Quay St', 11), (100002, 'Corner shop', '5 Main St', 11), (100003, 'Lake cafe', '2 Shore Rd', 12),
 (100004, 'Mega market', '10 Ring Rd', 21), (100005, 'Old kiosk', '3 Mill Ln', 21), (100006, 'Sea view pub', '8 Beach Rd', 11);

-- Outlets of an activity: isCnt marks the control group; a confirmed outlet (the distributor confirmed it) is not deleted.
CREATE TABLE MP_ActionOutlet (Action_ID int, OL_id bigint, isCnt bit, Comment nvarchar(200), Filter_ID bigint, isConfirmed bit, Volume decimal(12,2));
INSERT INTO MP_ActionOutlet VALUES (1, 5001, 0, 'старт', NULL, 1, NULL), (1, 5002, 0, 'старт', NULL, 0, NULL), (1, 5003, 1, 'контроль', NULL, 0, NULL),
 (2, 5004, 0, NULL, NULL, 0, NULL), (3, 5005, 0, NULL, NULL, 1, NULL), (3, 5006, 0, NULL, NULL, 1, NULL),
 (4, 5002, 0, NULL, NULL, 0, NULL), (4, 5003, 0, NULL, NULL, 0, NULL);

-- Monthly sales of outlets (dal) and monthly plans of activities per outlet.
CREATE TABLE MP_OutletSale (OL_id bigint, SaleMonth date, Volume decimal(12,2));
INSERT INTO MP_OutletSale VALUES (5001, '2025-12-01', 40), (5001, '2026-01-01', 35), (5001, '2026-11-01', 48), (5001, '2026-12-01', 52),
 (5002, '2025-12-01', 20), (5002, '2026-01-01', 22), (5002, '2026-11-01', 25), (5003, '2026-11-01', 18), (5004, '2026-04-01', 60),
 (5005, '2025-07-01', 30), (5006, '2025-07-01', 12);
CREATE TABLE MP_AimPlan (Action_ID int, OL_id bigint, PlanMonth date, PlanVolume decimal(12,2));
INSERT INTO MP_AimPlan VALUES (1, 5001, '2026-11-01', 50), (1, 5001, '2026-12-01', 55), (1, 5001, '2027-01-01', 45), (1, 5002, '2026-11-01', 24),
 (1, 5002, '2026-12-01', 26), (4, 5002, '2026-12-01', 30), (4, 5003, '2027-01-01', 20), (3, 5005, '2025-07-01', 33);

-- On-invoice goals of activities and the compensation periods of outlets under them.
CREATE TABLE MP_OnInvoiceAim (Aim_Id int PRIMARY KEY, Action_ID int, AimName nvarchar(100));
INSERT INTO MP_OnInvoiceAim VALUES (31, 3, 'Скидка на накладной'), (41, 4, 'Скидка на накладной'), (11, 1, 'Компенсация скидки');
CREATE TABLE MP_OnInvoiceItem (Item_id integer PRIMARY KEY, Aim_Id int, OL_id bigint, DateFrom date, DateTo date, DiscountSum decimal(12,2),
 DiscountPercent decimal(5,2));
INSERT INTO MP_OnInvoiceItem VALUES (1, 31, 5005, '2025-06-01', '2025-06-30', 1500, 0), (2, 31, 5006, '2025-06-01', '2025-08-31', 0, 5),
 (3, 41, 5002, '2026-12-01', '2026-12-31', 2000, 0), (4, 11, 5001, '2026-11-01', '2026-12-31', 0, 3);

-- Pages (positions) of an activity that a login may edit; the other pages it sees read-only. The host's login (reports) edits
-- every page; a login without rows (e.g. viewer) and an M2 login (tester, see DW_Staff) see every page read-only.
CREATE TABLE MP_PositionAccess (UserPosition nvarchar(100), Login nvarchar(128));
INSERT INTO MP_PositionAccess VALUES ('Addresses', 'admin'), ('Goals', 'admin'), ('OnInvoice', 'admin'), ('Mechanics', 'admin'),
 ('Common', 'admin'), ('Documents', 'admin'), ('Addresses', 'ivanov'), ('Goals', 'ivanov'),
 ('Common', 'reports'), ('OnInvoice', 'reports'), ('Goals', 'reports'), ('Addresses', 'reports'), ('Mechanics', 'reports'), ('Documents', 'reports');

-- Activation statuses and decline reasons of an activity's outlets, and the state each outlet was given on the ADDR page.
CREATE TABLE MP_ActivationStatus (ActivationStatus_ID int PRIMARY KEY, ActivationStatusName nvarchar(100));
INSERT INTO MP_ActivationStatus VALUES (1, 'Не активирована'), (2, 'Активирована'), (3, 'Отказ');
CREATE TABLE MP_DeclineReason (DeclineReason_ID int PRIMARY KEY, DeclineReasonName nvarchar(100));
INSERT INTO MP_DeclineReason VALUES (1, 'Нет интереса у владельца'), (2, 'Работает с конкурентом'), (3, 'Точка закрыта');
CREATE TABLE MP_ActionOutletState (Action_ID int, OL_id bigint, ActivationStatus_ID int, DeclineReason_ID int);
INSERT INTO MP_ActionOutletState VALUES (1, 5001, 2, NULL), (1, 5002, 3, 2);

-- On-invoice discounts exported to the distributors' system (SW), per activity.
CREATE TABLE SW_OnInvoiceDiscount (Action_ID int, Item_id int, OL_id bigint, DateFrom date, DateTo date, DiscountSum decimal(12,2),
 DiscountPercent decimal(5,2), ExportDate datetime);

-- Price mechanics: price types (above 2 priced against a competitor product), own and competitor combi products, and the
-- discount (isBonus 0) and bonus (isBonus 1) mechanics of activities.
CREATE TABLE PG_PriceType (PriceType_ID int PRIMARY KEY, PriceTypeName nvarchar(100));
INSERT INTO PG_PriceType VALUES (1, 'Фиксированная цена'), (2, 'Скидка, %'), (3, 'Цена ниже конкурента'), (4, 'Цена равна конкуренту');
CREATE TABLE PG_ProductCn (ProductCn_ID int PRIMARY KEY, ProductCnName nvarchar(100), isBonus bit);
INSERT INTO PG_ProductCn VALUES (1, 'Светлое 0,5 ст. x20', 0), (2, 'Темное 0,45 ж/б x24', 0), (3, 'Кружка фирменная', 1), (4, 'Светлое 0,5 ст. x6', 1);
CREATE TABLE PG_ConcurrentCn (ConcurrentCn_ID int PRIMARY KEY, ConcurrentCnName nvarchar(100));
INSERT INTO PG_ConcurrentCn VALUES (1, 'Конкурент A 0,5 ст. x20'), (2, 'Конкурент B 0,45 ж/б x24');
CREATE TABLE PG_Mechanics (ID integer PRIMARY KEY, Action_ID int, ProductCn_ID int, ConcurrentCn_ID int, PriceType_ID int,
 Price decimal(12,2), Overvalue decimal(12,2), isBonus bit, BonusProduct_ID int, CorrectionRate decimal(6,2), MaxDiscountPrc decimal(5,2));
INSERT INTO PG_Mechanics VALUES (1, 1, 1, NULL, 1, 950, 0, 0, NULL, NULL, NULL), (2, 1, 2, 2, 3, 1100, 20, 0, NULL, NULL, NULL),
 (3, 2, 1, NULL, 2, 5, 0, 1, 3, 1.1, 10), (4, 2, 2, 1, 4, 1200, 0, 1, 4, 1, 15);
